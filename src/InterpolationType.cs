/// <summary>
/// Easing curves to choose from; Mathfx provides the Sinusoidal, Hermite and Berp ones.
/// </summary>
public enum InterpolationType {
	Linear, Sinusoidal, Hermite, Berp
}
