using UnityEngine;

/// <summary>
/// Toggles a particle system on the same game object when the parent itself is toggled.
/// </summary>
public class EffectToggleActiveParticleReceiver : MonoBehaviour {

	private void Toggle(bool active)
	{
		// This only stops new emission, so particles already alive play out.
		particleEmitter.emit = active;
	}

}
