/*
 * Opens the game's help when a HelpButtonPressed message arrives. On macOS it calls the native
 * BBBGP library: Awake initialises it, then LoadHelpPage receives the full game name. On other
 * platforms it shell-opens help/index.html under the data folder. Before opening, it leaves
 * fullscreen and sets switchBack, and OnApplicationPause restores the earlier fullscreen setting
 * when the app resumes.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;

public class HelpManager : MonoBehaviour
{
    static HelpManager s_Instance;
    bool wasFullScreen;
    bool switchBack;

    public static HelpManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(HelpManager)) as HelpManager;
                if (s_Instance == null)
                {
                    UnityEngine.Debug.Log("Error: There needs to be exactly one HelpManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// These native entry points are called only from the macOS branches, so other platforms never
    /// load the library.
    /// </summary>
    [DllImport("BBBGP", EntryPoint="BGInitializeHelp", CharSet=CharSet.Ansi)]
    private static extern int BGInitializeHelp();

    [DllImport("BBBGP", EntryPoint="LoadHelpPage", CharSet=CharSet.Ansi)]
    private static extern int LoadHelpPage(string gameName);

    void Awake()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            {
                BGInitializeHelp();
                break;
            }
        }
    }

    void OpenHelp()
    {
        wasFullScreen = Screen.fullScreen;
        Screen.fullScreen = false;
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            {
                LoadHelpPage(GameNameManager.instance.fullGameName);
                break;
            }
            default:
            {
                Process.Start(new ProcessStartInfo("file:///" + Application.dataPath + "/help/index.html") { UseShellExecute = true });
                break;
            }
        }
        switchBack = true;
    }

    IEnumerator OnApplicationPause(bool pause)
    {
        while(true)
        {
            // Same resume handling as in GUIBase: after a 0.05 s delay it restores wasFullScreen
            // once, when unpausing.
            yield return new WaitForSeconds(0.05f);
            if ((pause == false) 
                        && (switchBack == true))
            {
                Screen.fullScreen = wasFullScreen;
                switchBack = false;
            }
            yield break;
        }
    }

    void HelpButtonPressed()
    {
        OpenHelp();
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
}
