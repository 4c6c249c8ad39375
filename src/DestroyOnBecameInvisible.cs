/*
 * Destroys this object, or its whole root hierarchy, once no camera renders it.
 */
using UnityEngine;

public class DestroyOnBecameInvisible : MonoBehaviour {

	public bool destroyWholeHierarchy;
	
	void OnBecameInvisible () {
		if (destroyWholeHierarchy) {
			Destroy(transform.root.gameObject);
		} else {
			Destroy(gameObject);
		}
	}
	
}
