/*
 * Colour pair, black to white by default, whose random property returns an HSB blend at a random
 * point between them.
 */
using UnityEngine;
using System;

[Serializable]
public class Gradient {
	public Color min;
	public Color max;
	
	public Gradient () {
		min = Color.black;
		max = Color.white;
	}
	
	public Gradient (Color min, Color max) {
		this.min = min;
		this.max = max;
	}
	
	public Color random {
		get {
			return Colorx.Slerp(min, max, UnityEngine.Random.value);
		}
	}
}
