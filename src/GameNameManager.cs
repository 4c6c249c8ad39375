using UnityEngine;

/// <summary>
/// Holds the current game's name and prefixes every per-game PlayerPrefs key with it, so the games
/// share one store without clashing.
/// </summary>
public class GameNameManager : MonoBehaviour
{
    static GameNameManager s_Instance;
    public string gameName = "Sudoku";
    string[] gameNames = new string[] { "Sudoku", "Reaction", "Remembrance", "Echo", "Fallacy", "NovaSweeper" };

    public static GameNameManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(GameNameManager)) as GameNameManager;
                if (s_Instance == null)
                {
                    Debug.Log("Error: There needs to be exactly one GameNameManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    public string fullGameName
    {
        get
        {
            // For example, "Sudoku" gives "Big Bang Sudoku". This exact string is passed to the
            // native help loader.
            return ("Big Bang " + gameName);
        }
    }

    public string[] GameNames
    {
        get
        {
            return gameNames;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    /// Calls PlayerPrefs.GetString( key, defaultValue ), prepending name of current game
    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(instance.gameName + key, defaultValue);
    }

    /// Calls PlayerPrefs.SetString( key, value ), prepending name of current game
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(instance.gameName + key, value);
    }

    /// Calls PlayerPrefs.GetInt( key, defaultValue ), prepending name of current game
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(instance.gameName + key, defaultValue);
    }

    /// Calls PlayerPrefs.SetInt( key, value ), prepending name of current game
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(instance.gameName + key, value);
    }

    /// Calls PlayerPrefs.GetFloat( key, defaultValue ), prepending name of current game
    public static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(instance.gameName + key, defaultValue);
    }

    /// Calls PlayerPrefs.SetFloat( key, value ), prepending name of current game
    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(instance.gameName + key, value);
    }
}
