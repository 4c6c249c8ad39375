/*
 * Calls the legacy particleEmitter's Emit once per iteration at start.
 */
using UnityEngine;

public class EmitWaveOfParticlesOnStart : MonoBehaviour {

	public int iterations = 1;
	
	void Start () {
		for (int i = 0; i < iterations; i++) {
		 	particleEmitter.Emit();
		}
	}
}
