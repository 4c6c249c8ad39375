/*
 * Keeps sound and music volume as whole levels from 0 to 10 and saves them in PlayerPrefs under
 * the game name. It plays one-shot UI sounds at the main camera and crossfades music between the
 * first two speakers. Sound volume drives AudioListener.volume, while music sources set
 * ignoreListenerVolume so only the music level scales them. PlayMusic picks the idle speaker and
 * starts it silent. The Crossfade coroutine then ramps that speaker up and the other down before
 * stopping the old one. Awake needs GameNameManager.instance to be available.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {
	
	public AudioSource[] speakers;
	public AudioClip mouseDownSound;
	public AudioClip mouseUpSound;
	
	public AudioCrumb dialogActivateCrumb;
	public AudioCrumb dialogDeactivateCrumb;
	
	
	/// <summary>
	/// The float properties expose these whole levels as 0 to 1.
	/// </summary>
	private  int  soundVolumeInt = 10;
	private  int  musicVolumeInt = 10;
	
	public AudioCrumb titleMusicCrumb;
	
	public AudioCrumb gameMusicCrumb;
	
	public float mouseDownVolume = 0.33f;
	public float mouseUpVolume = 0.33f;
		
	// STATIC ACCESS ---------------------------------
	private static AudioManager s_Instance = null;

	public static AudioManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (AudioManager)) as AudioManager;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one AudioManager in the scene.");
			}
	
			return s_Instance;
		}
	}
	// STATIC ACCESS ---------------------------------
	
	public float SoundVolume
	{
		get
		{
			return  soundVolumeInt / 10f;
		}
		set
		{
			// This truncates rather than rounds: 0.59 becomes level 5, which reads back as 0.5.
			SoundVolumeInt = (int)(value * 10f);
		}
	}
	
	public int SoundVolumeInt
	{
		get
		{
			return  soundVolumeInt;
		}
		set
		{
			soundVolumeInt = Mathf.Clamp(value, 0, 10);
			PlayerPrefs.SetInt(GameNameManager.instance.gameName + "SoundVolume",  soundVolumeInt);

			AudioListener.volume = SoundVolume;
		}
	}
	
	
	
	public float  MusicVolume
	{
		get
		{
			return  musicVolumeInt / 10f;
		}
		set
		{
			MusicVolumeInt = (int)(value * 10f);
		}
	}
	
	public int  MusicVolumeInt
	{
		get
		{
			return  musicVolumeInt;
		}
		set
		{
			musicVolumeInt = Mathf.Clamp(value, 0,10);
			PlayerPrefs.SetInt(GameNameManager.instance.gameName + "MusicVolume",  musicVolumeInt);
	
			
			foreach ( AudioSource speaker in speakers)
			{
				speaker.ignoreListenerVolume = true;
				// Music plays at 40% of the chosen level, so level 5 gives 0.5 * 0.4 = 0.2. This
				// matches the 0.4 volumeMod that PlayTitleMusic and PlayGameMusic pass.
				speaker.volume = (musicVolumeInt /10f) * 0.4f;
			}
	
		}
	}
	
	
	
	void Awake()
	{
		soundVolumeInt = PlayerPrefs.GetInt(GameNameManager.instance.gameName + "SoundVolume",10);
		musicVolumeInt = PlayerPrefs.GetInt(GameNameManager.instance.gameName + "MusicVolume",5);
	
		// The self-assignment sends the loaded values through the setters, which clamp them, save
		// them and apply them to the listener and speakers. Music loads with a default of 5, sound
		// with 10.
		MusicVolumeInt = MusicVolumeInt;	
		SoundVolumeInt = SoundVolumeInt;
	}

	void OnApplicationQuit()
	{
		// Clear our static reference because it's not automatically cleared for some strange reason.
		s_Instance = null;
	}
	
	

	
	public void PlayMusic(AudioClip clip, float crossfadeLength)
	{
		PlayMusic(clip, crossfadeLength, 1.0f);
	}
	
	public void PlayMusic(AudioClip clip, float crossfadeLength, float volumeMod)
	{
		if(clip == null)
			return;
		
		// If speakers[0] is playing, this fades from it into speakers[1]; otherwise speakers[0]
		// takes the new clip. The array needs at least two sources.
		AudioSource from = speakers[0].isPlaying ? speakers[0] : speakers[1];
		AudioSource to = speakers[0].isPlaying ? speakers[1] : speakers[0];
		
		to.clip = clip;
		to.volume = 0;
		// Stopping a running crossfade first keeps two coroutines from fighting over the volumes.
		// The new fade starts from whatever volumes the old one left.
		StopCoroutine("Crossfade");
		to.ignoreListenerVolume = true;
		to.Play();
		StartCoroutine("Crossfade", new CrossfadeData(from, to, MusicVolume * volumeMod, crossfadeLength));
	}
	
	IEnumerator Crossfade(CrossfadeData data)
	{
		AudioSource from = data.from;
		AudioSource to = data.to;
		float targetVolume = data.volume;
		float length = data.length;
		
		float elapsedTime = 0;
		
		float startingVol1 = from.volume;
		float startingVol2 = to.volume;
		
		// A zero or negative length skips the loop and snaps straight to the final volumes.
		while(elapsedTime < length)
		{
			// With length 2 and 0.5 s elapsed, from is at 75% of its start volume and to is 25% of
			// the way to its target.
			from.volume = Mathf.Lerp(startingVol1, 0, elapsedTime/length);
			to.volume = Mathf.Lerp(startingVol2, targetVolume, elapsedTime/length);
			
			elapsedTime += Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}
		
		from.volume = 0f;
		to.volume = targetVolume;
		
		// Stopping the old source lets the next PlayMusic pick it as the idle speaker.
		from.Stop();
	}
	
	private class CrossfadeData
	{
		public AudioSource from;
		public AudioSource to;
		public float volume;
		public float length;
		
		public CrossfadeData(AudioSource from, AudioSource to, float volume, float length)
		{
			this.from = from;
			this.to = to;
			this.volume = volume;
			this.length = length;
			
		}
	}
	
	public void PlayMouseDownSound()
	{
		AudioSource.PlayClipAtPoint(mouseDownSound, Camera.main.transform.position, mouseDownVolume);
	}
	
	public void PlayMouseUpSound()
	{
		AudioSource.PlayClipAtPoint(mouseUpSound, Camera.main.transform.position, mouseUpVolume);
	}
	
	public void PlayDialogDeactivateSound()
	{
		AudioSourcex.PlayCrumbAtTransform(dialogDeactivateCrumb, Camera.main.transform);
	}
	
	public void PlayDialogActivateSound()
	{
		AudioSourcex.PlayCrumbAtTransform(dialogActivateCrumb, Camera.main.transform);
	}
	
	public void PlayTitleMusic(float fadeInLength)
	{
		
		instance.PlayMusic(titleMusicCrumb.clip, fadeInLength, 0.4f);
	}
	
	public void PlayGameMusic(float fadeInLength)
	{
		instance.PlayMusic(gameMusicCrumb.clip, fadeInLength, 0.4f);
	}
	
}
