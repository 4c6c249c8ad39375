/*
 * Each LateUpdate eases the object toward a base position plus a smoothly varying random offset
 * scaled by range. With autoUpdate on, the base is reset to the current position every frame.
 */
using UnityEngine;
using System.Collections;

public class Jitter : MonoBehaviour {
	public float speed;
	public Vector3 range;
	
	public bool autoUpdate;
	
	public Vector3 position;

	void Start(){
		UpdateBasePosition();
		if (autoUpdate){
			StartCoroutine("AutoUpdate");
		}
	}
	public void UpdateBasePosition(){
		position = transform.position;		
	}
	IEnumerator AutoUpdate(){
		while (true){
			UpdateBasePosition();
			yield return 0;
		}
	}
	public void UpdateBasePosition(Vector3 pos){
		position = pos;		
	}
	void LateUpdate () {
		// Subtracting half of range shifts the scaled offset by −range/2. Lerping by deltaTime
		// closes only a fraction of the gap each frame.
		transform.position = Vector3.Lerp( transform.position, position+ Vector3.Scale(SmoothRandom.GetVector3(speed), range) -Vector3.Scale(range, Vector3.one*.5f), Time.deltaTime);
	}
}
