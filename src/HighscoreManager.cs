/*
 * Records scores in PlayerPrefs under keys prefixed with the current game name. It keeps the best
 * score and its date, a WasBestScore flag, the last score, and a history of up to 20 scores in
 * slots Score0.. and Date0.., stored in insertion order. When the history is full, the oldest
 * entry is dropped. NumberOfScores counts the filled slots for any game name.
 */
using System;
using UnityEngine;

public class HighscoreManager : MonoBehaviour
{
    static HighscoreManager s_Instance;
    int _numberOfSavedScores = 20;

    public static HighscoreManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(HighscoreManager)) as HighscoreManager;
                if (s_Instance == null)
                {
                    Debug.Log("Error: There needs to be exactly one HighscoreManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    public int numberOfSavedScores
    {
        get
        {
            return _numberOfSavedScores;
        }
    }

    public void AddScore(int score)
    {
        int slot = 0;
        string today = DateTime.Now.ToShortDateString();
        // The -1 default makes the first score, even 0, the best. A score equal to the best does
        // not replace it and sets WasBestScore to 0.
        if (score > PlayerPrefs.GetInt(GameNameManager.instance.gameName + "BestScore", -1))
        {
            PlayerPrefs.SetInt(GameNameManager.instance.gameName + "BestScore", score);
            PlayerPrefs.SetString(GameNameManager.instance.gameName + "BestDate", today);
            PlayerPrefs.SetInt(GameNameManager.instance.gameName + "WasBestScore", 1);
        }
        else
        {
            PlayerPrefs.SetInt(GameNameManager.instance.gameName + "WasBestScore", 0);
        }
        PlayerPrefs.SetInt(GameNameManager.instance.gameName + "LastScore", score);
        bool foundSpot = false;
        // Finds the first slot that reads as missing (-1); the loop can check up to slot 20.
        while ((foundSpot == false) 
                    && (slot <= _numberOfSavedScores))
        {
            if (PlayerPrefs.GetInt(GameNameManager.instance.gameName + "Score" + slot, -1) == -1)
            {
                foundSpot = true;
            }
            else
            {
                slot++;
            }
        }
        // With slots 0–19 full, slot is 20. Each entry shifts down one; slot 19 takes slot 20's
        // value, which defaults to 0, and slot drops to 19. The new score is then written to slot
        // 19.
        if (slot >= _numberOfSavedScores)
        {
            //scooch down	
            for (int i = 0; i < _numberOfSavedScores; i++)
            {
                PlayerPrefs.SetInt(GameNameManager.instance.gameName + "Score" + i, PlayerPrefs.GetInt(GameNameManager.instance.gameName + "Score" + (i + 1), 0));
                PlayerPrefs.SetString(GameNameManager.instance.gameName + "Date" + i, PlayerPrefs.GetString(GameNameManager.instance.gameName + "Date" + (i + 1)));
            }
            slot--;
        }
        //update player prefs with new value
        slot++;
        PlayerPrefs.SetInt(GameNameManager.instance.gameName + "Score" + (slot - 1), score);
        PlayerPrefs.SetString(GameNameManager.instance.gameName + "Date" + (slot - 1), today);
    }

    public void AddScore()
    {
        AddScore(ScoreManager.instance.Score);
    }

    /// <summary>
    /// Stops at the first missing slot, so it relies on slots being filled contiguously from 0.
    /// </summary>
    public int NumberOfScores(string gameName)
    {
        bool foundLast = false;
        int count = 0;
        while (foundLast == false)
        {
            if (PlayerPrefs.GetInt(gameName + "Score" + count, -1) == -1)
            {
                foundLast = true;
            }
            else
            {
                count++;
            }
        }
        return count;
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
}
