/*
 * Spawns a temporary GUITexture that echoes another one, growing toward twice the source's size
 * while fading to transparent, then destroys itself. Highlight builds a new object copying the
 * source's color, texture, position and world scale, shifts it along z by offset (0.0001 by
 * default), and attaches this component with durations multiplied by strength; Start then drives
 * the effect in real time.
 */
using UnityEngine;
using System.Collections;

public class GUITextureHighlight : MonoBehaviour {
	public GUITexture prefab;
	private GUITexture guiTexture;
	public float scaleSpeed = 0.25f;
	public float fadeOutSpeed = 0.33f;
	
	public static void Highlight(GUITexture prefab, float strength, float offset) {
		GameObject highlightObject = new GameObject(prefab.name+" Highlight");
		GUITexture highlightTexture = highlightObject.AddComponent(typeof(GUITexture)) as GUITexture;
		highlightTexture.color = prefab.color;
		highlightTexture.texture = prefab.texture;
		highlightTexture.transform.position = prefab.transform.position;
		// The new object has no parent, so this localScale equals the source's world scale.
		highlightTexture.transform.localScale = prefab.transform.lossyScale;
		Vector3 pos = highlightTexture.transform.position;
		pos.z = prefab.transform.position.z+offset;
		highlightTexture.transform.position = pos;
		GUITextureHighlight highlight = highlightTexture.gameObject.AddComponent(typeof(GUITextureHighlight)) as GUITextureHighlight;
		highlight.prefab = prefab;
		highlight.scaleSpeed *= strength;
		highlight.fadeOutSpeed *= strength;
	}
	public static void Highlight(GUITexture prefab, float strength) {
		Highlight(prefab, strength, 0.0001f);
	}
	public static void Highlight(GUITexture prefab) {
		Highlight(prefab, 1f);
	}
	
	IEnumerator Start() {
		guiTexture = GetComponent(typeof(GUITexture)) as GUITexture;
		float baseTime = Time.realtimeSinceStartup;
		Color startColor = guiTexture.color;
		Color endColor = new Color(startColor.r, startColor.g, startColor.b, 0);
		// The loop ends when the clamped lerp reaches alpha 0, after fadeOutSpeed seconds;
		// strength 1.5 makes this 0.495 s, while the scale effect takes 0.375 s.
		while (Color.Lerp(startColor, endColor, (Time.realtimeSinceStartup-baseTime)/fadeOutSpeed) != endColor) {
			transform.localScale = Vector3x.Sinerp(prefab.transform.lossyScale, prefab.transform.lossyScale*2f, (Time.realtimeSinceStartup-baseTime)/scaleSpeed);
			guiTexture.color = Color.Lerp(startColor, endColor, (Time.realtimeSinceStartup-baseTime)/fadeOutSpeed);
			yield return 0;
		}
		transform.localScale = prefab.transform.lossyScale*2f;
		guiTexture.color = endColor;
		
		Destroy(gameObject);
	}
}
