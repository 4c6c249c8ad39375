/*
 * Pairs with another wormhole of the same number and, when a Drop-tagged collider enters, replaces
 * it with a new drop at the paired end with the same velocity relative to that end; it also grows
 * to unit scale on spawn.
 */
using UnityEngine;
using System.Collections;

public class ReactionWormhole : MonoBehaviour {
	public ReactionWormhole otherEnd;
	public Rigidbody drop;
	public int wormholeNumber;
	public AudioClip soundEffect;
	public ArrayList ignoreList = new ArrayList();
	public float loudness = 0.5f;
	public float growSpeed = 5.0f;
	
	IEnumerator Start() {
		ReactionWormhole[] wormholes = FindObjectsOfType(typeof(ReactionWormhole)) as ReactionWormhole[];
		foreach (ReactionWormhole wormhole in wormholes) {
			// Takes the first other wormhole found with the same number; with none, otherEnd stays
			// null and OnTriggerEnter does nothing.
			if (wormhole.wormholeNumber == this.wormholeNumber && wormhole != this) {
				this.otherEnd = wormhole;
				break;
			}
		}
		while(transform.localScale.x < 0.99f) {
			transform.localScale = Vector3.Lerp (transform.localScale, Vector3.one, Time.deltaTime * growSpeed);
			yield return 0;
		}
		transform.localScale = Vector3.one;
	}
	
	void OnTriggerEnter (Collider other) {
	    if (this.otherEnd == null) return;
		if (other.CompareTag ("Drop") && !this.ignoreList.Contains(other)) {
			Rigidbody otherBody = other.rigidbody;
			// Velocity goes into this wormhole's local space and back out through otherEnd's, so a
			// drop entering along this end's local forward leaves along otherEnd's.
			Vector3 vel = transform.InverseTransformDirection(otherBody.velocity);
			Drop otherDrop = other.GetComponent(typeof(Drop)) as Drop;
			Destroy(otherBody.gameObject);
			Rigidbody newDrop = Instantiate(drop, otherEnd.transform.position, otherEnd.transform.rotation) as Rigidbody;
			if (otherDrop != null) {
				Drop dropScript = newDrop.GetComponent(typeof(Drop)) as Drop;
				if (dropScript) dropScript.bouncesLeft = otherDrop.bouncesLeft - 1;
			}
			newDrop.transform.parent = ReactionManager.instance.DropSack;
			newDrop.velocity = otherEnd.transform.TransformDirection(vel);
			// Keeps the new drop from being sent straight back by otherEnd until it leaves that
			// trigger.
			otherEnd.ignoreList.Add(newDrop.collider);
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
