/*
 * Animates this object's position, rotation and scale from a start marker to a goal marker, both
 * found by name under sourceTransform. MovementData bundles the parameters of one move. The MoveTo
 * coroutine reads them, waits the optional delay, captures both poses, interpolates each frame
 * with the chosen curve and then snaps to the goal. Moving reports whether a move is in progress,
 * and pressing any key or mouse button ends a skippable move early.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Parameters for one move, handed whole to MoveTo. Both marker names are looked up under the
/// mover's sourceTransform.
/// </summary>
public struct MovementData{
	public string startMarkerName;
	public string goalMarkerName;
	public float travelTime;
	public InterpolationType style;
	public float delayToStart;
	public bool worldSpace;
	public bool skippable;
	
	public MovementData(string startMarkerName, string goalMarkerName, float travelTime, InterpolationType style, float delayToStart, bool worldSpace, bool skippable){
		this.startMarkerName = startMarkerName;
		this.goalMarkerName = goalMarkerName;
		this.travelTime = travelTime;
		this.style = style;
		this.delayToStart = delayToStart;
		this.worldSpace = worldSpace;
		this.skippable = skippable;
	}
}

public class InterpolatedMovement : MonoBehaviour {
	public Transform sourceTransform;
	
	/// <summary>
	/// Set at the start of MoveTo and cleared on every exit path, including a missing goal.
	/// </summary>
	bool moving;
	public bool Moving{
		get{return moving;}
	}
	
	IEnumerator MoveTo( MovementData data ) {
		string startMarkerName = data.startMarkerName;
		string goalMarkerName = data.goalMarkerName;
		float travelTime = data.travelTime;
		InterpolationType style = data.style;
		float delayToStart = data.delayToStart;
		bool worldSpace = data.worldSpace;
		bool skippable = data.skippable;
		
		bool skip = false;
		
		moving=true;
		
		// Transform.Find matches a child name or a slash-separated path below sourceTransform; it
		// does not search the whole scene.
		Transform goal = sourceTransform.Find(goalMarkerName);
		
		// quit if goal does not exist
		if (!goal){
			Debug.Log(gameObject.name+" can't move to "+goalMarkerName+" with container "+sourceTransform.name);
			moving=false;
			yield break;
		}
		
		// A missing start marker is allowed; the move then starts from the object's current pose.
		Transform start = sourceTransform.Find(startMarkerName);
		
		if (delayToStart>0){
			yield return new WaitForSeconds(delayToStart);
		}
		
		// Captured after the delay, so the fallback start is wherever the object is when motion
		// begins. Scale always uses localScale, in either space.
		Vector3 startVector = worldSpace ? transform.position : transform.localPosition;
		Vector3 startScale = transform.localScale;
		Quaternion startRotation = worldSpace ? transform.rotation : transform.localRotation;
		
		if (start!=null){
			startVector = worldSpace ? start.position : start.localPosition;
			startScale = start.localScale;
			startRotation = worldSpace ? start.rotation : start.localRotation;
		}
		
		Vector3 goalVector = worldSpace ? goal.position : goal.localPosition;
		Vector3 goalScale = goal.localScale;
		Quaternion goalRotation = worldSpace ? goal.rotation : goal.localRotation;
		
		// Time accumulates from deltaTime, so a travelTime of 0 or less skips the loop and jumps
		// straight to the goal.
		for (float elapsedTime = 0; elapsedTime<travelTime && !skip; ){
			switch (style){
			case InterpolationType.Linear:
				if ( worldSpace){
					transform.position	=	Vector3.Lerp(startVector, goalVector, elapsedTime/travelTime);
					transform.rotation	=	Quaternion.Slerp(startRotation, goalRotation, elapsedTime/travelTime);		
					transform.localScale=	Vector3.Lerp(startScale, goalScale, elapsedTime/travelTime);	
				}else{
					transform.localPosition	=	Vector3.Lerp(startVector, goalVector, elapsedTime/travelTime);
					transform.localRotation	=	Quaternion.Slerp(startRotation, goalRotation, elapsedTime/travelTime);		
					transform.localScale=	Vector3.Lerp(startScale, goalScale, elapsedTime/travelTime);	
				}
				break;
			case InterpolationType.Sinusoidal:
				if ( worldSpace){
					transform.position	=	Sinerp(startVector, goalVector, elapsedTime/travelTime);		
					// Rotation shares the position's eased fraction. Quaternion.Slerp clamps that
					// fraction, so Berp's overshoot shows in position and scale but not in
					// rotation.
					transform.rotation	=	Quaternion.Slerp(startRotation, goalRotation, Sinerp(0,1, elapsedTime/travelTime));		
					transform.localScale=	Sinerp(startScale, goalScale, elapsedTime/travelTime);	
				}else{
					transform.localPosition	=	Sinerp(startVector, goalVector, elapsedTime/travelTime);		
					transform.localRotation	=	Quaternion.Slerp(startRotation, goalRotation, Sinerp(0,1, elapsedTime/travelTime));		
					transform.localScale=	Sinerp(startScale, goalScale, elapsedTime/travelTime);	
				}
				break;
			case InterpolationType.Hermite:
				if ( worldSpace){
					transform.position	=	Hermite(startVector, goalVector, elapsedTime/travelTime);	
					transform.rotation	=	Quaternion.Slerp(startRotation, goalRotation, Hermite(0,1, elapsedTime/travelTime));	
					transform.localScale=	Hermite(startScale, goalScale, elapsedTime/travelTime);	
				}else{
					transform.localPosition	=	Hermite(startVector, goalVector, elapsedTime/travelTime);	
					transform.localRotation	=	Quaternion.Slerp(startRotation, goalRotation, Hermite(0,1, elapsedTime/travelTime));	
					transform.localScale=	Hermite(startScale, goalScale, elapsedTime/travelTime);	
				}
				break;
			case InterpolationType.Berp:
				if ( worldSpace){
					transform.position	=	Berp(startVector, goalVector, elapsedTime/travelTime);		
					transform.rotation	=	Quaternion.Slerp(startRotation, goalRotation, Berp(0,1, elapsedTime/travelTime));		
					transform.localScale=	Berp(startScale, goalScale, elapsedTime/travelTime);	
				}else{
					transform.localPosition	=	Berp(startVector, goalVector, elapsedTime/travelTime);		
					transform.localRotation	=	Quaternion.Slerp(startRotation, goalRotation, Berp(0,1, elapsedTime/travelTime));		
					transform.localScale=	Berp(startScale, goalScale, elapsedTime/travelTime);	
				}
				break;
			}
			// Incremented after posing, so the first frame shows the start pose exactly.
			elapsedTime+=Time.deltaTime;
			if (skippable){
				// Input is checked after this frame's pose. The skip takes effect at the next loop
				// test, which then falls through to the goal snap.
				if (Input.anyKeyDown || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2)){
					skip=true;
				}
			}
			yield return 0;
		}
		// Forces the exact goal pose, since the loop stops with a fraction below 1 or on a skip.
		if ( worldSpace){
			transform.position	=	goalVector;		
			transform.rotation	=	goalRotation;		
			transform.localScale=	goalScale;	
		}else{
			transform.localPosition	=	goalVector;		
			transform.localRotation	=	goalRotation;		
			transform.localScale=	goalScale;	
		}
		moving=false;
	}
	
	
	
	// CONTINUOUS INTERPOLATION LERPS

	static Vector3 Sinerp(Vector3 start, Vector3 end, float value) {
		// Same per-axis curves as in FlyInAndOut: each axis is eased independently with one shared
		// fraction.
		return new Vector3(Sinerp(start.x, end.x, value), Sinerp(start.y, end.y, value), Sinerp(start.z, end.z, value));
	}
	static Vector3 Hermite(Vector3 start, Vector3 end, float value) {
		return new Vector3(Hermite(start.x, end.x, value), Hermite(start.y, end.y, value), Hermite(start.z, end.z, value));
	}
	static Vector3 Berp(Vector3 start, Vector3 end, float value) {
		
		return new Vector3(Berp(start.x, end.x, value), Berp(start.y, end.y, value), Berp(start.z, end.z, value));
	}

	// INDIVIDUAL VALUE FUNCTIONS
	static float Sinerp(float start, float end, float value) {
		// Quarter-sine ease-out; t 0.5 gives about 0.707.
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}
	
	static float Hermite(float start, float end, float value) {
		// Smoothstep; t 0.25 gives 0.156.
		return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
	}
	
	static float Berp(float start, float end, float value) {
		value = Mathf.Clamp01(value);
		// Overshoots the end near the middle (about 1.05 at t 0.5) and lands exactly on it at t 1.
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}
}
