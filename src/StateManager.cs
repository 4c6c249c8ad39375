/*
 * Holds the current game state and the one before it. Every assignment to State notifies all
 * active Button and TextButton components so they can recompute themselves.
 */
using UnityEngine;

public class StateManager : MonoBehaviour
{
	private static StateManager s_Instance = null;
	
	private States state = States.BlockingAnimation;
	private States previousState = States.BlockingAnimation;
	
	public static StateManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (StateManager)) as StateManager;
				if (s_Instance == null)
				{
					UnityEngine.Debug.Log("Error: There needs to be exactly one StateManager in the scene.");
				}
			}
			return s_Instance;
		}
	}

	public States PreviousState
	{
		get
		{
			return previousState;
		}
	}
	
	public States State
	{
		get
		{
			return state;
		}
		set
		{
			// In effect previousState always takes the outgoing state: going from A to B leaves it
			// A, and setting B again makes it B.
			if (previousState != state)
				previousState = state;
				
			state = value;
			
			// Tell all buttons to recompute their state
			Button[] buttons = FindObjectsOfType(typeof(Button)) as Button[];
			foreach ( Button theButton in buttons )
			{
				theButton.SendMessage("UpdatedGameState");
			}
			
			// Tell all text buttons to recompute their state
			TextButton[] textbuttons = FindObjectsOfType(typeof(TextButton)) as TextButton[];
			foreach ( TextButton theTextButton in textbuttons )
			{
				theTextButton.SendMessage("UpdatedGameState");
			}
		}
	}

	/// <summary>
	/// Clears any static reference left from an earlier scene, so the next access to instance
	/// searches again.
	/// </summary>
	void Awake()
	{
		s_Instance = null;
	}
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
}
