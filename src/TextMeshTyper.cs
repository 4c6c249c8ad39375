/*
 * Reveals a TextMesh's string letter by letter. Awake caches the component, and setting Text
 * clears it and restarts Type, which adds speed × deltaTime to a fractional count each frame.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(TextMesh))]
public class TextMeshTyper : MonoBehaviour
{
	private string text = null;
	public string Text
	{
		get { return text;    }
		set {
				text = value;
				textMesh.text = "";
				letters = 0;
				StopCoroutine("Type");
				StartCoroutine("Type");
			}
	}
	
	private float letters = 0;
	
	public float lettersPerSecondToFillIn = 60;
	
	private TextMesh textMesh;
	
    void Awake()
    {
		textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
    }
    
	IEnumerator Type()
	{
		// A null Text skips the loop, so the coroutine only assigns null to the mesh and ends.
		while(text != null && (int) letters < text.Length)
		{
			letters += lettersPerSecondToFillIn * Time.deltaTime;
			int n = (int) letters;
			if(n > text.Length) n = text.Length;
			textMesh.text = text.Substring(0, n);
			yield return 0;
		}
		textMesh.text = text;
		yield break;
	}
}
