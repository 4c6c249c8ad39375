/*
 * Spawns a cookie prop that flies from a spawn point to a goal, plays a random character animation
 * and a sound, and on the next toggle drops it under boosted gravity and broadcasts Restore to it.
 * React flips the on state. It is ignored until effectOn is set, which happens first after
 * delayUntilEffectWorks and again after each cooldown run by TurnOffForABit. The spawned cookie's
 * CookieHandler receives the collided-goal settings here and handles the grabbed object's round
 * trip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cookie : MonoBehaviour {
	public Transform cookiePrefab ;
	public Transform cookieSpawn ;
	public Transform cookieGoal ;
	public Transform collidedGoal;
	public float flyTime = 3 ;
	public float collidedFlightOutLength = 1 ;
	public float collidedFlightInLength = 6 ;
	public float gravityBoost = 10;
	public string[] characterActions ;
	
	public AudioCrumb activateCrumb ;
	public AudioCrumb deactivateCrumb ;
	
	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds( delayUntilEffectWorks ) ;
		effectOn = true ;
	}
	
	
	 
	/// <summary>
	/// on flips on every accepted React, so calls alternate between spawning and dropping.
	/// </summary>
	bool on ;
	Transform cookieInstantiation ;
	void React() {
		
		if( !effectOn ) return ;
		
		on = !on ;
		
		if( on ) {
			
			// A second cookie is never spawned while one still exists. on is reset so the next
			// call tries to spawn again rather than drop.
			if( cookieInstantiation ) {
				on = false ;
				return ;
			}
			
			cookieInstantiation = Instantiate( cookiePrefab, cookieSpawn.position, cookieSpawn.rotation ) as Transform ;
			// Parenting to the spawn point, setting unit local scale and then unparenting leaves
			// the cookie at the spawn point's world scale.
			cookieInstantiation.parent = cookieSpawn ;
			cookieInstantiation.localScale = Vector3.one ;
			cookieInstantiation.parent = null ;
			
			FlyInAndOut flyInAndOut = cookieInstantiation.GetComponent( typeof( FlyInAndOut ) ) as FlyInAndOut ;
			
			flyInAndOut.m_InPosition = cookieGoal.position ;
			flyInAndOut.m_InRotation = cookieGoal.rotation ;
			
			flyInAndOut.m_OutPosition = cookieSpawn.position ;
			flyInAndOut.m_OutRotation = cookieSpawn.rotation ;
			
			flyInAndOut.m_TravelTime = flyTime ;
			
			cookieInstantiation.BroadcastMessage( "Fly", true ) ;
			
			CookieHandler cookieHandler = cookieInstantiation.GetComponent( typeof( CookieHandler ) ) as CookieHandler ;
			
			cookieHandler.collidedGoalPosition = collidedGoal.position ;
			cookieHandler.flightOutLength = collidedFlightOutLength ;
			cookieHandler.flightInLength = collidedFlightInLength ;
			
			
			// Random.Range with ints excludes the upper bound, so every entry of characterActions
			// can be picked.
			CharacterManager.instance.PlayNamedAnimationOfNamedType( "Custom", characterActions[Random.Range(0,characterActions.Length)]) ;
			
			activateCrumb.Play() ;
			
			
			// Blocks React for delayUntilTurnOffWorks seconds, so the drop cannot follow the spawn
			// too quickly.
			StartCoroutine( "TurnOffForABit", delayUntilTurnOffWorks ) ;
		}
		else {
			
			// Skipping a cookie that is already restoring keeps Restore from being broadcast to it
			// twice.
			if( cookieInstantiation != null && !( cookieInstantiation.GetComponent( typeof( CookieHandler ) ) as CookieHandler ).restoring ) {
				cookieInstantiation.rigidbody.useGravity = true ;
				cookieInstantiation.rigidbody.isKinematic = false ;
				AddConstantForce constantForce = cookieInstantiation.gameObject.AddComponent( typeof(AddConstantForce) ) as AddConstantForce ;
				constantForce.force = Vector3.down * gravityBoost ;
				constantForce.mode = ForceMode.VelocityChange ;
				cookieInstantiation.BroadcastMessage( "Restore" ) ;
				deactivateCrumb.Play() ;
			}
		}
		
	}
	
	public float delayUntilEffectWorks = 10f ;
	bool effectOn = false ;
		
	public float delayUntilTurnOffWorks = 3f ;
	IEnumerator TurnOffForABit( float length ) {
		effectOn = false ;
		yield return new WaitForSeconds( length ) ;
		effectOn = true ;
	}
}
