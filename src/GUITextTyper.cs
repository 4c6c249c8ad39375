/*
 * Reveals a GUIText's string letter by letter. Setting Text clears the display, resets the counter
 * and restarts Type, which grows a fractional letter count each frame and shows that many leading
 * characters.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(GUIText))]
public class GUITextTyper : MonoBehaviour
{
	private string text;
	public string Text
	{
		get { return text;    }
		set {
				text = value;
				guiText.text = "";
				letters = 0;
				StopCoroutine("Type");
				StartCoroutine("Type");
			}
	}
	
	private float letters = 0;
	
	public float lettersPerSecondToFillIn = 60;
	
	IEnumerator Type()
	{
		while((int) letters < text.Length)
		{
			// The fraction carries between frames: at 60 letters per second and 0.02 s frames,
			// each frame adds 1.2 letters.
			letters += lettersPerSecondToFillIn * Time.deltaTime;
			int letterCount = (int) letters;
			if(letterCount > text.Length) letterCount = text.Length;
			guiText.text = text.Substring(0, letterCount);
			yield return 0;
		}
		guiText.text = text;
		yield break;
	}
}
