/*
 * Serializable set of four button-state textures, picked by state through an indexer.
 */
using UnityEngine;

[System.Serializable]
public class ButtonTextures
{
	public Texture normal;
	public Texture hover;
	public Texture armed;
	public Texture inactive;
	
	public Texture this[ButtonState state]
	{
		get 
		{
			switch (state)
			{
			case ButtonState.normal: return normal;
			case ButtonState.hover: return hover;
			case ButtonState.armed: return armed;
			case ButtonState.inactive: return inactive;
			}

			// States outside the four cases return null.
			return null;
		}
	}
}
