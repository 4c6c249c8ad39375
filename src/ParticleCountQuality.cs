/*
 * Scales the emission of the attached particle emitter once, in Awake, by quality: halved at or
 * below halfAtLevel, and halved again, to a quarter, at or below quarterAtLevel.
 */
using UnityEngine;

public class ParticleCountQuality : MonoBehaviour
{
	public int halfAtLevel = 1;
	public int quarterAtLevel = -1;

	void Awake()
	{
		int curquality = QualityManager.instance.Quality;
		
		if (curquality <= halfAtLevel)
		{
			particleEmitter.minEmission /= 2.0f;
			particleEmitter.maxEmission /= 2.0f;
		}

		if (curquality <= quarterAtLevel)
		{
			particleEmitter.minEmission /= 2.0f;
			particleEmitter.maxEmission /= 2.0f;
		}
	}
}
