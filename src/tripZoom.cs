/// <summary>
/// Holds a start and a destination scale index, set once by the constructor.
/// </summary>
public class tripZoom
{
	private int start;
	private int destination;
	
	public tripZoom (int startScaleIndex, int destinationScaleIndex)
	{
		start = startScaleIndex;
		destination = destinationScaleIndex;
	}
}
