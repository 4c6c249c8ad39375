// A small replacement for an outside script the project used: easing between two values.
using UnityEngine;

public class Mathfx {
	// eases out along a quarter sine
	public static float Sinerp(float start, float end, float value) {
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}
	// eases in and out
	public static float Hermite(float start, float end, float value) {
		return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
	}
	// overshoots the end like a spring, then settles on it (the project's own formula)
	public static float Berp(float start, float end, float value) {
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}
}
