/*
 * Sends a message to a chosen object when a move toward a named marker begins, passes its halfway
 * point or ends. Its MoveTo takes the same MovementData and repeats InterpolatedMovement's delay,
 * frame timing and skip inputs. This keeps the message in step with the motion without reading the
 * mover's state.
 */
using UnityEngine;
using System.Collections;

public class InterpolatedMovementMessager : MonoBehaviour {
	
	public string whenMovingToMarker="";
	public GameObject messageThisObject;
	public bool messageManagersObject;
	public enum EventType {
		AtBeginning,
		AtMiddle,
		AtEnd
	};
	
	public EventType when;
	public string withMessage="";
	
	void Awake(){
		if (messageManagersObject){
			// Looks up a scene object by this exact name; the result replaces any object set in
			// the inspector.
			messageThisObject = GameObject.Find("*Managers");
		}
	}
	
	IEnumerator MoveTo(MovementData data) {
		string goalMarkerName = data.goalMarkerName;
		float travelTime = data.travelTime;
		float delayToStart = data.delayToStart;
		bool skippable = data.skippable;
		
		bool skip=false;
		
		// check to see if our previous destination is a match
		if (goalMarkerName == whenMovingToMarker){
		
			if (delayToStart>0){
				yield return new WaitForSeconds(delayToStart);
			}
			
			if (when == EventType.AtBeginning){
				messageThisObject.SendMessage(withMessage, gameObject);
				yield break;
			}

			for (float elapsedTime = 0; elapsedTime<travelTime && !skip; ){
					// Fires on the first frame past half the travel time: with travelTime 2, that
					// is the first frame where elapsed time exceeds 1.
					if (when == EventType.AtMiddle && elapsedTime>travelTime/2){
						messageThisObject.SendMessage(withMessage, gameObject);
						yield break;
					}
				elapsedTime+=Time.deltaTime;
				if (skippable){
					if (Input.anyKeyDown || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2)){
						skip=true;
					}
				}
				yield return 0;
			}
			// Reached for AtEnd, and also for AtMiddle when a skip or a zero travel time ends the
			// loop before the halfway check fires.
			messageThisObject.SendMessage(withMessage, gameObject);
		}		
	}
	
	void Reset(){
		// By default, messages go to this object itself.
		messageThisObject = gameObject;
	}
}
