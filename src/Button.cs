using UnityEngine;

[AddComponentMenu("GUI/Texture Button")]
public class Button : MonoBehaviour {

	public ButtonTextures textures;
	
	public GameObject messagee;
	public string message = "ButtonPress";
	public int[] statesActiveIn = {3};
	
	bool buttonEnabled = true;
	
	/// <summary>
	/// 0 is normal, 1 hover and 2 pressed. Enter and down each add one; up and exit each take one
	/// away.
	/// </summary>
	protected int state;
	protected GUITexture myGUITexture;
	
	
	void OnMouseEnter() {
		state++;
		UpdateAppearance();
	}

	void OnMouseDown() {
		state++;
		UpdateAppearance();
		AudioManager.instance.PlayMouseDownSound();
	}

	public virtual void OnMouseUp() {
		// The message fires only when the release ends a press, and only while enabled.
		if (state == 2) {
			state--;
			if (buttonEnabled && (messagee != null)) {
				messagee.SendMessage(message, gameObject);
			}
			AudioManager.instance.PlayMouseUpSound();
		} else if (state > 0) {
			state--;
		}
		UpdateAppearance();
	}

	void OnMouseExit() {
		if (state > 0) {
			state--;
		}
		UpdateAppearance();
	}

	protected virtual void SetButtonTexture(ButtonState state) {
		myGUITexture = GetComponent(typeof(GUITexture)) as GUITexture;
		myGUITexture.texture = textures[state];
	}

	public virtual void Reset() {
		state = 0;
	}

	/// <summary>
	/// Enables or disables the button until the next game state change.
	/// </summary>
	public void SetEnabledOverride(bool enable) {
		buttonEnabled = enable;
		UpdateAppearance();
	}

	public void UpdateAppearance() {
		if (!buttonEnabled) {
			SetButtonTexture(ButtonState.inactive);
		} else if (state == 0) {
			SetButtonTexture(ButtonState.normal);
		} else if (state == 1) {
			SetButtonTexture(ButtonState.hover);
		} else {
			SetButtonTexture(ButtonState.armed);
		}
	}

	/// <summary>
	/// Enabled only if the current game state's integer value appears in statesActiveIn.
	/// </summary>
	public void UpdatedGameState() {
		int gameState = (int)StateManager.instance.State;
		buttonEnabled = false;
		foreach (int i in statesActiveIn) {
			if (i == gameState) {
				buttonEnabled = true;
			}
		}
		UpdateAppearance();
	}

	void ResetButton() {
		state = 0;
		UpdatedGameState();
	}

	// Sent by DialogBoxHandler once a dialog has grown in.
	void OnActivateFinish() {
		UpdateAppearance();
	}
}
