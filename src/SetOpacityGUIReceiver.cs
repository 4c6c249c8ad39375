/*
 * Message receiver that sets the alpha of the attached GUITexture's colour and of the GUIText's
 * material colour, each only if present, keeping the other channels.
 */
using UnityEngine;

public class SetOpacityGUIReceiver : MonoBehaviour {
	
	private GUITexture guiTexture;
	void Start () {
		guiTexture = GetComponent(typeof(GUITexture)) as GUITexture;
	}
	
	void SetOpacity (float opacity) {
		if (guiTexture) {
			Color col = guiTexture.color;
			col.a = opacity;
			guiTexture.color = col;
		}
		if (guiText) {
			Color col = guiText.material.color;
			col.a = opacity;
			guiText.material.color = col;
		}
	}
}
