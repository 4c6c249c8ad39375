/*
 * SetVisible fades this object's audio in or out over fadeLength seconds by starting one named
 * coroutine and stopping the other. The peak volume is musicVolume times the global music volume.
 */
using UnityEngine;
using System.Collections;

public class PauseMusicHandler : MonoBehaviour
{
	public float fadeLength = 0.3F;
	public float musicVolume = 0.3F;
	
	void SetVisible(bool visible)
	{
		if (visible)
		{
			StartCoroutine("Activate");
			StopCoroutine("Deactivate");
		}
		else
		{
			StopCoroutine("Activate");
			StartCoroutine("Deactivate");
		}
	}
	
	IEnumerator Activate()
	{
		Timer timer = new Timer();

		audio.volume = 0;
		audio.Play();
		
		while (timer.ElapsedSeconds() < fadeLength)
		{
			audio.volume = Mathf.Lerp(0, musicVolume * AudioManager.instance.MusicVolume, timer.ElapsedSeconds() / fadeLength);
			yield return 0;
		}
		
		audio.volume = AudioManager.instance.MusicVolume * musicVolume;
	}
	
	IEnumerator Deactivate()
	{
		Timer timer = new Timer();

		while (timer.ElapsedSeconds() < fadeLength)
		{
			// Fades from the full target, not the current volume, so stopping Activate midway
			// makes the volume jump up first.
			audio.volume = Mathf.Lerp(musicVolume * AudioManager.instance.MusicVolume, 0, timer.ElapsedSeconds() / fadeLength);
			yield return 0;
		}
		
		audio.volume = 0;
		audio.Stop();
	}
}
