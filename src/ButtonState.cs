/// <summary>
/// The four looks of a Button, each indexing its ButtonTextures.
/// </summary>
public enum ButtonState {
	normal, hover, armed, inactive
}
