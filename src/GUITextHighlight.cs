/*
 * Plays a one-shot highlight on a GUIText. Highlight clones it with z nudged up and attaches this
 * component, whose Start grows the clone toward double the source's scale while fading its alpha
 * to zero, then destroys it.
 */
using UnityEngine;
using System.Collections;

public class GUITextHighlight : MonoBehaviour {
	public GUIText prefab;
	public float scaleSpeed = 0.25f;
	public float fadeOutSpeed = 0.33f;
	
	public static void Highlight(GUIText prefab, float strength) {
		GUIText copy = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GUIText;
		copy.transform.parent = prefab.transform;
		copy.transform.parent = null;
		// The copy is unparented by now, so giving it the source's world scale as localScale makes
		// the sizes match.
		copy.transform.localScale = prefab.transform.lossyScale;
		Vector3 pos = copy.transform.position;
		pos.z = prefab.transform.localPosition.z+0.0001f;
		copy.transform.position = pos;
		
		GUITextHighlight highlight = copy.gameObject.AddComponent(typeof(GUITextHighlight)) as GUITextHighlight;
		highlight.prefab = prefab;
		// strength lengthens both effects: strength 2 turns 0.25 s and 0.33 s into 0.5 s and 0.66
		// s.
		highlight.scaleSpeed *= strength;
		highlight.fadeOutSpeed *= strength;
	}
	public static void Highlight(GUIText prefab) {
		Highlight(prefab, 1f);
	}
	
	IEnumerator Start() {
		float baseTime = Time.realtimeSinceStartup;
		Color startColor = guiText.material.color;
		Color endColor = new Color(startColor.r, startColor.g, startColor.b, 0);
		// Color.Lerp clamps t, so the loop ends once fadeOutSpeed seconds of real time have
		// passed, whatever Time.timeScale is.
		while (Color.Lerp(startColor, endColor, (Time.realtimeSinceStartup-baseTime)/fadeOutSpeed) != endColor) {
			transform.localScale = Vector3x.Sinerp(prefab.transform.lossyScale, prefab.transform.lossyScale*2f, (Time.realtimeSinceStartup-baseTime)/scaleSpeed);
			guiText.material.color = Color.Lerp(startColor, endColor, (Time.realtimeSinceStartup-baseTime)/fadeOutSpeed);
			yield return 0;
		}
		transform.localScale = prefab.transform.lossyScale*2f;
		guiText.material.color = endColor;
		
		Destroy(gameObject);
	}
}
