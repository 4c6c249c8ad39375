// A small replacement for an outside script the project used: smooth noise that varies with time.
using UnityEngine;

public class SmoothRandom {
	// each axis drifts smoothly in 0 to 1 (Jitter centres it by subtracting half its range); speed scales how fast
	public static Vector3 GetVector3(float speed) {
		float t = Time.time * speed;
		return new Vector3(Noise(t, 0f), Noise(t, 11.3f), Noise(t, 27.9f));
	}

	static float Noise(float t, float seed) {
		return 0.5f + 0.25f * Mathf.Sin(t + seed) + 0.15f * Mathf.Sin(t * 2.17f + seed * 1.7f) + 0.1f * Mathf.Sin(t * 4.53f + seed * 2.9f);
	}
}
