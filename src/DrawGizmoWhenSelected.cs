/*
 * Draws the named icon at this object's position, only while it is selected in the editor.
 */
using UnityEngine;

public class DrawGizmoWhenSelected : MonoBehaviour {

	public string fullGizmoFileName = "Camera Guide Point.psd";
	
	void OnDrawGizmosSelected () {
	 	Gizmos.DrawIcon (transform.position, fullGizmoFileName);
	 }
}
