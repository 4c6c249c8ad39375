/*
 * Shows or hides a GUIText, optionally blinking it while shown. Visible and SetVisible start
 * Activate or Deactivate by name, each stopping the other; Activate flips the text every
 * blinkSpeed seconds, counted by Timer with useAbsoluteTime or else by WaitForSeconds, which
 * follows Time.timeScale.
 */
using UnityEngine;
using System.Collections;

public class GUITextVisibleReceiver : MonoBehaviour {
	public float blinkSpeed;
	public bool startVisible;
	public bool useAbsoluteTime;
	private bool visible;
	
	public bool Visible {
		get { return visible; }
		set {
			if (value != visible) {
				visible = value;
				if (value) {
					StopCoroutine("Deactivate");
					StartCoroutine("Activate");
				} else {
					StopCoroutine("Activate");
					StartCoroutine("Deactivate");
				}
			}
		}
	}
	
	void Start() {
		// The field is set directly, bypassing the property's change check, so the start state is
		// always applied.
		visible = startVisible;
		if (visible) {
			guiText.enabled = true;
			StopCoroutine("Deactivate");
			StartCoroutine("Activate");
		} else {
			guiText.enabled = false;
			StopCoroutine("Activate");
			StartCoroutine("Deactivate");
		}
	}
	
    public void SetVisible(bool isVisible) {
		Visible = isVisible;
    }
	
	IEnumerator Activate() {
		StopCoroutine("Deactivate");
		visible = true;
		guiText.enabled = true;
		Timer timer = new Timer();
		// With blinkSpeed 0 or less the text simply stays on and the coroutine ends.
		if (blinkSpeed > 0f) {
			while (true) {
				if (useAbsoluteTime) {
					while (timer.ElapsedSeconds() < blinkSpeed) {
						yield return 0;
					}
					timer = new Timer();
				} else {
					yield return new WaitForSeconds(blinkSpeed);
				}
				guiText.enabled = !guiText.enabled;
			}
		}
	}
	
	IEnumerator Deactivate() {
		StopCoroutine("Activate");
		visible = false;
		guiText.enabled = false;
		yield return 0;
	}
}
