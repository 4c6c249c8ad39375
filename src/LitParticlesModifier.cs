using UnityEngine;
using System.Collections;

/// <summary>
/// Unsuccessfully lights up particles
/// </summary>
public class LitParticlesModifier : MonoBehaviour {
	
	/// <summary>
	/// The lights in the scene to leave out when lighting up the particles.
	/// </summary>
	public Light[] lightsToNotUse;

	private void Start()
	{
		Debug.Log("LitParticlesModifier script not done.");
	}

	/// <summary>
	/// Unfinished
	/// </summary>
	private void LateUpdate()
	{
		ArrayList lightsToUse = new ArrayList();
		
		// Gathers every light in the scene each frame, skipping those listed in lightsToNotUse.
		Object[] allLightObjects = FindObjectsOfType(typeof(Light));
		foreach(Light currentLight	in	allLightObjects)
		{
			bool found = false;
			foreach(Light notUse in lightsToNotUse)
			{
				if(notUse == currentLight)
				{
					found = true;
				}
			}
			if(!found)
			{
				lightsToUse.Add(currentLight);
			}
		}
		
		Particle[] particles = particleEmitter.particles;
		// Every live particle is painted black each frame, which overwrites the emitter's own
		// colors.
		for(int i = 0; i < particleEmitter.particleCount; i++)
		{
			particles[i].color = Color.black;
		}
		particleEmitter.particles = particles;
	}
}
