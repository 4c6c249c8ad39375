/*
 * Eases between rotations by mapping value through a Mathfx curve from 0 to 1 and using that as
 * the Slerp fraction.
 */
using UnityEngine;

public class Quaternionx {
	
	public static Quaternion Sinerp(Quaternion start, Quaternion end, float value) {
		return Quaternion.Slerp(start,end, Mathfx.Sinerp(0,1,value));
	}
	
	public static Quaternion Hermite(Quaternion start, Quaternion end, float value) {
		return Quaternion.Slerp(start,end, Mathfx.Hermite(0,1,value));		
	}
	
}
