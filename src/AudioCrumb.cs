/*
 * Holds a clip and volume; Play passes itself to AudioSourcex at the main camera.
 */
using UnityEngine;
using System;

[Serializable]
public class AudioCrumb {
	public AudioClip clip;
	public float volume = 1;
	
	public void Play() {
		AudioSourcex.PlayCrumbAtTransform(this, Camera.main.transform);
	}
}
