/*
 * Turns particle emission on when a periodic event starts and off when it ends, playing the
 * optional audio source on activation.
 */
using UnityEngine;

public class PeriodicEventParticleResponder : MonoBehaviour
{
	public AudioSource audioToPlayOnActivate;
	
	void PeriodicEventActivate()
	{
		particleEmitter.emit = true;
		
		if (audioToPlayOnActivate)
			audioToPlayOnActivate.Play();
	}
	
	void PeriodicEventDeactivate()
	{
		particleEmitter.emit = false;
	}
	
	void Reset()
	{
		audioToPlayOnActivate = audio;
	}
}
