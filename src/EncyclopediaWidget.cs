/*
 * While the game is playing, hovering shows an overlay with the title and description of the
 * fallacy at fallacyNumber, plays a random clip unless one is already playing, and highlights this
 * texture. Leaving hides all of these.
 */
using UnityEngine;

public class EncyclopediaWidget : MonoBehaviour {
	public GUITextureFader overlay;
	public GUITextTyper title;
	public GUITextTyper body;
	
	public AudioClip[] clips;
	
	public int fallacyNumber;
	
	void OnMouseEnter() {
		if (StateManager.instance.State != States.Playing) {
            return;
        }
		overlay.Visible = true;
		overlay.audio.clip = clips[Random.Range(0, clips.Length)];
		if (!overlay.audio.isPlaying) {
			overlay.audio.Play();
		}
		title.guiText.enabled = true;
		body.guiText.enabled = true;
		title.Text = FallacyData.instance.Fallacies[fallacyNumber].Name;
		body.Text = FallacyData.instance.Fallacies[fallacyNumber].Description;
		GUITextureHighlight.Highlight(GetComponent(typeof(GUITexture)) as GUITexture, 1.5f, -0.0001f);
		AudioManager.instance.PlayDialogActivateSound();
	}
	
	void OnMouseExit() {
		// The deactivate sound plays only if the overlay was shown, so leaving after an ignored
		// hover stays silent.
		if (overlay.Visible) {
         	AudioManager.instance.PlayDialogDeactivateSound();
        }
		overlay.Visible = false;
		title.guiText.enabled = false;
		body.guiText.enabled = false;
	}
}
