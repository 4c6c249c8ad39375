/*
 * Relays each of the six mouse callbacks Unity sends this object to target under the same message
 * name, so target's scripts react to input on this object. A target without a matching method is
 * skipped, but target itself must be assigned.
 */
using UnityEngine;

public class ForwardAllMouseEvents : MonoBehaviour {
	public GameObject target;
	
	void OnMouseEnter() {
		target.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnMouseOver() {
		target.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnMouseExit() {
		target.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnMouseDown() {
		target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnMouseUp() {
		target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnMouseDrag() {
		target.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
	}
}
