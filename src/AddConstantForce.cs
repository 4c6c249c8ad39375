/*
 * Every physics step, pushes this object's rigidbody with a fixed force and mode, taken along its
 * own axes or world axes according to space.
 */
using UnityEngine;

public class AddConstantForce : MonoBehaviour {
	
	public Vector3 force;
	public ForceMode mode;
	
	public Space space = Space.WorldSpace;
	
	void FixedUpdate() {
		
		switch(space) {
		
		case Space.LocalSpace:
			rigidbody.AddRelativeForce(force,mode);
			break;
		case Space.WorldSpace:
			rigidbody.AddForce(force,mode);
			break;
		}
		
	}
	
	
	public enum Space {
		LocalSpace,
		WorldSpace
	}
}
