/*
 * Hover-to-activate GUITexture button: staying over it longer than hoverDelayUntilActivate seconds
 * lights it, and a click while lit sends message to messagee. Leaving resets the hover timer and
 * dims it.
 */
using UnityEngine;
using System.Collections;

public class HoverOverButton : MonoBehaviour {

	public GameObject messagee;
	public string 		message = "ButtonPressed";
	
	public float 		hoverDelayUntilActivate = 1f; 
	private float 		timer;
	
	/// <summary>
	/// -1 turns the circular test off; any other value limits hits to this radius around
	/// circularButtonOrigin, in viewport units where the screen spans 0 to 1.
	/// </summary>
	public float		circularButtonRadius = -1;
	public Vector3		circularButtonOrigin;
	
	private bool activated;
		
	private GUITexture guiTexture;
	void Start () {
		guiTexture = GetComponent(typeof(GUITexture)) as GUITexture;	
	}	
			
	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor, defaulting the
	/// receiver to this object.
	/// </summary>
	void Reset() {
			messagee = gameObject;
	}
					
	void OnMouseOver () {
	  	  	if (circularButtonRadius != -1) {
	  	  		Vector3 mousePos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
	  	  		// Copying z from the origin makes only x and y count in the distance.
	  	  		mousePos.z = circularButtonOrigin.z;
	  	  		
	  	  		float mouseOffset = (mousePos - circularButtonOrigin).magnitude;
	  	  		if (mouseOffset >= circularButtonRadius) {
	  	  			// Outside the circle the hover counts as not begun, so the full delay restarts
	  	  			// on re-entry.
	  	  			timer = 0;
	  	  			return;
	  	  		}
  	  		}
  	  		
  	  		// OnMouseOver runs every frame while hovered, so this sums the hover time in seconds.
  	  		timer += Time.deltaTime;
	  	  	if (timer > hoverDelayUntilActivate) {
	  	  		if (!activated) {
				   	StartCoroutine("Activate");
  	  			}
  	  		}
 	}     
	
	
	
	void OnMouseExit () {
		timer = 0;
		if (activated) {
			StartCoroutine("Deactivate");
		}
	}
	
	// Activated, the button lights up and takes clicks; 0.5 grey is a GUITexture's normal colour.
	IEnumerator Activate() {
		activated = true;
		guiTexture.color = Color.white;
		yield break;
	}
	
	IEnumerator Deactivate() {
		activated = false;
		guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		yield break;
	}
	
	void OnMouseDown() {
		if (activated) {
			if ((messagee != null) && (message != null)) {
				// Calls the method named message on every component of messagee.
				messagee.SendMessage(message);
			}
		}
	}		
	
}
