using UnityEngine;

/// <summary>
/// Keeps the emitter, and with it the particle children that the Toggle broadcast turns on and
/// off, aimed at the target given by SetTarget.
/// </summary>
public class LightningEmitter : MonoBehaviour {

	Transform target;
	
	void SetTarget(Transform newTarget) {
		target = newTarget;
		LateUpdate();
	}
	
	void LateUpdate() {
		if (target) {
			transform.LookAt(target.position);
		}
	}
}
