/*
 * Waver briefly wobbles the camera image by adding decaying sine terms to two projection matrix
 * entries, then returns the camera to its automatic projection. Frequencies and strengths are
 * redrawn until their magnitudes reach the minimums. The ranges must allow such values, or those
 * loops never finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaverCamera : MonoBehaviour {
	
	public float length = 1 ;
	public Range distortion = new Range( -20, 20 ) ;
	public float distortionMin = 10f ;
	public Range distortionStrength = new Range( -.2f, .2f ) ;
	public float distortionStrengthMin = 0.08f ;
	
	IEnumerator Waver () {
		Matrix4x4 projection = camera.projectionMatrix ;
		float elapsed = 0 ;
		float xFreq = distortion.random ;
		float yFreq = distortion.random ;
		float xStrength = distortionStrength.random ;
		float yStrength = distortionStrength.random ;
		
		while( Mathf.Abs( xStrength ) < distortionStrengthMin ) {
			xStrength = distortionStrength.random ;
		}
		
		while( Mathf.Abs( yStrength ) < distortionStrengthMin ) {
			yStrength = distortionStrength.random ;
		}
		
		while( Mathf.Abs( xFreq ) < distortionMin ) {
			xFreq = distortion.random ;
		}
		
		while( Mathf.Abs( yFreq ) < distortionMin ) {
			yFreq = distortion.random ;
		}
		
		while( elapsed < length ) {
			Matrix4x4 distorted = projection ;
			// The factor falls linearly from 1 to 0, so at half of length the wobble is half as
			// strong.
			distorted.m01 += Mathf.Sin( elapsed * xFreq ) * xStrength * ( ( length - elapsed ) / length ) ;
			distorted.m11 += Mathf.Sin( elapsed * yFreq ) * yStrength * ( ( length - elapsed ) / length ) ;
			camera.projectionMatrix = distorted ;
			elapsed += Time.deltaTime ;
			yield return 0 ;
		}
		
		// Resetting, rather than writing back the saved copy, ends the custom projection.
		camera.ResetProjectionMatrix() ;
		
	}
}
