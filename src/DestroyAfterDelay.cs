/*
 * Destroys this GameObject after delay seconds; with detachChildren, children are unparented first
 * and survive.
 */
using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour {

	public float delay;
	
	public bool detachChildren;

	void Start () {
		if (detachChildren) {
			Invoke("Destroy", delay);
		} else {
			Destroy(this.gameObject, delay);
		}
	}
	
	void Destroy() {
		transform.DetachChildren();
		Destroy(gameObject);
	}

}
