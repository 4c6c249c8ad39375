/*
 * Plays clip once at the main camera, after an optional delay, when Fly is run with a flyIn value
 * that trigger accepts; OnFlyInAndOut accepts both.
 */
using UnityEngine;
using System.Collections;

public class FlyAudioTrigger : MonoBehaviour {
	
	public AudioClip clip;
	public float volume = 0.5f;
	public float volumeRandomness = 0.05f;
	public float delayUntilPlay = 0;
	
	public Triggers trigger;
	
	IEnumerator Fly(bool flyIn) {
		
		switch(trigger) {
		case Triggers.OnFlyIn:
			if(!flyIn) yield break;
			break;
		
		case Triggers.OnFlyOut:
			if(flyIn) yield break;
			break;
		
		}
		
		if(delayUntilPlay > 0) {
			yield return new WaitForSeconds(delayUntilPlay);
		}
			
		// With volume 0.5 and randomness 0.05, the level is picked uniformly between 0.475 and
		// 0.525.
		AudioSourcex.PlayClipAtTransform(clip, Camera.main.transform,volume + Random.Range(-volumeRandomness/2 , volumeRandomness / 2));
	}
	
	public enum Triggers {
		OnFlyIn,
		OnFlyOut,
		OnFlyInAndOut
	}
}
