using UnityEngine;

public class UnparentAtStart : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		// The world pose is kept and only the hierarchy link is dropped.
		transform.parent = null;
		// Only this component is removed, and the GameObject stays.
		Object.Destroy(this);
	}

	
}
