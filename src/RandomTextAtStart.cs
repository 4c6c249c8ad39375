/*
 * Shows a random entry of texts on the GUIText; integer Random.Range excludes texts.Length, so
 * every index can come up.
 */
using UnityEngine;

public class RandomTextAtStart : MonoBehaviour {

	public string[] texts = {" "};
	
	void Start () {
	
		guiText.text = texts[Random.Range(0, texts.Length)];
		
	}
	
}
