/*
 * Gives the attached Rigidbody a starting linear and angular velocity, used as given or rotated
 * from local into world axes. It can optionally vary each speed by a random percentage, and then
 * removes this component.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class InitialVelocity : MonoBehaviour {
	public Vector3 initialVelocity;
	public Vector3 initialAngularVelocity;
	public bool worldSpace;

	public float translationalMagnitudeRandomizationPercentage;
	public float angularMagnitudeRandomizationPercentage;
	
	void Start(){
		if (worldSpace){
			rigidbody.velocity = initialVelocity;
			rigidbody.angularVelocity = initialAngularVelocity;
		}else{
			rigidbody.velocity = transform.TransformDirection(initialVelocity);
			rigidbody.angularVelocity = transform.TransformDirection(initialAngularVelocity);
		}
		
		float magnitude;
		float randomOffset;
		
		if (translationalMagnitudeRandomizationPercentage!=0){
			magnitude = rigidbody.velocity.magnitude;
			// Keeps the direction and varies only the speed: magnitude 10 at 20 percent picks a
			// speed between 8 and 12. A zero velocity stays zero, because its normalized vector is
			// zero.
			randomOffset = magnitude * (translationalMagnitudeRandomizationPercentage/100);
			randomOffset = Random.Range(-randomOffset, randomOffset);
			rigidbody.velocity = rigidbody.velocity.normalized * (magnitude+randomOffset); 
		}
		if (angularMagnitudeRandomizationPercentage!=0){
			magnitude = rigidbody.angularVelocity.magnitude;
			randomOffset = magnitude * (angularMagnitudeRandomizationPercentage/100);
			
			randomOffset = Random.Range(-randomOffset, randomOffset);
			rigidbody.angularVelocity = rigidbody.angularVelocity.normalized * (magnitude+randomOffset); 
		}
		

		
		// Removes only this component, leaving the Rigidbody and its motion in place.
		Destroy(this);		
	}
}
