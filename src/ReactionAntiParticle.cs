/*
 * Grows from its spawn scale to unit size, sends Toggle true to itself and its children, and
 * destroys any drop it touches with an explosion and sound.
 */
using UnityEngine;
using System.Collections;

public class ReactionAntiParticle : MonoBehaviour {

	public Transform explosionEffect;
	
	public AudioClip soundEffect;
	
	public float growSpeed = 5;	
	
	public float loudness = 0.5f;

	// Use this for initialization
	IEnumerator Start () {
		gameObject.BroadcastMessage("Toggle",true);
		// Each frame closes a fraction deltaTime × growSpeed of the gap, about 8% at 60 fps with
		// speed 5; it snaps to exact unit scale once x reaches 0.99.
		while(transform.localScale.x < 0.99){
			transform.localScale = Vector3.Lerp(transform.localScale,Vector3.one,Time.deltaTime * growSpeed);
			yield return 0;
		}
		transform.localScale = Vector3.one;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if( other.CompareTag("Drop"))
		{
			other.gameObject.SendMessage("Destroy");
			Instantiate(explosionEffect, transform.position, transform.rotation);							
			
			AudioSource.PlayClipAtPoint(soundEffect,transform.position, loudness);
		}
	}
}
