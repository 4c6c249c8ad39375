using UnityEngine;
using System.Collections;

//based on PeriodicEventRotation.
//acts as "sonar" detector for "Missle Defense Alarm".
public class PeriodicEventPulsate : MonoBehaviour {
	//# of seconds before object rotates.  This number is randomly selected from [MIN,MAX] everytime the rotations finishes.
	public float minPeriod =1;
	public float maxPeriod =10;
	//# of seconds to rotate Object from point A to point B.
	public float minEventDuration = 1;
	public float maxEventDuration = 2;
	public float rotationSpeed=1;
	public Vector3 rotationAxis = Vector3.up;
    public float scaleAmount  = 2;

	IEnumerator Start () {

		while(true){
			
			// Idle for a random time in [minPeriod, maxPeriod] between pulses.
			yield return new WaitForSeconds(Random.Range(minPeriod,maxPeriod));
			
			//store state for lerping
			float elapsedTime=0;
			float eventDuration = Random.Range(minEventDuration,maxEventDuration);
			var originalScale = transform.localScale;
			
			while(elapsedTime < eventDuration){
				//rotate

				//turn without movement so the object pulses in place
				transform.Rotate(rotationAxis * rotationSpeed * Time.deltaTime);

                //pulsate the object 
                transform.localScale = Vector3.Lerp(originalScale,originalScale*scaleAmount,Mathf.PingPong(elapsedTime*2,eventDuration));

				//update our lerping
				elapsedTime += Time.deltaTime;
				yield return 0;//wait a frame
			}

            // Snap back, since the last frame can leave the object enlarged.
            transform.localScale = originalScale;
		}
		
	}
}
