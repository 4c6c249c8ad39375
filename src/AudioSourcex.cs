/*
 * Plays one-shot sounds at a transform's current position, with a crumb supplying both clip and
 * volume.
 */
using UnityEngine;

public static class AudioSourcex {

	public static void PlayCrumbAtTransform(AudioCrumb crumb, Transform where) {
		PlayClipAtTransform(crumb.clip, where, crumb.volume);
	}

	public static void PlayClipAtTransform(AudioClip clip, Transform where, float volume) {
		AudioSource.PlayClipAtPoint(clip, where.position, volume);
	}
}
