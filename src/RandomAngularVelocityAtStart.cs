/*
 * Sets the Rigidbody's angular velocity once at start. The direction is jittered per axis within
 * ±perAxisRandomization, optionally normalized, and then scaled by magnitude's random value.
 */
using UnityEngine;

public class RandomAngularVelocityAtStart : MonoBehaviour {
	public Vector3 direction = Vector3.forward;
	public Vector3 perAxisRandomization = Vector3.one;
	public bool normalizeBeforeAddingMagnitude = true;
	public Range magnitude = new Range( 0, 1);
	
	void Start(){
		Vector3 randomDirection = direction;

		randomDirection.x += Random.Range( -perAxisRandomization.x, perAxisRandomization.x);
		randomDirection.y += Random.Range( -perAxisRandomization.y, perAxisRandomization.y);
		randomDirection.z += Random.Range( -perAxisRandomization.z, perAxisRandomization.z);
		
		if (normalizeBeforeAddingMagnitude){
			// Normalizing makes the final length depend only on the magnitude draw, not on the
			// jitter.
			randomDirection = randomDirection.normalized;
		}
		
		randomDirection *= magnitude.random;
		
		rigidbody.angularVelocity = randomDirection;
	}
}
