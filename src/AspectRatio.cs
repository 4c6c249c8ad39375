using UnityEngine;


[AddComponentMenu("GUI/Aspect Ratio")]
public class AspectRatio : MonoBehaviour {

	// native aspect ratio of the game.  The object's X scale will be
	// modified by the difference between this and the current native aspect ratio
	public static float m_NativeRatio = 1.6f;
	
	// Use this for initialization
	void Start () 
	{

		// current aspect ratio
		float ratio = (float)Screen.width / (float)Screen.height;

		// scale the x axis
		Vector3 scale = transform.localScale;
		// On a 4:3 screen (1.333) the scale is multiplied by 1.6 / 1.333 = 1.2; this runs once, at
		// start.
		scale.x *= (m_NativeRatio / ratio);
		transform.localScale = scale;

	}
}
