using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Control a nova hidden under the game when it's revealed for that game square, which
/// allows it to have several scales over different Range
/// </summary>
public class NovaSweeperNova : MonoBehaviour {
	/// <value>
	/// The amount that you can stretch the nova object for several animation cycles.
	/// </value>
    public Vector3[] scales;
	
	/// <value>
	/// The duration of each scaling animation.
	/// </value>
	public float[] delays;
	
	/// <value>
	/// The lerp type for each animation, zero is hermite and one is sinusoidal.
	/// </value>
	public int[] lerpTypes;
	
	/// <summary>
	/// IEnumerator that does opens the nova asset when the game time begins.
	/// </summary>
	private IEnumerator Start()
	{
		// delays and lerpTypes are indexed alongside scales and need at least as many entries.
		// Each stage starts from the current scale. A lerp type other than 0 or 1, or a zero
		// duration, jumps straight to the stage's target scale.
		for(int i = 0; i < scales.Length; i++)
		{
			float dur = delays[i];
			float elapsed = 0.0f;
			Vector3 startingScale = transform.localScale;
			while(elapsed < dur)
		    {
				switch(lerpTypes[i])
				{
					case 0:
						transform.localScale = Vector3x.Berp(startingScale, scales[i], elapsed/dur);
						break;
					case 1:
						transform.localScale = Vector3x.Sinerp(startingScale, scales[i], elapsed/dur);
						break;
				}
				
			    elapsed += Time.deltaTime;
			    yield return 0;
		    }
			transform.localScale = scales[i];
		}
	}
}
