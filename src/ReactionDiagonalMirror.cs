using UnityEngine;
using System.Collections;

public class ReactionDiagonalMirror : MonoBehaviour {
	// the two ways mirrors can be oriented are to bounce rays in the opposite direction
	// of the incoming ray when hitting the surface.
	// the mirror types describe the way mirrors are oriented
	public enum MirrorType {UpFacesRight, UpFacesLeft};
	public MirrorType mirrorType; // this mirror's orientation type
	public AudioClip soundEffect; // this mirror's bounce sound effect
	private IEnumerator Start() {
		// this is just a growing animation. the reason it happens through code
		// rather than through an animation is because every game object can be the
		// target of many animations at once, but it can only ever be the target of one script.
		transform.localScale = Vector3.zero;
		// Lerp only approaches one, so the loop stops at 0.99 and the scale is then set exactly.
		// growSpeed must be positive or this never ends.
		while (transform.localScale.x < 0.99f) {
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * growSpeed);
			yield return 0;
		}
		transform.localScale = Vector3.one;
	}
	public ArrayList ignoreList = new ArrayList(); // this mirror's list of frame-coherence ignored colliders
	public float growSpeed = 5;
	public float loudness = 0.5f;
	private void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Drop") && !ignoreList.Contains(other)) {
			// get the rigidbody's velocity and magnitude
			Rigidbody rb = other.rigidbody;
			int index = -1;
			Vector3 localVelocity = transform.InverseTransformDirection(rb.velocity);
			float magnitude = localVelocity.magnitude;
			// Casting to int drops fractions, so a component under 1 counts as zero. A local
			// velocity of (0.4, 5) reads as straight up, while a diagonal one such as (3, 3)
			// leaves index at -1 and the drop keeps its velocity.
			if ((int)localVelocity.x == 0 && (int)localVelocity.y > 0) {
				index = 0;
			}
			if ((int)localVelocity.x == 0 && (int)localVelocity.y < 0) {
				index = 1;
			}
			if ((int)localVelocity.x > 0 && (int)localVelocity.y == 0) {
				index = 2;
			}
			if ((int)localVelocity.x < 0 && (int)localVelocity.y == 0) {
				index = 3;
			}
			// force the ray to start at the mirror so that it doesn't continue through the mirror
			other.transform.position = transform.position;
			if (mirrorType == MirrorType.UpFacesRight) {
				switch (index) {
					case 0:
						// Speed is kept, and only the direction turns by a right angle.
						rb.velocity = transform.TransformDirection(Vector3.right * magnitude);
						break;
					case 1:
						rb.velocity = transform.TransformDirection(Vector3.left * magnitude);
						break;
					case 2:
						rb.velocity = transform.TransformDirection(Vector3.up * magnitude);
						break;
					case 3:
						rb.velocity = transform.TransformDirection(Vector3.down * magnitude);
						break;
				}
			} else { // assume this.mirrorType == MirrorType.UpFacesLeft
				switch (index) {
					case 0:
						rb.velocity = transform.TransformDirection(Vector3.left * magnitude);
						break;
					case 1:
						rb.velocity = transform.TransformDirection(Vector3.right * magnitude);
						break;
					case 2:
						rb.velocity = transform.TransformDirection(Vector3.down * magnitude);
						break;
					case 3:
						rb.velocity = transform.TransformDirection(Vector3.up * magnitude);
						break;
				}
			}
			// force frame-coherence for colliders
			ignoreList.Add(other);
			// SendMessage requires a receiver by default, so the drop needs a DidBounce handler or
			// Unity logs an error.
			other.gameObject.SendMessage("DidBounce");

			AudioSource.PlayClipAtPoint(soundEffect, transform.position, loudness);
		}
	}

	private void OnTriggerExit(Collider other) {
		if (other.CompareTag("Drop")) {
			// remove the item we just hit from this mirrors ignore list so that it can collide with it
			int i = ignoreList.IndexOf(other);
			if (i != -1)
				ignoreList.RemoveAt(i);
		}
	}
}
