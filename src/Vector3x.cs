/*
 * Applies Mathfx's easing to each axis of a Vector3 separately, so x, y and z follow the same
 * curve at the same value.
 */
using UnityEngine;

public static class Vector3x {

	public static Vector3 Sinerp(Vector3 start, Vector3 end, float value) {
		return new Vector3(Mathfx.Sinerp(start.x, end.x, value), Mathfx.Sinerp(start.y, end.y, value), Mathfx.Sinerp(start.z, end.z, value));
	}

	public static Vector3 Berp(Vector3 start, Vector3 end, float value) {
		return new Vector3(Mathfx.Berp(start.x, end.x, value), Mathfx.Berp(start.y, end.y, value), Mathfx.Berp(start.z, end.z, value));
	}
}
