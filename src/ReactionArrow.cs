/*
 * Redirects drops that enter its trigger along the arrow's own direction at their previous speed
 * and moves them onto its centre, ignoring each drop while it stays inside so it is turned only
 * once per pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReactionArrow : MonoBehaviour {

	public AudioClip soundEffect;
	
	public Vector3 arrowDirection = Vector3.left;

	/// <summary>
	/// Holds colliders already redirected; OnTriggerExit removes them so the same drop can be
	/// turned again on a later entry.
	/// </summary>
	public ArrayList ignoreList = new ArrayList();
	
	public float growSpeed = 5;	
	
	public float loudness = 0.5f;

	IEnumerator Start () {
		while(transform.localScale.x < 0.99){
			transform.localScale = Vector3.Lerp(transform.localScale,Vector3.one,Time.deltaTime * growSpeed);
			yield return 0;
		}
		transform.localScale = Vector3.one;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if( other.CompareTag("Drop") && !ignoreList.Contains(other))
		{
			Rigidbody dropBody = other.rigidbody;
			
			float oldSpeed = dropBody.velocity.magnitude;
			
			// Only the direction changes: a drop moving at 3 units per second in any direction
			// leaves at 3 along the arrow's local arrowDirection.
			dropBody.velocity = transform.TransformDirection(arrowDirection * oldSpeed);	
						
			// Snapping to the centre makes the drop leave on the arrow's line whatever point it
			// entered at.
			other.transform.position = transform.position;
			
			ignoreList.Add(other);
			other.gameObject.SendMessage("DidBounce");
						
			AudioSource.PlayClipAtPoint(soundEffect,transform.position, loudness);	
		}
	}
	void OnTriggerExit(Collider other){
		if(other.CompareTag("Drop")){
			int index = ignoreList.IndexOf(other);
			
			if (index != -1){
				ignoreList.RemoveAt(index);
			}
		}
		
	}
}
