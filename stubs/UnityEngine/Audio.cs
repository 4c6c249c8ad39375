// Stand-in for the engine's audio types, state only (no sound card): a source is playing for its clip's length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public AudioClip(float length) { this.length = length; name = "AudioClip"; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool ignoreListenerVolume;
		// unscaled start time; while paused, the seconds already played
		float start, pausedAt = -1;
		bool playing;
		float now { get { return Time.realtimeSinceStartup; } }
		public bool isPlaying { get { return playing && clip != null && now - start < clip.length; } }
		public void Play() { start = pausedAt >= 0 ? now - pausedAt : now; pausedAt = -1; playing = true; }
		public void Stop() { playing = false; pausedAt = -1; }
		public void Pause() { if (isPlaying) { pausedAt = now - start; playing = false; } }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
		// a temporary object with a playing source, destroyed after the clip's length
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = (AudioSource)go.AddComponent(typeof(AudioSource));
			s.clip = clip; s.volume = volume; s.Play();
			Destroy(go, clip.length * Mathf.Max(Time.timeScale, 0.01f));
		}
	}
}
