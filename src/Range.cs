using UnityEngine;
using System;

[Serializable]
public class Range {
	public float minimum;
	public float maximum;
	
	public Range (float min, float max) {
		minimum = min;
		maximum = max;
	}
	
	/// <summary>
	/// Each read gives a new random value between minimum and maximum.
	/// </summary>
	public float random {
		get {
			return UnityEngine.Random.Range(minimum, maximum);
		}
	}
}
