/*
 * Once delayUntilEnabled seconds have passed, each click speeds up the ConstantRotation on the
 * same object and then slows it back down. Clicks can overlap, and every click runs its own ramp
 * that adds its share to magnitude. A click plays the crumb sound at the main camera only while
 * fewer than three earlier sound-playing clicks are still ramping. While magnitude is above
 * wheeThreshold, the object's own audio source is started if it is silent.
 */
using UnityEngine;
using System.Collections;

public class ConstantRotationIncreaseOnClick : MonoBehaviour {
	
	public float increaseAmount = 20;
	public float increaseLength = 2;
	public AudioCrumb sound;
	public float wheeThreshold = 200;
	public float delayUntilEnabled = 10;
	
	private bool canClick;
	private int soundsPlaying;
	
	IEnumerator Start() {
		
		yield return new WaitForSeconds(delayUntilEnabled);
		canClick = true;
		
	}
	
	IEnumerator OnMouseDown() {
		
		
		if(canClick) {
			
			//play sound
			var playedSound = false;
			if(soundsPlaying < 3) {
				AudioSourcex.PlayCrumbAtTransform(sound, Camera.main.transform);
				soundsPlaying++;
				playedSound = true;
			}
			
			
			//Fix Rod like a wheee!
			ConstantRotation cr = GetComponent(typeof(ConstantRotation)) as ConstantRotation;
			
			
			var timer = 0.0f;
			var totalAmountIncreased = 0.0f;
			
			
			while(timer < increaseLength) {
				
				// The rate is increaseAmount per increaseLength seconds: with 20 and 2, that is 10
				// per second, so about 20 is added in total.
				var magnitudeIncrease = Time.deltaTime * increaseAmount / increaseLength;
				
				totalAmountIncreased += magnitudeIncrease;
				
				cr.magnitude += magnitudeIncrease;
				timer+= Time.deltaTime;
				
				
				if(cr.magnitude > wheeThreshold && !audio.isPlaying) audio.Play();
				
				yield return 0;
			}
			
			
			while(totalAmountIncreased > 0.0f) {
				var magnitudeIncrease = Time.deltaTime * increaseAmount / increaseLength;
				
				
				totalAmountIncreased -= magnitudeIncrease;
				cr.magnitude -= magnitudeIncrease;
				
				// A negative total means the last step took off too much; adding it back makes
				// this click's net change to magnitude exactly zero. For example, with 0.3 left
				// and a step of 0.5, total becomes -0.2 and magnitude gets 0.2 back.
				if(totalAmountIncreased < 0) {
					cr.magnitude -= totalAmountIncreased;
				}
				
				timer+= Time.deltaTime;
				
				yield return 0;
			}
			
			if(playedSound) soundsPlaying--;
		}
		
		
	}
	
	
	
}
