/*
 * Blends two colours by converting both to HSBColor, interpolating there, and converting back.
 */
using UnityEngine;

public class Colorx {
	
	public static Color Slerp(Color a, Color b, float t) {
		
		HSBColor colA = HSBColor.FromColor(a);
		HSBColor colB = HSBColor.FromColor(b);
		
		return HSBColor.Lerp(colA, colB, t).ToColor();
		
	}
	
}
