using UnityEngine;
using System.Collections;

/// <summary>
/// Responsible for smoothly turning the light on and off rather than abruptly turning it on and off (which looks unrealistic).
/// </summary>
public class LightToggleSmoothResponder : MonoBehaviour {
	/// <summary>
	/// If set to <c>true</c> then this will be turned on when the level first starts.
	/// </summary>
	public bool startOn = false;
	
	/// <summary>
	/// The amount of time it takes to smooth the light color when turning it on.
	/// </summary>
	public float smoothness = 1f;
	
	/// <summary>
	/// The amount of time it takes to smooth the light color when turning it off.
	/// </summary>
	public float smoothnessGoingOff = 3f;

	protected Color originalColor;
	
	/// <summary>
	/// Starts false, so when startOn is false, the first Toggle does nothing and the light simply
	/// stays black.
	/// </summary>
	protected bool on = false;

	private void Start()
	{
		// Captured before any blackout. Every fade-in returns to this color.
		originalColor = light.color;
		
		if(!startOn)
		{
			light.color = Color.black;	
		}
		
		Toggle(startOn);
	}

	private void Toggle(bool isOn)
	{
		// A request for the current state is ignored, so a running fade is not restarted.
		if(isOn != on)
		{
			on = isOn;
			if(isOn == true)
			{
				// Stopping by name only works because these coroutines are started by name.
				StopCoroutine("ToggleOff");
				StartCoroutine("ToggleOn");
			}
			else
			{
				StopCoroutine("ToggleOn");
				StartCoroutine("ToggleOff");
			}
		}
	}

	private IEnumerator ToggleOff()
	{
		// Fades from the current color, so reversing mid-fade continues without a jump.
		Color fromColor = light.color;
		
		for(float timer = 0f; timer < smoothnessGoingOff; timer += Time.deltaTime)
		{
			light.color = Color.Lerp(fromColor, Color.black, (timer / smoothnessGoingOff));
			yield return 0;
		}
		light.color = Color.black;
	}
	
	private IEnumerator ToggleOn()
	{
		Color fromColor = light.color;
		
		// A smoothness of zero skips the loop and sets the color at once.
		for(float timer = 0f; timer < smoothness; timer += Time.deltaTime)
		{
			light.color = Color.Lerp(fromColor, originalColor, (timer / smoothness));
			yield return 0;
		}
		light.color = originalColor;
	}
}
