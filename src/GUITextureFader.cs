/*
 * Fades a GUITexture between opaqueColor and translucentColor over speed seconds. Visible and
 * SetVisible start the matching coroutine, which stops the other and lerps from the current color,
 * so a fade reversed midway continues from where it was. Start sets the initial color at once,
 * without fading.
 */
using UnityEngine;
using System.Collections;

public class GUITextureFader : MonoBehaviour {
	public float speed;
	public bool startVisible;
	public Color opaqueColor;
	public Color translucentColor;
	public bool useAbsoluteTime;
	private bool visible;
	
	private GUITexture guiTexture;
	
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
		guiTexture = GetComponent(typeof(GUITexture)) as GUITexture;
		visible = startVisible;
		if (visible) {
			guiTexture.color = opaqueColor;
			// The texture is only enabled here if alpha is not about zero, and below only disabled
			// if it is; otherwise its enabled flag is left unchanged.
			if (!Mathf.Approximately(guiTexture.color.a, 0)) {
				guiTexture.enabled = true;
			}
		} else {
			guiTexture.color = translucentColor;
			if (Mathf.Approximately(guiTexture.color.a, 0)) {
				guiTexture.enabled = false;
			}
		}
	}
	
    public void SetVisible(bool isVisible) {
		Visible = isVisible;
    }
	
	IEnumerator Activate() {
		StopCoroutine("Deactivate");
		visible = true;
		guiTexture.enabled = true;
		float elapsed = 0f;
		Timer timer = new Timer();
		Color startColor = guiTexture.color;
		Color endColor = opaqueColor;
		// With speed 0.5 and 0.1 s per step, the lerp runs at t = 0, 0.2, 0.4, 0.6 and 0.8 before
		// the final snap; speed 0 or less snaps at once.
		while (elapsed < speed) {
			guiTexture.color = Color.Lerp(startColor, endColor, elapsed/speed);
			if (useAbsoluteTime) {
				elapsed = timer.ElapsedSeconds();
			} else {
				elapsed += Time.deltaTime;
			}
			yield return 0;
		}
		
		guiTexture.color = endColor;
	}
	
	IEnumerator Deactivate() {
		StopCoroutine("Activate");
		visible = false;
		float elapsed = 0f;
		Timer timer = new Timer();
		Color startColor = guiTexture.color;
		Color endColor = translucentColor;
		while (elapsed < speed) {
			guiTexture.color = Color.Lerp(startColor, endColor, elapsed/speed);
			if (useAbsoluteTime) {
				elapsed = timer.ElapsedSeconds();
			} else {
				elapsed += Time.deltaTime;
			}
			yield return 0;
		}
		
		guiTexture.color = endColor;
		// Only an exactly transparent end color disables drawing; Activate re-enables it before
		// fading in.
		if (endColor.a == 0f) {
			guiTexture.enabled = false;
		}
	}
	
	/// <summary>
	/// Editor context-menu helpers that copy the texture's current color into a fade endpoint.
	/// </summary>
	[ContextMenu("Set Opaque Color to Current GUITexture Color")]
	void SetOpaqueColor() {
		opaqueColor = (GetComponent(typeof(GUITexture)) as GUITexture).color;
	}
	[ContextMenu("Set Translucent Color to Current GUITexture Color")]
	void SetTranslucentColor() {
		translucentColor = (GetComponent(typeof(GUITexture)) as GUITexture).color;
	}
}
