/*
 * Holds the current level. Setting Level plays the decrease or increase clip at the main camera
 * when the value goes down or up, and always rewrites the label, optionally prefixed with the game
 * name. Start assigns Level to itself, so the initial value 1 is displayed without a sound because
 * old and new are equal.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    static LevelManager s_Instance;
    private int level = 1;
    public string postfix = "";
    public GUIText levelTextObject;
    public bool displayPrefix;
    public AudioClip increaseSound;
    public AudioClip decreaseSound;

    public static LevelManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(LevelManager)) as LevelManager;
                if (s_Instance == null)
                {
                    Debug.Log("Error: There needs to be exactly one LevelManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            int oldLevel = level;
            level = value;
            if ((oldLevel > value) 
                        && (decreaseSound != null))
            {
                AudioSource.PlayClipAtPoint(decreaseSound, Camera.main.transform.position);
            }
            if ((oldLevel < value) 
                        && (increaseSound != null))
            {
                AudioSource.PlayClipAtPoint(increaseSound, Camera.main.transform.position);
            }
            // "N0" inserts culture-dependent group separators; for example, 1200 shows as "1,200"
            // under en-US.
            levelTextObject.text = ((displayPrefix == true) ? (GameNameManager.instance.gameName + " ") : "") 
                        + "Level: " + level.ToString("N0") + postfix;
        }
    }

    void Start()
    {
        Level = Level;
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
}
