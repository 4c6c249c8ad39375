using UnityEngine;
using System.Collections;

public class InstantiateSetOfRandomAfterDelay : MonoBehaviour {
	
	public Range delay;
	public Range amount;
	public GameObject[] prefabs;
	public bool broadcastToggleOffEffect;
	
	public bool allAtOnce;
	public bool triggerLight;
	
	private GameObject prefabPicked;
	private GameObject theLight;
	
	// Use this for initialization
	IEnumerator Start () {
		
		
		//get amount of objects
		var howMany = (int)amount.random;
		
		//pick the prefab we're going to use
		prefabPicked = prefabs[Random.Range(0,prefabs.Length)];
		
		// This one delay is picked once, so with allAtOnce every queued copy shares it.
		var delayPicked = delay.random;
		
		//find the light if we're triggering it
		theLight = GameObject.FindWithTag("FireworkLight");
		
		
		//queue instantiation
		for(var i =0; i < howMany; i++) {
			if(allAtOnce) {
				Invoke("MakeInstantiation",delayPicked);
			} else {
				// Each copy draws its own delay here, so copies land at scattered times.
				Invoke("MakeInstantiation",delay.random);
			}
		}
	
	
		//wait until delay is over
		yield return new WaitForSeconds(delay.random);
		
		// Toggle is broadcast after a fresh random delay that is not tied to when the copies
		// appear.
		if(broadcastToggleOffEffect) gameObject.BroadcastMessage("Toggle",false);
		
	}
	
	
	/// <summary>
	/// All copies use the single prefab picked in Start and the spawner's pose at the moment each
	/// call fires.
	/// </summary>
	void MakeInstantiation() {
		Instantiate(prefabPicked, transform.position, transform.rotation);
		//flash light
		if(triggerLight && theLight != null) theLight.SendMessage("Flash");
	}
}
