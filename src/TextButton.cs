/*
 * GUIText button that counts pointer state (0 normal, 1 hovering, 2 pressed) and swaps the text's
 * material to match. A release while pressed sends message to messagee if enabled. Enabled comes
 * from SetEnabled or from UpdatedGameState, which allows only the StateManager states listed in
 * statesActiveIn. Presses and releases also play AudioManager sounds.
 */
using UnityEngine;

[AddComponentMenu("GUI/Button")]
public class TextButton : MonoBehaviour {

	public Material normalMaterial;
	public Material hoverMaterial;
	public Material pressedMaterial;
	public Material disabledMaterial;
	
	public GameObject messagee;
	public string message = "ButtonPress";
	/// <summary>
	/// Integer values of StateManager.instance.State in which the button responds; by default only
	/// 3.
	/// </summary>
	public int[] statesActiveIn = {3};
	
	bool buttonEnabled = true;
	
	int state;
	
	
	void OnMouseEnter() {
	  	 	state++;
		 	UpdateAppearance();
    }
                 

    void OnMouseDown() {
	  	 	state++;
		 	UpdateAppearance();
		 	AudioManager.instance.PlayMouseDownSound();
    }


    void OnMouseUp() {
    		// State 2 means the press began while hovering, so this release counts as a click and
    		// drops back to hover.
    		if (state == 2) {
	  	 		state--;
		   		
		   		if ((buttonEnabled == true) && (messagee != null)) {
					// Passes this button's GameObject as the message argument.
					messagee.SendMessage(message, gameObject);
				}
		   		
				AudioManager.instance.PlayMouseUpSound();
	  		} else {
	  			state--;
 				// Clamped so a release without a matching press can't push the count below zero.
 				if (state < 0) {
	  	 			state = 0;
	  	 		}
  	 		}
 		
		   	UpdateAppearance();
    }


	void OnMouseExit () {
	  	 	if (state > 0) {
	  	 		state--;
  	 		}
	   		UpdateAppearance();
	}


	void SetEnabled (bool enable) {
		buttonEnabled = enable;
		UpdateAppearance();
	}	
	
    void UpdateAppearance() {
	   	if (buttonEnabled) {
			// A state above 2 matches no case and leaves the current material in place.
			switch (state) {
			  	case 0:
			  		guiText.material = normalMaterial;
			  		break;
			  	case 1:
			  		guiText.material = hoverMaterial;
			  		break;
			  	case 2:
			  		guiText.material = pressedMaterial;
			  		break;
			  	}
		} else {
			guiText.material = disabledMaterial;
		}
	}	
	
	public virtual void UpdatedGameState() {
	  	int gameState = (int)StateManager.instance.State;
  	  	
  	  	buttonEnabled = false;
  	  	foreach (int i in statesActiveIn) {
	  	  	if (i == gameState) {
	  	  		buttonEnabled = true;
	  	  	}
	  	 }
  	 	UpdateAppearance();
	}


	/// <summary>
	/// Clears hover and press, then re-applies the game-state rule and refreshes the material.
	/// </summary>
	void ResetButton() {
		state = 0;
		UpdatedGameState();	
	}

	void OnActivateFinish() { UpdateAppearance(); }

}
