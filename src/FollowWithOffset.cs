/*
 * Keeps this object at target's position plus offset, after every Update has moved the target.
 */
using UnityEngine;

public class FollowWithOffset : MonoBehaviour {

	public Vector3 offset;
	public Transform target;

	void LateUpdate () {
		if (target) {
			transform.position = target.position + offset;
		}
	}
	
}
