/*
 * Message receiver setting local z to layer moved offset toward zero: layer 5, offset 1 gives 4;
 * layer -5 gives -4.
 */
using UnityEngine;

public class SetLayerReceiver : MonoBehaviour {

	public float offset;
	
	void SetLayer (float layer) {
		Vector3 pos = transform.localPosition;
		pos.z = layer + Mathf.Sign(layer) * (-offset);
		transform.localPosition = pos;
	}
	
}
