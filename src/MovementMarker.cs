/*
 * Component that holds only a private interpolation style field and has no behaviour.
 */
using UnityEngine;

public class MovementMarker : MonoBehaviour {
	
	InterpolationType type;
}
