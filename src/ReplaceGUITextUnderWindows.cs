/*
 * At start, replaces the GUIText's text with newText only in the Windows player.
 */
using UnityEngine;

public class ReplaceGUITextUnderWindows : MonoBehaviour {
	
	public string newText="";
	
	void Start() {
		
		if(Application.platform == RuntimePlatform.WindowsPlayer) {
			guiText.text = newText;
		}
		
	}
}
