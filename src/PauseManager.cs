/*
 * Pausing sets timeScale to 0, puts StateManager in Paused, and pauses playing audio sources,
 * remembering them in pausedList. Unpausing sets timeScale to 1, returns StateManager to its
 * PreviousState, replays the remembered sources and empties the list. The Paused setter always
 * includes music.
 */
using System.Collections;
using UnityEngine;

public class PauseManager : MonoBehaviour
{
    static PauseManager s_Instance;
    bool paused;
    ArrayList pausedList = new ArrayList();

    public static PauseManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(PauseManager)) as PauseManager;
                if (s_Instance == null)
                {
                    Debug.Log("Error: There needs to be exactly one PauseManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    public bool Paused
    {
        get
        {
            return paused;
        }
        set
        {
            SetPaused(value, true);
        }
    }

    public void SetPaused(bool on, bool pauseMusicToo)
    {
        if (on)
        {
            Time.timeScale = 0;
            StateManager.instance.State = States.Paused;
            AudioSource[] sources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            for (int i = 0; i < sources.Length; i++)
            {
                AudioSource source = sources[i];
                if (source.isPlaying == true)
                {
                    // Sources tagged UnpausableAudio are never paused. Sources tagged Music are
                    // paused only when pauseMusicToo is true. All other playing sources are
                    // paused.
                    if (
                                (source.gameObject.CompareTag("UnpausableAudio") == false && source.gameObject.CompareTag("Music") == false) 
                                || (
                                (pauseMusicToo == true) 
                                && (source.gameObject.CompareTag("Music") == true)))
                    {
                        source.Pause();
                        pausedList.Add(source);
                    }
                }
            }
        }
        else
        {
            Time.timeScale = 1;
            StateManager.instance.State = StateManager.instance.PreviousState;
            System.Collections.IEnumerator itr = pausedList.GetEnumerator();
            while (itr.MoveNext())
            {
                AudioSource source = (AudioSource)itr.Current;
                // A source destroyed while paused compares equal to null under Unity's object
                // comparison, so it is skipped.
                if (source != null)
                {
                    source.Play();
                }
            }
            pausedList.Clear();
        }
        paused = on;
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
}
