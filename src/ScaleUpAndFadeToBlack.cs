/*
 * Grows the object uniformly at scaleSpeed units per second, then keeps growing while fading its
 * material colour toward black over lengthOfFade, and optionally destroys it afterwards. With the
 * defaults it grows by about 2 in each axis over its two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScaleUpAndFadeToBlack : MonoBehaviour {

	public float scaleSpeed = 1;
	public float lengthUntilFadeStarts = 1;
	public float lengthOfFade = 1;
	public bool destroyAfterwards = true ;
	
	
	IEnumerator Start () {
	
		float elapsed = 0 ;
		while( elapsed < lengthUntilFadeStarts ) {
			transform.localScale += Vector3.one * scaleSpeed * Time.deltaTime  ;
			elapsed += Time.deltaTime ;
			yield return 0 ;
		}
	
		elapsed = 0 ;
		// The fade starts from whatever colour the material has once the growth phase ends.
		Color startColor = renderer.material.color ;
		while( elapsed < lengthOfFade ) {
			transform.localScale += Vector3.one * scaleSpeed * Time.deltaTime ;
			// elapsed stays below lengthOfFade here, so the colour never quite reaches full black
			// before the object is destroyed.
			renderer.material.color = Color.Lerp( startColor, Color.black, elapsed / lengthOfFade ) ;
			elapsed += Time.deltaTime ;
			yield return 0 ;
		}
		
		if( destroyAfterwards ) {
			Destroy( gameObject ) ;
		}
		
		
	}
}
