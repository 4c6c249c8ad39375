/*
 * Keeps the light off until Flash runs, which turns it on at onColor and fades it to black over
 * fadeOutSpeed seconds before switching it off.
 */
using UnityEngine;
using System.Collections;

public class FireworkLight : MonoBehaviour
{
	public Color onColor = Color.grey;
	public float fadeOutSpeed = 0.13F;
	
	void Start()
	{
		light.enabled = false;
	}
	
	public IEnumerator Flash()
	{
		light.enabled = true;
		light.color = onColor;
		
		float elapsedTime = 0;
		while (elapsedTime < fadeOutSpeed)
		{
			light.color = Color.Lerp(onColor, Color.black, elapsedTime / fadeOutSpeed);
			elapsedTime += Time.deltaTime;
			yield return 0;
		}
		
		light.color = Color.black;
		light.enabled = false;
	}
}
