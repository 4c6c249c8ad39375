/*
 * Gives the ParticleAnimator a random rotation axis once at start: a unit-sphere direction scaled
 * per axis and by magnitude. For example, perAxisAmount (0,1,0) keeps only the y part.
 */
using UnityEngine;

public class RandomParticleRotationAxis : MonoBehaviour {

	public bool worldSpace;
	public Vector3 perAxisAmount = Vector3.one;
	public float magnitude = 1;
	
	// Use this for initialization
	void Start () {
		ParticleAnimator particleAnimator = GetComponent( typeof( ParticleAnimator ) ) as ParticleAnimator ;
		
		if( worldSpace ) {
			particleAnimator.worldRotationAxis = Vector3.Scale( Random.onUnitSphere, perAxisAmount ) * magnitude;
		}
		else {
			particleAnimator.localRotationAxis = Vector3.Scale( Random.onUnitSphere, perAxisAmount ) * magnitude;
		}
	}
}
