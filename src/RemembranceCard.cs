/*
 * Flips a card face up or down over a quarter second by slerping its local rotation 180 degrees
 * about the y axis; clicks flip it only when the card, the manager and the game state allow, and
 * only face-up flips are reported to RemembranceManager.
 */
using UnityEngine;
using System.Collections;

public class RemembranceCard : MonoBehaviour {
	public int cardNumber;
	float cardFlipLength = 0.25f;
	bool faceUp;
	Quaternion faceDownRotation = Quaternion.identity;
	Quaternion faceUpRotation = Quaternion.AngleAxis(180, Vector3.up);
	bool flipping = false;
	public bool locked = false;
	
	void OnMouseDown() {
		if (!flipping && !locked && !RemembranceManager.instance.allCardsLocked && StateManager.instance.State == States.Playing) {
			faceUp = !faceUp;
			StartCoroutine("Flip");
			if (faceUp) RemembranceManager.instance.StartCoroutine("FlippedCard", this);
		}
	}
	/// <summary>
	/// Flips without the click checks and without notifying the manager.
	/// </summary>
	void PseudoFlip() {
		faceUp = !faceUp;
		StartCoroutine("Flip");
	}
	IEnumerator Flip() {
		flipping = true;
		float elapsed = 0.0f;
		while(elapsed < cardFlipLength){
			elapsed += Time.deltaTime;
			if (faceUp) transform.localRotation = Quaternion.Slerp(faceDownRotation, faceUpRotation, elapsed/cardFlipLength);
			else transform.localRotation = Quaternion.Slerp(faceUpRotation, faceDownRotation, elapsed/cardFlipLength);
			yield return 0;
		}
		if (faceUp) transform.localRotation = faceUpRotation;
		else transform.localRotation = faceDownRotation;
		
		flipping = false;
	}

}
