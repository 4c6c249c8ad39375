/*
 * Each frame, after movement, keeps this object offset units from its parent toward the main
 * camera.
 */
using UnityEngine;

public class DropCenter : MonoBehaviour {
	public float offset = 0.25f;
	
	void LateUpdate () {
		transform.position = transform.parent.position + ((Camera.main.transform.position - transform.parent.position).normalized * offset);
	}
}
