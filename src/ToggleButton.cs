/*
 * Button variant that flips selected on a release at state 2, before the base release handling,
 * and shows selectedTextures instead of textures while selected. Reset clears selected before the
 * base reset.
 */
using UnityEngine;

[AddComponentMenu("GUI/Toggle Button")]
public class ToggleButton : Button {

	public ButtonTextures selectedTextures;
	public bool selected;
	
	protected override void SetButtonTexture(ButtonState state) {
		// Looks up the GUITexture on every call, then picks the texture for the given state.
		myGUITexture = GetComponent(typeof(GUITexture)) as GUITexture;
		if (selected) {
			myGUITexture.texture = selectedTextures[state];
		} else {
			myGUITexture.texture = textures[state];
		}
	}
	
	public override void Reset() {
		selected = false;
		base.Reset();
	}
	
	public override void OnMouseUp() {
		if (state == 2) {
	   		selected = !selected;
  		} 
		base.OnMouseUp();
    }



}
