using UnityEngine;
using System.Collections;

public class ReactionExploderParticle : MonoBehaviour {
	public ArrayList ignoreList = new ArrayList();
	public Rigidbody drop;
	public ParticleRenderer explosionEffect;
	public float growSpeed = 5;
	public float loudness = 0.5f;
	public AudioClip soundEffect; // this exploder's sound effect

	private IEnumerator Start() {
		// this is just a growing animation. the reason it happens through code
		// rather than through an animation is because every game object can be the
		// target of many animations at once, but it can only ever be the target of one script.
		transform.localScale = Vector3.zero;
		gameObject.BroadcastMessage("Toggle", true);
		// Lerp only approaches one, so the loop stops at 0.99 and the scale is then set exactly.
		while (transform.localScale.x < 0.99f) {
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * growSpeed);
			yield return 0;
		}
		transform.localScale = Vector3.one;
	}

	private void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Drop") && !ignoreList.Contains(other)) {
			Rigidbody rb = other.rigidbody;
			float magnitude = rb.velocity.magnitude;
			Physics.IgnoreCollision(collider, other);
			// Destroy takes effect after this frame, so the drop's velocity and Drop component can
			// still be read below.
			Destroy(other.gameObject);
			Drop drop_comp = other.GetComponent(typeof(Drop)) as Drop;

			int index = -1;
			Vector3 localVelocity = transform.InverseTransformDirection(rb.velocity);
			// index names the side the drop came from, opposite its travel. Moving up gives 2, so
			// no drop is sent back down. A drop not moving along a local axis leaves -1 and bursts
			// into all four directions.
			if ((int)localVelocity.x == 0 && (int)localVelocity.y > 0)
				index = 2;
			if ((int)localVelocity.x == 0 && (int)localVelocity.y < 0)
				index = 3;
			if ((int)localVelocity.x > 0 && (int)localVelocity.y == 0)
				index = 1;
			if ((int)localVelocity.x < 0 && (int)localVelocity.y == 0)
				index = 0;

			// cool poofie explosion
			Instantiate(explosionEffect, transform.position, transform.rotation);
			AudioSource.PlayClipAtPoint(soundEffect, transform.position, loudness);

			if (index != 0) {
				Rigidbody drop_right = (Rigidbody)Instantiate(this.drop, transform.position, transform.rotation);
				// Each new drop carries one bounce fewer than the drop it replaces.
				drop_right.gameObject.SendMessage("SetBouncesLeft", drop_comp.bouncesLeft - 1);
				drop_right.velocity = transform.TransformDirection(Vector3.right * magnitude);
				drop_right.transform.parent = ReactionManager.instance.DropSack;
				// New drops spawn inside this trigger. Ignoring them until they leave stops them
				// exploding here at once.
				ignoreList.Add(drop_right.collider);
			}
			if (index != 1) {
				Rigidbody drop_left = (Rigidbody)Instantiate(this.drop, transform.position, transform.rotation);
				drop_left.gameObject.SendMessage("SetBouncesLeft", drop_comp.bouncesLeft - 1);
				drop_left.velocity = transform.TransformDirection(Vector3.left * magnitude);
				drop_left.transform.parent = ReactionManager.instance.DropSack;
				ignoreList.Add(drop_left.collider);
			}
			if (index != 2) {
				Rigidbody drop_down = (Rigidbody)Instantiate(this.drop, transform.position, transform.rotation);
				drop_down.gameObject.SendMessage("SetBouncesLeft", drop_comp.bouncesLeft - 1);
				drop_down.velocity = transform.TransformDirection(Vector3.down * magnitude);
				drop_down.transform.parent = ReactionManager.instance.DropSack;
				ignoreList.Add(drop_down.collider);
			}
			if (index != 3) {
				Rigidbody drop_up = (Rigidbody)Instantiate(this.drop, transform.position, transform.rotation);
				drop_up.gameObject.SendMessage("SetBouncesLeft", drop_comp.bouncesLeft - 1);
				drop_up.velocity = transform.TransformDirection(Vector3.up * magnitude);
				drop_up.transform.parent = ReactionManager.instance.DropSack;
				ignoreList.Add(drop_up.collider);
			}
		}
	}

	private void OnTriggerExit(Collider other) {
		if (other.CompareTag("Drop")) {
			// remove the item we just hit from this exploder's ignore list so that it can collide with it
			int i = ignoreList.IndexOf(other);
			if (i != -1)
				ignoreList.RemoveAt(i);
		}
	}
}
