/*
 * Periodic event messages set visible, and an endless coroutine fades the GUI texture's alpha out
 * or back to its starting color to match, rotating the parent while it fades. Clicking while
 * visible spawns one donutSilly with a random sound.
 */
using UnityEngine;
using System.Collections;

public class PeriodicEventDonutResponder : MonoBehaviour
{
	public bool visible;
	public float speed = 1;
	public GameObject donutSilly; 
	public AudioClip[] donutSounds;
	GUITexture guiTexture;
	
	GameObject donutInstance;
	
	void PeriodicEventActivate()
	{
		visible = true;
	}
	
	void PeriodicEventDeactivate()
	{
		visible = false;
	}
	
	void Start()
	{
		guiTexture = GetComponent(typeof(GUITexture)) as GUITexture;
		StartCoroutine("Event");
	}
	
	void OnMouseDown()
	{
		// Unity's overloaded null check treats a destroyed donut as null, so a new one can be
		// spawned.
		if (visible && donutInstance == null)
		{
			donutInstance = Instantiate(donutSilly) as GameObject;
			AudioSource.PlayClipAtPoint(donutSounds[Random.Range(0, donutSounds.Length)], Camera.main.transform.position, 0.5F);
		}
	}
	
	IEnumerator Event()
	{
		Color startColor = guiTexture.color;
		Color endColor = guiTexture.color;
		endColor.a = 0;
		
		while (true)
		{
			while (!visible && guiTexture.color.a > 0)
			{
				guiTexture.color = Color.Lerp(guiTexture.color, endColor, speed * Time.deltaTime);
				transform.parent.Rotate(Vector3.back * Time.deltaTime * 10.0f);
				yield return 0;
			}
			
			while (visible && guiTexture.color.a < 1)
			{			
				guiTexture.color = Color.Lerp(guiTexture.color, startColor, speed * Time.deltaTime);
				transform.parent.Rotate(Vector3.back * Time.deltaTime * 10.0f);
				yield return 0;
			}
			
			// Yields each frame once neither fade is needed, so the loop keeps polling visible.
			yield return 0;
		}
	}
}
