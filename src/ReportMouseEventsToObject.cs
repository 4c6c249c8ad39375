/*
 * Forwards a mouse-down on this object to messagee as mouseDownMessage via SendMessage.
 */
using UnityEngine;

public class ReportMouseEventsToObject : MonoBehaviour {

	public GameObject messagee;
	public string mouseDownMessage = "OnMouseDown";
	
	public void OnMouseDown () {
	
		messagee.SendMessage(mouseDownMessage);
	
	}
	
}
