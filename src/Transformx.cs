using UnityEngine;

public class Transformx {
	
	/// <summary>
	/// Multiplies localScale component by component by each ancestor's localScale, up to the root.
	/// </summary>
	public static Vector3 GetWorldScale(Transform transform) {
			
		Vector3 output = transform.localScale;
		
		var ancestor = transform.parent;
		
		while(ancestor != null) {
			output = Vector3.Scale(output,ancestor.localScale);
			ancestor = ancestor.parent;
		}
		
		return output;
	}
	
	
}
