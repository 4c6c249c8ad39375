/*
 * Fades an attached light's color and a material color property named by colorName toward
 * nightColor or dayColor over speed seconds, using the FadeToNight and FadeToDay coroutines. Start
 * can capture dayColor from the current color. When both a light and a renderer are present, the
 * material color is used as the starting color for both.
 */
using UnityEngine;
using System.Collections;

public class NightMaterialFader : MonoBehaviour {
	public Color dayColor;
	public Color nightColor;
	public bool autosetDayColor = true;
	public string colorName = "_Emission";
	
	/// <summary>
	/// Waits 0.1 s before reading; the material color overwrites the light color when both exist.
	/// </summary>
	IEnumerator Start() {
		if (autosetDayColor) {
			yield return new WaitForSeconds(0.1f);
			if (light) {
				dayColor = light.color;	
			}
			if (renderer != null && renderer.material != null) {
				dayColor = renderer.material.GetColor(colorName);
			}
		}
	}
	
	/// <summary>
	/// speed is a duration: curr/speed runs from 0 toward 1 once per frame, so speed 2 at 60 fps
	/// takes about 120 steps. If speed is 0 or less, the loop is skipped.
	/// </summary>
	IEnumerator FadeToNight(float speed) {
		float curr = 0.0f;
		Color startColor = Color.black;
		Color endColor = nightColor;
		
		if (light) {
			startColor = light.color;	
		}
		if (renderer != null && renderer.material != null) {
			startColor = renderer.material.GetColor(colorName);
		}
			
		while (curr < speed) {
			if (light) {
				light.color = Colorx.Slerp(startColor, endColor, curr/speed);	
			}
			if (renderer != null && renderer.material != null) {
				renderer.material.SetColor(colorName, Colorx.Slerp(startColor, endColor, curr/speed));	
			}
			curr += Time.deltaTime;
			yield return 0;
		}
		
		// The last interpolation step stays below 1, so the exact end color is set here.
		if (light) {
			light.color = endColor;	
		}
		if (renderer != null && renderer.material != null) {
			renderer.material.SetColor(colorName, endColor);	
		}
	}
	
	/// <summary>
	/// Mirror of FadeToNight with dayColor as the target.
	/// </summary>
	IEnumerator FadeToDay(float speed) {
		float curr = 0.0f;
		Color startColor = Color.black;
		Color endColor = dayColor;
		
		if (light) {
			startColor = light.color;	
		}
		if (renderer != null && renderer.material != null) {
			startColor = renderer.material.GetColor(colorName);
		}
		
		while (curr < speed) {
			if (light) {
				light.color = Colorx.Slerp(startColor, endColor, curr/speed);	
			}
			if (renderer != null && renderer.material != null) {
				renderer.material.SetColor(colorName, Colorx.Slerp(startColor, endColor, curr/speed));
			}
			curr += Time.deltaTime;
			yield return 0;
		}
		
		if (light) {
			light.color = endColor;	
		}
		if (renderer != null && renderer.material != null) {
			renderer.material.SetColor(colorName, endColor);
		}
	}
}
