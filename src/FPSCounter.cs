/*
 * Shows the smoothed frame rate in this object's GUIText; F1 toggles the display and blanks the
 * text when it is hidden.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour {
	public bool startVisible = true;
	private bool visible = true;
	
	void Start() {
		visible = startVisible;
	}
	
	void Update() {
		if (Input.GetKeyDown("f1")) {
			visible = !visible;
			if (!visible) {
				guiText.text = "";
			}
		}
		if (visible) {
			// A smoothed delta of 0.02 s shows 50.
			guiText.text = (1.0f/Time.smoothDeltaTime).ToString("#,##0");
		}
	}
}
