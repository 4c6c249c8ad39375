using UnityEngine;

public class Transformx {
	
	public static Vector3 GetWorldScale(Transform transform) {
			
		Vector3 output = transform.localScale;
		
		var t = transform.parent;
		
		// Rotation and skew are ignored, so this matches lossyScale only for unrotated chains.
		while(t != null) {
			output = Vector3.Scale(output,t.localScale);
			t = t.parent;
		}
		
		return output;
	}
	
	
}
