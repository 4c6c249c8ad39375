using UnityEngine;

// Provides a reusable way for games to display their score.
public class ScoreManager : MonoBehaviour
{
	private static ScoreManager s_Instance = null;
	private int score = 0;

	public GUIText scoreTextObject;
	public bool displayPrefix = true;
	public static ScoreManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				// The lookup runs only while no instance is cached, and logs rather than throws
				// when none exists, so callers can get null.
				s_Instance = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
				if (s_Instance == null)
				{
					Debug.Log("Error: There needs to be exactly one ScoreManager in the scene.");
				}
			}
			return s_Instance;
		}
	}

	public int Score
	{
		get
		{
			return score;
		}
		set
		{
			score = value;
			// Setting the score always rewrites the label, so scoreTextObject must be assigned;
			// thousands separators come from "N0", e.g. 12345 shows as "12,345".
			scoreTextObject.text = (displayPrefix ? GameNameManager.instance.gameName + " " : "") + "Score: " + score.ToString("N0");
		}
	}

	// Initialize the score.
	void Start()
	{
		// Self-assignment pushes the current value through the setter so the label is filled
		// before any score change.
		Score = Score;
	}

	// Unset the global instance so it can't be used anymore.
	void OnApplicationQuit()
	{
		s_Instance = null;
		score = 0;
	}
}
