/*
 * React toggles a flower. Turning it on spawns it at flowerSpawn and plays a random custom
 * character animation and the grow crumb, while turning it off zooms it out and destroys it one
 * second later.
 */
using UnityEngine;

public class Flower : MonoBehaviour
{
	public Transform flowerPrefab;
	public Transform flowerSpawn;
	public Transform parentToBe;
	
	public string[] characterActions;
	
	public AudioCrumb growCrumb;
	public AudioCrumb shrinkCrumb;
	
	bool on = false;
	Transform flowerInstantiation;
	
	void React()
	{
		on = !on;
		if (on)
		{
			flowerInstantiation = Instantiate(flowerPrefab, flowerSpawn.position, flowerSpawn.rotation) as Transform;
			// Parenting to flowerSpawn and setting local scale to one gives the flower the spawn's
			// world scale, which it keeps after moving under parentToBe.
			flowerInstantiation.parent = flowerSpawn;
			flowerInstantiation.localScale = Vector3.one;
			flowerInstantiation.parent = parentToBe;
			flowerInstantiation.BroadcastMessage("Zoom", true);
			
			CharacterManager.instance.PlayNamedAnimationOfNamedType("Custom", characterActions[Random.Range(0, characterActions.Length)]);
			
			growCrumb.Play();
		}
		else if (flowerInstantiation)
		{
			flowerInstantiation.BroadcastMessage("Zoom", false);
			Destroy(flowerInstantiation.gameObject, 1);
			flowerInstantiation = null;
			
			shrinkCrumb.Play();
		}
	}
}
