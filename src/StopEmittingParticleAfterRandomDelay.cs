/*
 * Turns off this object's particle emitter after a delay drawn from the delay range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StopEmittingParticleAfterRandomDelay : MonoBehaviour {

	public Range delay ;
	
	IEnumerator Start () {
		yield return new WaitForSeconds( delay.random ) ;
		particleEmitter.emit = false ;
	}
}
