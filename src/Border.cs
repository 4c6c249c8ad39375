/*
 * Sends Destroy to each Drop-tagged collider entering this trigger.
 */
using UnityEngine;

public class Border : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Drop")) {
			other.gameObject.SendMessage("Destroy");
		}
	}
}
