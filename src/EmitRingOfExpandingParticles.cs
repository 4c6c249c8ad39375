/*
 * Waits initialDelay, then emits one ring of particles, all at one speed from
 * magnitudeOfExpansion, with directions evenly spaced around the up axis.
 */
using UnityEngine;
using System.Collections;

public class EmitRingOfExpandingParticles : MonoBehaviour
{
	public Range amount;
	public Range magnitudeOfExpansion;
	
	public Range size;
	public Range energy;
	
	public Color color;
	
	public float initialDelay;
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(initialDelay);
		
		int particleCount = (int)amount.random;
		float magnitude = magnitudeOfExpansion.random;
		
		Vector3 initialLocalVelocity = magnitude * Vector3.forward;
		for (int i = 0; i < particleCount; i++)
		{
			// With 8 particles the angle steps by 45 degrees, from 0 to 315.
			Vector3 velocity = Quaternion.AngleAxis(360 * ((float)i / particleCount), Vector3.up) * initialLocalVelocity;
								
			particleEmitter.localVelocity = velocity;
			
			particleEmitter.Emit();
			particleEmitter.localVelocity = Vector3.zero;
		}
	}
}
