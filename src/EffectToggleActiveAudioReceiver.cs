using UnityEngine;

/// <summary>
/// Toggles the activity of this component when the parent itself is toggled.
/// </summary>
public class EffectToggleActiveAudioReceiver : MonoBehaviour {

	public bool turnOffOnAudioDeactivate;

	/// <summary>
	/// With the flag off, deactivating leaves a playing sound to finish on its own.
	/// </summary>
	private void Toggle(bool active)
	{
		if(active)
		{
			audio.Play();
		}
		else if(turnOffOnAudioDeactivate)
		{
			audio.Stop();
		}
	}

}
