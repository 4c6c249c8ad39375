/*
 * React spawns the prefab and plays any attached audio unless an earlier spawn still exists.
 */
using UnityEngine;

public class SoundAndInstantiateResponder : MonoBehaviour
{
	public GameObject prefab;
	GameObject instance;
	
	void React()
	{
		if (instance == null)
		{
			instance = Instantiate(prefab) as GameObject;
			
			if (audio)
				audio.Play();
		}
	}
}
