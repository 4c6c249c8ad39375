/*
 * Loops forever, broadcasting onMessage to messagee after a random wait between minPeriod and
 * maxPeriod, then offMessage after a random event duration.
 */
using UnityEngine;
using System.Collections;

public class PeriodicEvent : MonoBehaviour
{
	public GameObject messagee;
	
	public float minPeriod = 1;
	public float maxPeriod = 10;
	
	public float minEventDuration = 1;
	public float maxEventDuration = 2;

	public string onMessage = "PeriodicEventActivate";
	public string offMessage = "PeriodicEventDeactivate";
	
	IEnumerator Start()
	{
		if (!messagee)
			messagee = gameObject;
		
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(minPeriod, maxPeriod));

			// When messagee is gone the component destroys itself, and the yield lets that take
			// effect, ending this coroutine before the broadcast.
			if (!messagee) { Destroy(this); yield return 0; }
			
			messagee.BroadcastMessage(onMessage);
			
			yield return new WaitForSeconds(Random.Range(minEventDuration, maxEventDuration));
			
			if (!messagee) { Destroy(this); yield return 0; }
			
			messagee.BroadcastMessage(offMessage);
		}
	}
	
	void Reset()
	{
		messagee = gameObject;
	}
}
