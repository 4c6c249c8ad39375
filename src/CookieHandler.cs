/*
 * Moves the first object that enters the cookie's trigger to collidedGoalPosition and remembers
 * where it came from. On Restore it waits, carries the object back and then destroys the cookie.
 * The restoring flag, set by Restore, stops new grabs and also tells Cookie not to restore again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CookieHandler : MonoBehaviour {
	public float flightOutLength = 1 ;
	public float flightInLength = 6 ;
	public Vector3 collidedGoalPosition ;
	
	public AudioCrumb soundEffect ;
	
	public bool restoring ;
	
	private bool activated = true ;
	private GameObject collided ;
	private Vector3 savedPosition ;
	
	IEnumerator OnTriggerEnter( Collider other ) {
		
		// Only the first object the prop touches is grabbed, and only before it is turned off; later
		// triggers do nothing.
		if( activated && !restoring ) {
			activated = false ;
			
			collided = other.gameObject ;
			savedPosition = other.transform.position ;
			
			soundEffect.Play() ;
			
			float elapsed = 0 ;
			while( elapsed < flightOutLength ) {
				
				collided.transform.position = Vector3x.Sinerp( savedPosition, collidedGoalPosition, elapsed / flightOutLength ) ;
				elapsed += Time.deltaTime ;
				yield return 0 ;
			}
			
			// The loop stops just short of the full fraction, so the final position is set
			// exactly.
			collided.transform.position = collidedGoalPosition ;
		}
	}
	IEnumerator Restore() {
		
		
		restoring = true ;
		
		if( collided ) {
			
			// The grabbed object holds at the goal for four seconds before its return flight
			// starts.
			yield return new WaitForSeconds( 4 ) ;
			
			float elapsed = 0 ;
			while( elapsed < flightInLength ) {
			
				collided.transform.position = Vector3x.Sinerp( collidedGoalPosition, savedPosition, elapsed / flightInLength ) ;
				elapsed += Time.deltaTime ;
				yield return 0 ;
			}
			
			collided.transform.position = savedPosition ;
			
			
			collided = null ;
		}
		
		
		yield return new WaitForSeconds( 1 ) ;
		
		// Destroy runs one second later whether or not anything was grabbed.
		Destroy( gameObject ) ;
	}
}
