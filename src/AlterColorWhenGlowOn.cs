/*
 * When the quality manager reports glow on at start, sets newColor as the material's main or
 * "_Emission" color, then removes this component either way.
 */
using UnityEngine;

/// <summary>
/// Changes the color when the glow setting is on.
/// </summary>
public class AlterColorWhenGlowOn : MonoBehaviour {

	public enum ColorType
	{
		Diffuse,
		Emission
	}
	public Color newColor;
	public ColorType type = ColorType.Diffuse;

	private void Start()
	{
		if(QualityManager.instance.IsGlowEffectOn)
		{
			switch(type)
			{
			case ColorType.Diffuse:
				renderer.material.color = newColor;
				break;
			case ColorType.Emission:
				renderer.material.SetColor("_Emission", newColor);
				break;
			}
		}
		
		Destroy(this);
	}

	private void Reset()
	{
		// Seeds newColor with the material's current color when the component is reset.
		newColor = renderer.material.color;
	}

}
