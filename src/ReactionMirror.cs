/*
 * Bounces Drop-tagged colliders that enter its trigger by reversing their velocity, after growing
 * its scale to one on spawn; ignoreList holds each drop from enter to exit, so it bounces once per
 * pass.
 */
using UnityEngine;
using System.Collections;

public class ReactionMirror : MonoBehaviour {
	public AudioClip soundEffect;
	public ArrayList ignoreList = new ArrayList();
	public float growSpeed = 5.0f;
	public float loudness = 0.50f;
	IEnumerator Start() {
		while(transform.localScale.x < 0.99f) {
			transform.localScale = Vector3.Lerp (transform.localScale, Vector3.one, Time.deltaTime * growSpeed);
			yield return 0;
		}
		// Lerp only approaches one, so the loop stops at 0.99 and snaps exactly to one.
		transform.localScale = Vector3.one;
	}
	void OnTriggerEnter (Collider other) {
		if (other.CompareTag ("Drop") && !this.ignoreList.Contains(other)) {
			Rigidbody otherBody = other.rigidbody;
			Vector3 vel = otherBody.velocity;
			otherBody.velocity = vel*-1.0f;
			this.ignoreList.Add (other);
			other.gameObject.SendMessage("DidBounce");
			AudioSource.PlayClipAtPoint (this.soundEffect, transform.position, this.loudness);
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (other.CompareTag ("Drop")) {
			int i = this.ignoreList.IndexOf(other);
			if (i != -1) this.ignoreList.RemoveAt(i);
		}
	}
}
