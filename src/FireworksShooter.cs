/*
 * Fires random firework prefabs from random child transforms in bursts while Shoot runs, and
 * Toggle starts and stops it by name. Awake gathers the direct children as guns, and each shot has
 * a one-in-four chance of a whistle.
 */
using UnityEngine;
using System.Collections;

public class FireworksShooter : MonoBehaviour
{
	Transform[] guns;
	public GameObject[] prefabs;
	public Range delayBetweenBurst;
	public Range amountPerBurst;
	public Range delayBetweenFire = new Range(0.01F, 0.1F);
	
	public AudioClip whistleSound;
	public float whistleVolume = 0.33F;
	
	void Awake()
	{
		ArrayList children = new ArrayList();
		
		// Iterating a Transform visits only its direct children.
		foreach (Transform child in transform)
		{
			children.Add(child);
		}
		
		guns = new Transform[children.Count];
		
		for (int i = 0; i < children.Count; i++)
		{
			guns[i] = children[i] as Transform;
		}
	}
	
	void Toggle(bool on)
	{
		// Starting by name lets StopCoroutine with the same name end it.
		if (on)
			StartCoroutine("Shoot");
		else
			StopCoroutine("Shoot");
	}
	
	IEnumerator Shoot()
	{
		while (true)
		{
			int amount = (int)amountPerBurst.random;
			for (int i = 0; i < amount; i++)
			{
				GameObject firework = prefabs[Random.Range(0, prefabs.Length)];
				Transform gun = guns[Random.Range(0, guns.Length)];
				
				Instantiate(firework, gun.position, gun.rotation);
				
				if (Random.value < 0.25F)
					AudioSource.PlayClipAtPoint(whistleSound, gun.position, whistleVolume);
				
				yield return new WaitForSeconds(delayBetweenFire.random);
			}
			
			yield return new WaitForSeconds(delayBetweenBurst.random);
		}
	}
}
