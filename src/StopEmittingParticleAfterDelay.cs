/*
 * Turns off this object's particle emitter once delay seconds have passed after start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StopEmittingParticleAfterDelay : MonoBehaviour {

	public float delay = 1 ;
	
	IEnumerator Start () {
		yield return new WaitForSeconds( delay ) ;
		particleEmitter.emit = false ;
	}
}
