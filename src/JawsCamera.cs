/*
 * On start, moves the camera straight toward target by effectAmount over effectLength seconds and
 * scales the field of view at the same rate, a dolly zoom. state keeps StartJaws from running
 * again once it has left original.
 */
using UnityEngine;
using System.Collections;

//give it the Camera
public class JawsCamera : MonoBehaviour {
	
	public Transform target;
	public float effectLength = 5;
	public float effectAmount = 20;
	
	private Vector3 startPosition;
	private Vector3 endPosition;
	private float timer;
	
	private float startFOV;
	private float endFOV;
	private State state;
	
	IEnumerator StartJaws() {
		
		
		if(state == State.original) {
			
			//get start position
			startPosition = transform.position;
			
			//set endPosition
			endPosition = transform.position + (target.position - transform.position).normalized * effectAmount;		
			
			
			//Ease the camera into position
			timer = effectLength;
			
			//set fov
			startFOV = camera.fieldOfView;
			// The field of view is scaled by the ratio of old to new distance: going from 40 to 20
			// units from the target turns 60 degrees into 120.
			endFOV = startFOV * ((startPosition - target.position).magnitude / (endPosition - target.position).magnitude);
			
			
			state = State.jawing;
			
			while(timer > 0) {
				
				timer -= Time.deltaTime;
				
				// The countdown gives a fraction that rises from 0 to 1; on the last frame timer
				// can drop below zero, but both Lerps clamp the fraction to 1.
				transform.position = Vector3.Lerp(startPosition,endPosition,1 - (timer/effectLength) );
				camera.fieldOfView = Mathf.Lerp(startFOV,endFOV,1 - (timer/effectLength));
				
				yield return 0;
			}
			
			state = State.jawed;
		}
	}
	
	
	IEnumerator RevertJaws() {
		yield return 0;
	}
	
	void Start() {		
		StartCoroutine("StartJaws");
	}
	
	private enum State {
		original,
		jawing,
		jawed,
		reverting
	};
	
}
