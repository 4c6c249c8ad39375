using UnityEngine;
using System.Collections;

/// <summary>
/// Fades out the alpha of the game object
/// Waits a certain about of time initially, and then over another certain amount fades out
/// Most useful for finishing splash screens
/// </summary>
[RequireComponent(typeof(Renderer))]
public class FadeAlphaAfterDelay : MonoBehaviour {

	/// <summary>
	/// The alpha to fade to.
	/// </summary>
	public float alphaToFadeTo;
	
	/// <summary>
	/// The range of random values that the delay could be.
	/// </summary>
	public Range initialDelay = new Range(1f, 1f);
	
	/// <summary>
	/// The range of random values that the length it takes to fade could be. Increasing this value will make it fade out slower over time.
	/// </summary>
	public Range fadeLength = new Range(0.5f, 0.5f);
	
	/// <summary>
	/// The name of the color to be effected on the material on the renderer.
	/// </summary>
	public string colorName = "_Color";
	
	/// <summary>
	/// If set to <c>true</c> destroy game object after fading is done.
	/// </summary>
	public bool destroyGameObjectAfterDone = false;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(Random.Range(initialDelay.minimum, initialDelay.maximum));
		
		// Read after the delay, so color changes made during the wait are kept.
		Color sourceColor = renderer.material.GetColor(colorName);
		Color toColor = new Color(sourceColor.r, sourceColor.g, sourceColor.b, alphaToFadeTo);
		
		float chosenFadeLength = Random.Range(fadeLength.minimum, fadeLength.maximum);
		
		float timer = 0f;
		// A zero fade length skips the loop and jumps straight to the target.
		while(timer < chosenFadeLength)
		{
			// With a length of 0.5 s and a timer of 0.25 s, the color sits halfway to the target
			// alpha.
			renderer.material.SetColor(colorName, Color.Lerp(sourceColor, toColor, timer / chosenFadeLength));
			timer += Time.deltaTime;
			yield return 0;
		}
		// Sets the exact target, since the loop ends before the timer reaches the length.
		renderer.material.SetColor(colorName, toColor);
		
		if(destroyGameObjectAfterDone)
		{
			Destroy(gameObject);
		}
	}

}
