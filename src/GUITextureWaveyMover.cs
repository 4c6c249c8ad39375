/*
 * Moves a GUITexture object each frame by a constant velocity plus a sine bob, run by two
 * coroutines started and stopped by name. Changing Visible swaps them: Activate places the object
 * near initialPosition and moves it until stopped, jumping back past loop thresholds; Deactivate
 * keeps moving for fadeOutLength seconds, then ends. Frame time is Time.deltaTime or, with
 * useAbsoluteTime, the change between Timer readings.
 */
using UnityEngine;
using System;
using System.Collections;

public class GUITextureWaveyMover : MonoBehaviour {

	public Vector3 speed;
	
	public Vector3 bobIntensity; 
	public Vector3 bobSpeed;

	public Loop loop;
	
	public float fadeOutLength = 1f;
	
	public Vector3 initialPosition;
	public Vector3 initialPositionRandom;
	public bool startVisible;
	
	public bool useAbsoluteTime;
	
	private bool visible;
	/// <summary>
	/// Assigning the current value does nothing, so repeated calls never restart the motion or its
	/// random starting point.
	/// </summary>
	public bool Visible { 
        get {
        	return visible;
        }
        set {
            if (value != visible)
            {
            	visible = value;
            	if (value) {
            		// Stopping by string only affects coroutines started by string, which is why
            		// every start here passes a name.
            		StopCoroutine("Deactivate");
					StartCoroutine("Activate");
				} else {
					StopCoroutine("Activate");
					StartCoroutine("Deactivate");
				}
            }
        }
    }
	
	private GUITexture guiTexture;
	void Start () {	
		guiTexture = GetComponent(typeof(GUITexture)) as GUITexture;
		// Set directly rather than through Visible, so a false startVisible starts nothing and a
		// true one launches Activate below.
		visible = startVisible;
		if (visible) {
			StopCoroutine("Deactivate");
			StartCoroutine("Activate");
		}
	}	
	
	public void SetVisible(bool isVisible) {
		Visible = isVisible;
	}
										
	[ContextMenu("Set Initial Position to Current Position")]
	void SetInitialPosition() {
		initialPosition = transform.position;
	}

	IEnumerator Activate() {

		// Both coroutines add to transform.position every frame, so the other is stopped first to
		// keep them from stacking.
		StopCoroutine("Deactivate");
		visible = true;
		
		float elapsedSeconds = 0f;
		float deltaTime = 0f;
		
		// Read only with useAbsoluteTime; e.g. readings 0.50 then 0.53 give a deltaTime of 0.03.
		Timer absoluteTimer = new Timer();
		float elapsedAbsoluteTime = 0.0f;
		
		//reposition
		transform.position = initialPosition + RandomInitialPositionModifier();
		//continually move in the specified direction
		while (true) {
			
	  	 	if (useAbsoluteTime) {
		  	  	deltaTime = absoluteTimer.ElapsedSeconds() - elapsedSeconds;
		  	  	elapsedSeconds = absoluteTimer.ElapsedSeconds();
		  	  	elapsedAbsoluteTime = elapsedSeconds;
  	  		} else {
	  	  		deltaTime = Time.deltaTime;
	  	  		elapsedAbsoluteTime += Time.deltaTime; 
	  	  	}
  	  		transform.position += speed * deltaTime;
  	  		// The bob is added per frame rather than set, so each frame shifts by
  	  		// bobIntensity·sin(bobSpeed·t); e.g. bobIntensity.y 0.01, bobSpeed.y 2 at t = π/4 adds
  	  		// 0.01 on y.
  	  		transform.position += new Vector3(bobIntensity.x * Mathf.Sin(bobSpeed.x * elapsedAbsoluteTime), bobIntensity.y * Mathf.Sin(bobSpeed.y * elapsedAbsoluteTime), bobIntensity.z * Mathf.Sin(bobSpeed.z * elapsedAbsoluteTime));
			

			// Passing the x threshold with XYZ reset restarts the clock and bob phase and jumps to
			// a freshly randomized initialPosition.
			if ((loop.xLoopType == Loop.LoopType.GreaterThan) && (transform.position.x > loop.loopCoordinates.x)) {
				switch (loop.xLoopResetsAxis) {
		  	  	case Axis.X:
		  	  		break;
		  	  	case Axis.Y:
		  	  		break;
		  	  	case Axis.Z:
		  	  		break;
		  	  	case Axis.XY:
		  	  		break;
		  	  	case Axis.XZ:
		  	  		break;
		  	  	case Axis.XYZ:
		  	  		elapsedSeconds = 0;
		  	  		deltaTime = 0;
		  	  		absoluteTimer = new Timer();
		  	  		elapsedAbsoluteTime = 0;
	  	  			transform.position = initialPosition + RandomInitialPositionModifier();
		  	  		break;
	  	  		}
			} 
			if ((loop.yLoopType == Loop.LoopType.GreaterThan) && (transform.position.y > loop.loopCoordinates.y)) {
				switch (loop.yLoopResetsAxis) {
		  	  	case Axis.X:
		  	  		break;
		  	  	case Axis.Y:
		  	  		// Y reset returns y to initialPosition.y and re-randomizes x around
		  	  		// initialPosition.x; z and the bob phase carry on.
		  	  		Vector3 pos = transform.position;
		  	  		pos.y = initialPosition.y;
		  	  		pos.x = initialPosition.x + RandomInitialPositionModifier().x;
			  		transform.position = pos;
		  	  		break;
		  	  	case Axis.Z:
		  	  		break;
		  	  	case Axis.XY:
		  	  		break;
		  	  	case Axis.XZ:
		  	  		break;
		  	  	case Axis.XYZ:
		  	  		break;
		  	  	}
			} 
				
			yield return null;
			
		}
				
	}
	
	/// <summary>
	/// Each axis is uniform between minus and plus that component of initialPositionRandom; a zero
	/// component adds nothing.
	/// </summary>
	Vector3 RandomInitialPositionModifier() {		
		return new Vector3(UnityEngine.Random.Range(-initialPositionRandom.x, initialPositionRandom.x), UnityEngine.Random.Range(-initialPositionRandom.y, initialPositionRandom.y), UnityEngine.Random.Range(-initialPositionRandom.z, initialPositionRandom.z));
	}

	IEnumerator Deactivate() {
		StopCoroutine("Activate");
	   	visible = false;
		
		float elapsedSeconds = 0f;
		float deltaTime = 0f;
		
		Timer absoluteTimer = new Timer();
		float elapsedAbsoluteTime = 0.0f;
		
		// A fadeOutLength of zero or less skips the loop, so the object stops moving at once.
		while (elapsedSeconds < fadeOutLength) {
			
	  	  	if (useAbsoluteTime) {
		  	  	deltaTime = absoluteTimer.ElapsedSeconds() - elapsedSeconds;
		  	  	elapsedSeconds = absoluteTimer.ElapsedSeconds();
		  	  	elapsedAbsoluteTime = elapsedSeconds;
  	  		} else {
  	  			deltaTime = Time.deltaTime;
  	  			elapsedAbsoluteTime += Time.deltaTime; 
  	  			elapsedSeconds += Time.deltaTime;
  	  		}
  	  		transform.position += speed * deltaTime;
			transform.position += new Vector3(bobIntensity.x * Mathf.Sin(bobSpeed.x * elapsedAbsoluteTime), bobIntensity.y * Mathf.Sin(bobSpeed.y * elapsedAbsoluteTime), bobIntensity.z * Mathf.Sin(bobSpeed.z * elapsedAbsoluteTime));
		  	
  	  		yield return null;
  	  		
		}
		
	}	
	
	[Serializable]
	public enum Axis {
	  	X,
	  	Y,
	  	Z,
	  	XY,
	  	XZ,
	  	XYZ,
	  }
	  

	[Serializable]
	public class Loop {
		
		public Vector3 loopCoordinates;
		
		[Serializable]
		public enum LoopType {
			Ignored, GreaterThan, LessThan
		}
				
		public LoopType xLoopType;
		public LoopType yLoopType;
		public LoopType zLoopType;
		
		public Axis xLoopResetsAxis;
		public Axis yLoopResetsAxis = Axis.Y;
		public Axis zLoopResetsAxis = Axis.Z;
		
	}

}
