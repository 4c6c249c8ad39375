/*
 * Rotates the object each frame by rotVector scaled by magnitude per second; Start may first blend
 * rotVector part way toward a random unit direction.
 */
using UnityEngine;

public class ConstantRotation : MonoBehaviour {
	
	public Vector3 rotVector;
	public float magnitude;
	public float directionRandomizationAmount;
	
	void Start() {
		
		if(directionRandomizationAmount != 0) {
			var randomDirection = Random.onUnitSphere;
			rotVector = Vector3.Lerp(rotVector, randomDirection, directionRandomizationAmount);
		}
		
	}
	
	void Update () {
		transform.Rotate( rotVector * (magnitude * Time.deltaTime) );     
	}
}
