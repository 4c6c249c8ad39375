/*
 * Every frame, pulses the local scale around its starting value and swings the z Euler angle on
 * sine waves. Random phases keep separate copies out of step.
 */
using UnityEngine;

public class Wiggle : MonoBehaviour {

	private float scaleTime;
	private Vector3 scaleSave;
	private Quaternion rotateSave;
	private float rotateTime;
	
	public float scaleInterval = 0.5f;
	public float scaleAmount = 0.1f;
	
	public float rotateInterval = 0.4f;
	public float rotateAmount = 4;
	
	void Start () {
		scaleTime = Random.Range(-10.0f,10.0f);
		scaleSave = transform.localScale;
		rotateSave = transform.rotation;
		rotateTime = Random.Range(-10.0f,10.0f);
	}
	
	void Update () {
		scaleTime+=Time.deltaTime;
		transform.localScale = scaleSave+Vector3.one*Mathf.Sin (scaleTime/scaleInterval)*scaleAmount;
		rotateTime+=Time.deltaTime;
		Vector3 angles = transform.eulerAngles;
		// z is set outright, not added: a rotateAmount of 4 swings between -4 and 4 degrees and
		// overrides any other z rotation.
		angles.z = Mathf.Sin(rotateTime/rotateInterval)*rotateAmount;
		transform.eulerAngles = angles;
	}
}
