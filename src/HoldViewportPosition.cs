/*
 * At start, shifts local x by the screen aspect minus 1.6: a 4:3 screen (1.333) moves it by
 * -0.267.
 */
using UnityEngine;

public class HoldViewportPosition : MonoBehaviour {

	private float nativeRatio = 1.6f;
	
	void Start () {
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		Vector3 pos = transform.localPosition;
		pos.x = pos.x - (nativeRatio - aspectRatio);
		transform.localPosition = pos;
	}
	
}
