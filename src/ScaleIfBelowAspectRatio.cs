/*
 * Shrinks the object by scaleAmount when the screen is narrower than ifBelowRatio: 5:4 (1.25)
 * shrinks, 4:3 (1.3333) doesn't.
 */
using UnityEngine;

public class ScaleIfBelowAspectRatio : MonoBehaviour {

	public float ifBelowRatio = 1.333f;
	public float scaleAmount = 0.66f;
	
	void Start () {
		float screenRatio = (float)Screen.width / (float)Screen.height;
		if (screenRatio < ifBelowRatio) {
			transform.localScale *= scaleAmount;
		}
	}
	
}
