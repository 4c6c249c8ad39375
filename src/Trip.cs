/*
 * Serializable pair of start and destination location indices, set only by the constructor.
 */
using UnityEngine;

[System.Serializable]
public class Trip {
	private int start;
	private int destination;
	
	public Trip(int startLocationIndex, int destinationLocationIndex) {
		start = startLocationIndex;
		destination = destinationLocationIndex;
	}
}
