/*
 * Gives single-variable functions a common Evaluate(x), so a serialized Equation field can hold
 * any of these forms.
 */
using UnityEngine;
using System;

[Serializable]
public abstract class Equation {
    abstract public float Evaluate(float x);
}; 

[Serializable]
public class CubicEquation : Equation {
   public float a, b, c, d;

   override public float Evaluate(float x) {
     	 return (a*x*x*x + b*x*x + c*x + d);
   }
}

[Serializable]
public class LinearEquation : Equation {
	public float a, b;
	
	override public float Evaluate(float x) {
		return (a*x + b);
	}
}

[Serializable]
public class PolynomialEquation : Equation {
	/// <summary>
	/// Ordered from the highest power down to the constant, which is the last entry; an empty array
	/// evaluates to 0.
	/// </summary>
	public float[] coefficients;
	
	override public float Evaluate(float x) {
        float result = 0.0f;
        float power = 1.0f;
        // Horner-style walk from the end: {2, 3, 1} at x = 2 gives 1, then 1 + 3·2 = 7, then 7 +
        // 2·4 = 15.
        for (int i = coefficients.Length-1; i >= 0; i--) { 
           result += power * coefficients[i]; 
           power *= x;
        }
        return result; 
	}
}

[Serializable]
public class QuadraticEquation : Equation {
	public float a, b, c;
		
	override public float Evaluate(float x) {
		return (a*x*x + b*x + c);
	}
}
