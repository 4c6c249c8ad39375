/*
 * Plays this object's audio when a periodic event begins, and ending does nothing.
 */
using UnityEngine;

public class PeriodicEventSound : MonoBehaviour
{
	void PeriodicEventActivate()
	{
		audio.Play();
	}
	
	void PeriodicEventDeactivate()
	{
	}
}
