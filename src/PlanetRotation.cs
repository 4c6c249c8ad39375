using UnityEngine;

public class PlanetRotation : MonoBehaviour {
	
	public Vector3 rotVector;
	public float magnitude;

	// Update is called once per frame
	void Update () {
		// Degrees per second along each axis scale with magnitude, independent of frame rate.
		transform.Rotate(rotVector*(magnitude*Time.deltaTime));
	}
}
