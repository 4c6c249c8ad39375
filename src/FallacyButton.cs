/*
 * Sends answerNumber to FallacyManager on mouse release, but only if the press stayed over the
 * button and the manager is awaiting input during play. It then bursts particles briefly. The
 * inside flag clears on exit and whenever the state is not Playing.
 */
using UnityEngine;
using System.Collections;

public class FallacyButton : MonoBehaviour {
	private bool inside = true;
	
	public int answerNumber;
	public ParticleEmitter emitter;
	
	void OnMouseUp() {
		if (inside) {
			PlayerPressed();
		}
		AudioManager.instance.PlayMouseUpSound();
	}
	
	void OnMouseDown() {
        AudioManager.instance.PlayMouseDownSound();
        inside = true;
    }
	
	void OnMouseExit() {
		inside = false;
	}
	
	void PlayerPressed() {
		
		if (FallacyManager.instance.AwaitingInput && StateManager.instance.State == States.Playing) {
			FallacyManager.instance.ChoseAnswer(answerNumber);
			StartCoroutine("Emit");
		}
	}
	
	IEnumerator Emit() {
		emitter.emit = true;
		// The emitter runs for 0.05 s, then stops.
		yield return new WaitForSeconds(0.05f);
		emitter.emit = false;
	}
	
	void Update() {
		if (StateManager.instance.State != States.Playing) {
			inside = false;
		}
	}
}
