using UnityEngine;
using System.Collections;

public class DialogBoxHandler : MonoBehaviour {
	private bool boxActive = false;
	private float activateEffectLength = 0.45f;
	private float deactivateEffectLength = 0.25f;
	private Vector3 fullScale;
	
	void Awake() {
		fullScale = transform.localScale;
	}
	
	public bool Active {
		get { return boxActive; }
	}
	
	/// <summary>
	/// Grows from near-zero to the box's full scale (as it was at Awake), then broadcasts OnActivateFinish, which
	/// must have a receiver.
	/// </summary>
	IEnumerator Activate() {
		AudioManager.instance.PlayDialogActivateSound();
		gameObject.SetActiveRecursively(true);
		
		Vector3 scale = fullScale;
		// Real time, so the effect still plays while Time.timeScale is 0.
		float baseTime = Time.realtimeSinceStartup;
		for (float endTime = baseTime + activateEffectLength; Time.realtimeSinceStartup < endTime; ) {
			// A tiny scale instead of zero avoids a zero scale.
			transform.localScale = Vector3x.Sinerp(new Vector3(0.001f, 0.001f, 1f), scale, (Time.realtimeSinceStartup-baseTime)/activateEffectLength);
			yield return 0;
		}
		
		transform.localScale = scale;
		
		gameObject.BroadcastMessage("OnActivateFinish");
	}
	
	IEnumerator Deactivate() {
		AudioManager.instance.PlayDialogDeactivateSound();
		
		Vector3 scale = transform.localScale;
		float baseTime = Time.realtimeSinceStartup;
		for (float endTime = baseTime + deactivateEffectLength; Time.realtimeSinceStartup < endTime; ) {
			transform.localScale = Vector3x.Sinerp(scale, new Vector3(0.001f, 0.001f, 1f), (Time.realtimeSinceStartup-baseTime)/deactivateEffectLength);
			yield return 0;
		}
		
		transform.localScale = new Vector3(0.001f, 0.001f, 1);
		yield return 0;
		
		// Hides all children, then turns only this object back on at its full scale, so the
		// handler stays active for the next SetActive call, which shows them again.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		transform.localScale = fullScale;
		yield return 0;
	}
	
	public void SetActive(bool isActive) {
		if (boxActive == isActive) {
			return;
		}
		if (!boxActive) {
			if (isActive) {
				// Stopping by name only affects coroutines started by name, which is why the
				// starts below use strings.
				StopCoroutine("Deactivate");
			}
		}
		if (boxActive && !isActive) {
			StopCoroutine("Activate");
		}
		boxActive = isActive;
		if (boxActive) {
			StartCoroutine("Activate");
		} else {
			StartCoroutine("Deactivate");
		}
		
		gameObject.BroadcastMessage("ResetButton", SendMessageOptions.DontRequireReceiver);
	}
}
