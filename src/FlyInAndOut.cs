/*
 * Moves and rotates this object between an in pose and an out pose, in world or local space, over
 * a set time. Start first shifts the in position by screen aspect and then places the object at
 * one of the two poses. The Fly coroutine eases from one stored pose to the other with the chosen
 * curve and snaps to the goal at the end. m_IsFlying is shared with Update, which lets a key press
 * or left click shorten the remaining flight through realTravelTime. The editor menu items and
 * Reset copy the current transform into the stored poses.
 */
using UnityEngine;
using System.Collections;

public class FlyInAndOut : MonoBehaviour {
	public Vector3 m_InPosition;
	public Vector3 m_OutPosition;
	public Quaternion m_InRotation;
	public Quaternion m_OutRotation;

	public bool m_StartWithInPosition;
	public bool worldSpace=true;

	public float m_TravelTime = .5f;
	public float m_DelayToStartTravelingAfterMessageReceived = 0.1f;
	
	public InterpolationType m_InterpolationType = InterpolationType.Sinusoidal;
	
	public bool playAudio=true;
	public bool canSkip = true;
	
	public string messageToBroadcastWhileUpdating;
	public bool m_IsFlying;
	public Vector3 Ratio16To10Offset;
	/// <summary>
	/// Duration that Fly actually uses. It is reset to m_TravelTime at the start of each flight,
	/// and Update lowers it to 0.5 when the flight is skipped.
	/// </summary>
	float realTravelTime;
	
	void Start(){

		float screenRatio = (float)Screen.width/Screen.height;
		
		// Shifts only the in position, and only once, in proportion to how far the screen aspect
		// differs from 4:3. At 1024x768 (ratio about 1.333) the shift is nearly zero, and screens
		// narrower than 4:3 shift it the opposite way.
		m_InPosition += Ratio16To10Offset * 3.7453184f * (screenRatio-1.333f);

		
		if (worldSpace){
			transform.position = (m_StartWithInPosition) ? m_InPosition : m_OutPosition;
			transform.rotation = (m_StartWithInPosition) ? m_InRotation : m_OutRotation;
		}else{
			transform.localPosition = (m_StartWithInPosition) ? m_InPosition : m_OutPosition;
			transform.localRotation = (m_StartWithInPosition) ? m_InRotation : m_OutRotation;
		}
		
		

		realTravelTime = m_TravelTime;
		
		// Calls the named method on components of this object and its children once the starting
		// pose is set.
		if (messageToBroadcastWhileUpdating != ""){
			gameObject.BroadcastMessage(messageToBroadcastWhileUpdating);
		}
	}

	IEnumerator Fly(bool flyIn){
		m_IsFlying = true;
		
		// The delay runs before the poses are read, so the flight always starts from the stored
		// pose, not from wherever the transform currently is.
		yield return new WaitForSeconds(m_DelayToStartTravelingAfterMessageReceived);

		Vector3 goalPosition = (flyIn)? m_InPosition : m_OutPosition;
		float startTime = Time.time;
		Vector3 startPosition = (flyIn)? m_OutPosition : m_InPosition;
		Quaternion startRotation = (flyIn)? m_OutRotation : m_InRotation;
		Quaternion goalRotation = (flyIn)? m_InRotation : m_OutRotation;

		// Reset after the delay, so a skip pressed during the delay is discarded and a shortened
		// time left from a previous flight does not carry over.
		realTravelTime = m_TravelTime;
		

		// The end time is recomputed every frame. A skip that drops realTravelTime to 0.5 ends the
		// loop at once if 0.5 s have already passed. Otherwise the fraction jumps: with travel
		// time 2 and a skip at 0.2 s, t goes from 0.1 to 0.4 and 0.3 s remain.
		while (Time.time < startTime+realTravelTime){
			switch (m_InterpolationType){
			case InterpolationType.Linear:
				if (worldSpace){
					transform.position = 	Vector3.Lerp(startPosition, goalPosition, (Time.time-startTime)/realTravelTime);
					transform.rotation =	Quaternion.Slerp(startRotation, goalRotation, (Time.time-startTime)/realTravelTime);
				}else{
					transform.localPosition = 	Vector3.Lerp(startPosition, goalPosition, (Time.time-startTime)/realTravelTime);
					transform.localRotation =	Quaternion.Slerp(startRotation, goalRotation, (Time.time-startTime)/realTravelTime);
				}
				break;
			case InterpolationType.Sinusoidal:
				if (worldSpace){
					transform.position = 	Sinerp(startPosition, goalPosition, (Time.time-startTime)/realTravelTime);		
					// Rotation uses the same eased fraction as position, so both arrive together.
					transform.rotation =	Quaternion.Slerp(startRotation, goalRotation, Sinerp(0,1, (Time.time-startTime)/realTravelTime));
				}else{
					transform.localPosition = 	Sinerp(startPosition, goalPosition, (Time.time-startTime)/realTravelTime);		
					transform.localRotation =	Quaternion.Slerp(startRotation, goalRotation, Sinerp(0,1, (Time.time-startTime)/realTravelTime));
				}
				break;
			case InterpolationType.Hermite:
				if (worldSpace){
					transform.position = 	Hermite(startPosition, goalPosition, (Time.time-startTime)/realTravelTime);	
					transform.rotation =	Quaternion.Slerp(startRotation, goalRotation, Hermite(0,1, (Time.time-startTime)/realTravelTime));	
				}else{
					transform.localPosition = 	Hermite(startPosition, goalPosition, (Time.time-startTime)/realTravelTime);	
					transform.localRotation =	Quaternion.Slerp(startRotation, goalRotation, Hermite(0,1, (Time.time-startTime)/realTravelTime));	
				}
				break;
			case InterpolationType.Berp:
				if (worldSpace){
					transform.position = 	Berp(startPosition, goalPosition, (Time.time-startTime)/realTravelTime);	
					// Quaternion.Slerp clamps its fraction, so Berp's overshoot past 1 carries the
					// position beyond the goal while the rotation holds at the goal.
					transform.rotation =	Quaternion.Slerp(startRotation, goalRotation, Berp(0,1, (Time.time-startTime)/realTravelTime));	
				}else{
					transform.localPosition = 	Berp(startPosition, goalPosition, (Time.time-startTime)/realTravelTime);	
					transform.localRotation =	Quaternion.Slerp(startRotation, goalRotation, Berp(0,1, (Time.time-startTime)/realTravelTime));	
				}
				break;
			}

			
			// Broadcast on every frame of motion so listeners can follow the moving transform.
			if (messageToBroadcastWhileUpdating != ""){
				gameObject.BroadcastMessage(messageToBroadcastWhileUpdating);
			}
			
			yield return 0;
		}

		
		// The loop exits before t reaches 1, so the exact goal pose is set here.
		if (worldSpace){
			transform.position=goalPosition;		
			transform.rotation=goalRotation;	
		}else{
			transform.localPosition=goalPosition;		
			transform.localRotation=goalRotation;	
		}
		
		if (messageToBroadcastWhileUpdating != ""){
			gameObject.BroadcastMessage(messageToBroadcastWhileUpdating);
		}

		// Plays the attached AudioSource on arrival when one exists.
		if (playAudio && audio!=null){
			audio.Play();
		}
		
		m_IsFlying = false;
	}

	void Update(){

		
		if (m_IsFlying && canSkip){
			if (Input.anyKeyDown || Input.GetMouseButtonDown(0)){
				// Shortens the flight to half a second measured from its start, not from the key
				// press. Fly reads this value every frame.
				realTravelTime=.5f;
			}
		}
	}
	
	
	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor, which captures the
	/// current pose as the in pose.
	/// </summary>
	void Reset() {
		if (worldSpace){
			m_InPosition = transform.position;
			m_InRotation = transform.rotation;
		}else{
			m_InPosition = transform.localPosition;
			m_InRotation = transform.localRotation;
		}
	}

	/// <summary>
	/// These editor context menu commands copy the current transform, in the space that worldSpace
	/// selects, into the in or out pose.
	/// </summary>
	[ContextMenu ("Set In Position and Rotation to Current")]
	void SetIn() {
		if (worldSpace){
			m_InPosition = transform.position;
			m_InRotation = transform.rotation;
		}else{
			m_InPosition = transform.localPosition;
			m_InRotation = transform.localRotation;
		}
	}
	
	[ContextMenu ("Set Out Position and Rotation to Current")]
	void SetOut() {
		if (worldSpace){
			m_OutPosition = transform.position;
			m_OutRotation = transform.rotation;
		}else{
			m_OutPosition = transform.localPosition;
			m_OutRotation = transform.localRotation;
		}
	}

	
	// CONTINUOUS INTERPOLATION LERPS

	static Vector3 Sinerp(Vector3 start, Vector3 end, float value) {
		// Applies the scalar curve to each axis independently with the same fraction.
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
		// Eases out along a quarter sine. At t 0.5 it gives sin(π/4) ≈ 0.707, so most of the
		// distance is covered early.
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}
	
	static float Hermite(float start, float end, float value) {
		// Smoothstep curve 3t²−2t³, slow at both ends: t 0.25 gives 0.156 and t 0.5 gives 0.5.
		return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
	}
	
	static float Berp(float start, float end, float value) {
		// Clamping holds the curve at its end values outside 0..1: t 0 gives 0 and t 1 gives 1.
		value = Mathf.Clamp01(value);
		// A decaying sine wobble plus t, scaled by a factor that falls from 2.2 to 1. At t 0.5
		// this is (0.721 × 0.218 + 0.5) × 1.6 ≈ 1.05, which overshoots the end before settling.
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		// Unclamped, so a curve value above 1 carries the result past end.
		return start + (end - start) * value;
	}

	
	
}
