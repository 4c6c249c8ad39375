/*
 * Serializable holder for a position and a rotation, created empty or from both values.
 */
using UnityEngine;

[System.Serializable]
public class Location  {
	
	public Vector3 position;
	public Quaternion rotation;
	
	public Location() {}
	
	public Location(Vector3 position, Quaternion rotation) {
		this.position = position;
		this.rotation = rotation;
	}
}
