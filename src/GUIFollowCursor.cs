/*
 * Moves this GUI element each frame to the mouse position plus pixelOffset, converted to 0–1
 * screen fractions, and leaves z unchanged.
 */
using UnityEngine;

public class GUIFollowCursor : MonoBehaviour {
	public Vector3 pixelOffset;
	
	void Update () {
		Vector3 newPos = transform.position;
		newPos.x = (Input.mousePosition.x+pixelOffset.x)/Screen.width;
		newPos.y = (Input.mousePosition.y+pixelOffset.y)/Screen.height;
		transform.position = newPos;
	}
}
