/*
 * Moves an object's local scale between an in scale and an out scale, and Start snaps it to one of
 * them. The Zoom coroutine waits a delay, then interpolates from the current scale to the target
 * each frame, broadcasting an optional message on every step and once at the end. While a zoom
 * runs, any key or left click in Update cuts the travel time to 0.5 s, and m_IsZooming shows
 * whether a zoom is in progress.
 */
using UnityEngine;
using System.Collections;

public class ZoomInOut : MonoBehaviour {

	public InterpolationType m_InterpolationType = InterpolationType.Berp;
	
	public Vector3 m_vecInScale;
	public Vector3 m_vecOutScale;

	
	public float m_TravelTime = 0.5f;
	public float m_DelayToStartTravelingAfterMessageReceived = 0.1f;
	
	public bool m_StartWithInPosition;
	
	public string messageToBroadcastWhileUpdating;
	
	public bool m_IsZooming;
	
	private float realTravelTime;
	
	void Start()
	{
		transform.localScale = m_StartWithInPosition ? m_vecInScale : m_vecOutScale;
		realTravelTime = m_TravelTime;
		
	}
	
	/// <summary>
	/// Waits the delay, then moves localScale from its current value to the target in the chosen
	/// interpolation; a travel time of zero snaps straight there.
	/// </summary>
	IEnumerator Zoom(bool zoomIn)
	{
		yield return new WaitForSeconds(m_DelayToStartTravelingAfterMessageReceived);
		
		Vector3 toScale = zoomIn ? m_vecInScale : m_vecOutScale;
		float startTime = Time.time;
		Vector3 fromScale = transform.localScale;
		
		m_IsZooming = true;
		// Resetting here keeps a shortened time from an earlier skip from carrying over.
		realTravelTime = m_TravelTime;
		
		// Skip example: with 3 s of travel, a click at 0.2 s sets the time to 0.5, so progress
		// jumps from 0.067 to 0.4. A click after 0.5 s ends the loop at once.
		while(Time.time < startTime+realTravelTime)
		{
			switch(m_InterpolationType)
			{
			case InterpolationType.Sinusoidal:
				transform.localScale = Sinerp(fromScale, toScale, (Time.time - startTime)/realTravelTime);
				break;
			case InterpolationType.Hermite:
				transform.localScale = Hermite(fromScale, toScale, (Time.time - startTime)/realTravelTime);
				break;
			case InterpolationType.Berp:
				transform.localScale = Berp(fromScale, toScale, (Time.time - startTime)/realTravelTime);
				break;
			default:
				transform.localScale = Vector3.Lerp(fromScale, toScale, (Time.time - startTime)/realTravelTime);
				break;
			}
			if(messageToBroadcastWhileUpdating != "")
				gameObject.BroadcastMessage(messageToBroadcastWhileUpdating);
			yield return 0;
		}
		
		
		// This lands exactly on the target, since the last loop frame stops short of progress 1.
		transform.localScale =toScale;
		if(messageToBroadcastWhileUpdating != "")
				gameObject.BroadcastMessage(messageToBroadcastWhileUpdating);
		
		m_IsZooming = false;
		
		

		
	}
	
	void Update()
	{
		if(m_IsZooming)
		{
			if(Input.anyKeyDown || Input.GetMouseButtonDown(0))
			{
				realTravelTime = 0.5f;
			}
		}
	}
	
	void Reset()
	{
		// Unity calls Reset in the editor when the component is added or reset, capturing the
		// current scale as the in scale.
		m_vecInScale = transform.localScale;
	}
	
	static Vector3 Sinerp(Vector3 start, Vector3 end, float value){
		return new Vector3(Mathfx.Sinerp(start.x,end.x, value),Mathfx.Sinerp(start.y,end.y,value),Mathfx.Sinerp(start.z,end.z,value));
	}
	static Vector3 Hermite(Vector3 start, Vector3 end, float value){
		return new Vector3(Mathfx.Hermite(start.x,end.x, value),Mathfx.Hermite(start.y,end.y,value),Mathfx.Hermite(start.z,end.z,value));	
	}
	static Vector3 Berp(Vector3 start, Vector3 end, float value){
		return new Vector3(Mathfx.Berp(start.x,end.x, value),Mathfx.Berp(start.y,end.y,value),Mathfx.Berp(start.z,end.z,value));
	}
	static float Berp(float start, float end, float value){
		value = Mathf.Clamp01(value);
		// This is an overshooting ease: 0 maps to 0, 1 maps to 1, and 0.5 maps to about 1.30, so
		// the result passes the end before settling.
		value = (2 * Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}
	
}
