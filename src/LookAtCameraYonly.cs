/*
 * Turns the object each frame toward the main camera at the object's own height, so only its
 * heading changes.
 */
using UnityEngine;

public class LookAtCameraYonly : MonoBehaviour {

	Camera cameraToLookAt;
	
	void Start () {
		if (cameraToLookAt == null){
			cameraToLookAt = Camera.main;
		}
	
	}
	
	void Update () {
		Vector3 customOffset = cameraToLookAt.transform.position - transform.position;
		customOffset.z = 0;
		customOffset.x = 0;
		// Removing the height difference makes the target (camX, ownY, camZ).
		transform.LookAt(cameraToLookAt.transform.position-customOffset);
	}
}
