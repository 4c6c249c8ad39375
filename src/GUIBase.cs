/*
 * Gates a timed trial behind a code-entry dialog and keeps the remaining trial seconds in
 * PlayerPrefs. Start loads those seconds and starts the coroutine named by token8. Countdown,
 * while it runs, subtracts frame time; at zero it stores token11 under token9 and changes
 * laterText. StartCodeDialog switches StateManager to CodeBox and starts TextEntry and Highlight.
 * TextEntry builds five four-character groups in text and, once Valid accepts the joined code,
 * stores it under token5 and plays the success sequence. The cancel and code buttons restore the
 * state saved when the dialog opened.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using UnityEngine;

public class GUIBase : MonoBehaviour
{
    /// <summary>
    /// Cached instance: OnEnable sets it, OnDisable clears it, and the instance getter searches the
    /// scene only while it is null.
    /// </summary>
    static GUIBase s_Instance;
    public string data;
    public GUIText[] segments;
    public string[] text;
    public AudioCrumb yayCrumb;
    public AudioCrumb nayCrumb;
    public GameObject fireworks;
    /// <summary>
    /// StateManager state captured by StartCodeDialog and restored by both button handlers when the
    /// dialog closes.
    /// </summary>
    States savedStateBeforeDialog;
    public DialogBoxHandler codeDialog;
    public GUIText timeLeftText;
    /// <summary>
    /// Remaining trial time in seconds. It is a float so Countdown can subtract Time.deltaTime, and
    /// it is truncated to int whenever it is written to PlayerPrefs.
    /// </summary>
    float timeLeft;
    public GUIText title;
    public string token1;
    public string token2;
    public int token3;
    public string token4;
    public string token5;
    public string token6;
    public string token7;
    public string token8;
    public string token9;
    public int token10;
    public int token11;
    public string token12;
    public string token13;
    public GUIText laterText;
    public bool reset;
    bool wasFullScreen;
    /// <summary>
    /// Set after leaving fullscreen to open a browser; OnApplicationPause reads it to restore
    /// wasFullScreen once, on the next resume.
    /// </summary>
    bool switchBack;
    public Button codeEnterButton;
    public Button cancelButton;

    public static GUIBase instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(GUIBase)) as GUIBase;
                if (s_Instance == null)
                {
                    UnityEngine.Debug.Log("Error: There needs to be exactly one GUIBase in the scene.");
                }
            }
            return s_Instance;
        }
    }

    void OnDisable()
    {
        s_Instance = null;
    }

    void OnEnable()
    {
        s_Instance = this;
    }

    /// <summary>
    /// Upper-cases with a fixed culture so typed case never matters. The expected form is 24
    /// characters: five four-character groups with dashes at 4, 9, 14 and 19, and fixed letter
    /// pairs at 5–6, 12–13 and 20–21.
    /// </summary>
    public bool Valid(string code)
    {
        code = code.ToUpper(new CultureInfo("en-US", false));
        if ((code.Length != 24))
        {
            return false;
        }
        if (((((code[4] != '-') || (code[9] != '-')) 
                    || (code[14] != '-')) 
                    || (code[19] != '-')))
        {
            return false;
        }
        if ((code.Substring(5, 2) != "FV"))
        {
            return false;
        }
        if ((code.Substring(12, 2) != "GN"))
        {
            return false;
        }
        if ((code.Substring(20, 2) != "NZ"))
        {
            return false;
        }
        // Rejects any run of more than two A–Z letters; a dash or any non-letter resets the run.
        // Because the fixed pairs are letters, the characters at 7, 11 and 22 cannot be letters in
        // a passing code.
        int counter = 0;
        for (int i = 0; (i < 24); i++)
        {
            if (((IsAlpha(code[i]) == false) || (code[i] == '-')))
            {
                counter = 0;
            }
            else
            {
                counter++;
            }
            if ((counter > 2))
            {
                return false;
            }
        }
        // Position-weighted sum of character codes. Weights 0..23 add up to 276, so with codes up
        // to 'Z' (90) the sum stays below 25,000.
        int checksum1 = 0;
        for (int j = 0; (j < 24); j++)
        {
            checksum1 = (checksum1 + (j * code[j]));
        }
        int checksum2 = checksum1;
        // Indexes data by character code, so data must be longer than the largest code in the
        // string. The second index, data.Length - 5k - 13, reaches data.Length - 128 at k = 23, so
        // data needs at least 128 characters.
        for (int k = 0; (k < 24); k++)
        {
            checksum2 = (
                checksum2 
                            + ((checksum1 * data[code[k]]) % data.Length)) 
                            + data[((data.Length - (k * 5)) - 13)];
        }
        if ((checksum2 % 277) != 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Accepts only ASCII A–Z. Valid upper-cases first, so lower-case input also counts here.
    /// </summary>
    bool IsAlpha(char c)
    {
        int alpha = c;
        if ((alpha >= 65) && (alpha <= 90))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Accepts ASCII digits and letters of both cases. TextEntry uses it as its input filter.
    /// </summary>
    bool IsDigit(char c)
    {
        int num = c;
        if ((((((num >= 48) && (num <= 57)) || ((num >= 65) && (num <= 90))) || ((num >= 97) && (num <= 122)))))
        {
            return true;
        }
        return false;
    }

    IEnumerator TextEntry()
    {
        // j is the index of the group currently being typed (0–4).
        int j = 0;
        while(true)
        {
            // The code is tested before this frame's keystrokes are read, so a code finished on
            // one frame is accepted on the next.
            if (Test())
            {
                string tempCode1 = "";
                int i;
                for (i = 0; (i < 5); i++)
                {
                    tempCode1 = (tempCode1 + (text[i] + ((i == 4) ? "" : "-")));
                }
                PlayerPrefs.SetString(token5, tempCode1);
                yayCrumb.Play();
                fireworks.SendMessage("Toggle", true);
                // Stops the coroutine named by token2, the same one StartCodeDialog restarts.
                StopCoroutine(token2);
                StopCoroutine("Highlight");
                title.text = token6;
                timeLeftText.text = token7;
                yield return new WaitForSeconds(0.35f);
                GUITextHighlight.Highlight(timeLeftText, 2);
                codeEnterButton.statesActiveIn[0] = 12;
                codeEnterButton.UpdatedGameState();
                cancelButton.statesActiveIn[0] = -1;
                cancelButton.UpdatedGameState();
                yield return new WaitForSeconds(5);
                fireworks.SendMessage("Toggle", false);
                yield break;
            }
            CharEnumerator itr = Input.inputString.GetEnumerator();
            while(itr.MoveNext())
            {
                char c = itr.Current;
                // Character 8 is backspace. In an empty group it first steps back one group, so
                // deletion crosses group boundaries. In an empty group 0 it does nothing.
                if ((c == 8))
                {
                    if (((text[j].Length == 0) && (j > 0)))
                    {
                        j--;
                    }
                    if ((text[j].Length > 0))
                    {
                        text[j] = text[j].Substring(0, (text[j].Length - 1));
                    }
                }
                if (IsDigit(c))
                {
                    if ((text[j].Length < 4))
                    {
                        text[j] = (text[j].ToString() + c);
                    }
                    // A fourth character advances to the next group, except in group 4. Further
                    // characters typed into a full group are ignored.
                    if (((text[j].Length >= 4) && (j < 4)))
                    {
                        j++;
                    }
                }
            }
            segments[0].text = text[0];
            segments[1].text = text[1];
            segments[2].text = text[2];
            segments[3].text = text[3];
            segments[4].text = text[4];
            // Blinks an underscore cursor in 0.66 s cycles. For example, Time.time 1.0 gives 0.34,
            // which is past 0.33, so the cursor shows. It appears only while the current group is
            // short of four characters.
            float temp = Mathf.Repeat(Time.time, 0.66f);
            if (((temp > 0.33f) && (text[j].Length < 4)))
            {
                segments[j].text = (segments[j].text + "_");
            }
            yield return null;
        }
    }

    /// <summary>
    /// Joins the groups with dashes in the same form TextEntry saves, then checks the result with
    /// Valid.
    /// </summary>
    bool Test()
    {
        string code = "";
        for (int i = 0; (i < 5); i++)
        {
            code = (code + (text[i] + ((i == 4) ? "" : "-")));
        }
        return Valid(code);
    }

    /// <summary>
    /// Redraws the remaining time once a second, each time with a half-second highlight.
    /// </summary>
    IEnumerator Highlight()
    {
        timeLeftText.text = (FormatTime(timeLeft) + token4);
        while(true)
        {
            yield return new WaitForSeconds(1);
            GUITextHighlight.Highlight(timeLeftText, 0.5f);
            timeLeftText.text = (FormatTime(timeLeft) + token4);
        }
    }

    /// <summary>
    /// Counts whole minutes by repeatedly subtracting 60, then truncates the rest to seconds. For
    /// example, 125.7 gives 2 minutes and 5 seconds, "02:05". Minutes are not capped, so 6000 gives
    /// "100:00".
    /// </summary>
    public static string FormatTime(float time)
    {
        int minutes = 0;
        int seconds = 0;
        for (; (time >= 60); time = (time - 60))
        {
            minutes++;
        }
        seconds = ((int)(time));
        string formatMin = "" + minutes;
        for (; (formatMin.Length < 2); formatMin = ("0" + formatMin))
        {
        }
        string formatSec = "" + seconds;
        for (; (formatSec.Length < 2); formatSec = ("0" + formatSec))
        {
        }
        return (formatMin + (":" + formatSec));
    }

    public void StartCodeDialog()
    {
        // Returns early when the stored code already passes Valid or the dialog is already open,
        // so the coroutines never run twice.
        if (((Valid(PlayerPrefs.GetString(token5)) == true) 
                    || (StateManager.instance.State == States.CodeBox)))
        {
            return;
        }
        // Sent to every component on this GameObject before the current state is captured.
        gameObject.SendMessage("CloseDialogsForEndGame");
        savedStateBeforeDialog = StateManager.instance.State;
        StateManager.instance.State = States.CodeBox;
        codeDialog.SetActive(true);
        codeEnterButton.statesActiveIn[0] = -1;
        codeEnterButton.UpdatedGameState();
        StartCoroutine("TextEntry");
        StartCoroutine("Highlight");
        // Stopping before starting restarts the token2 coroutine from its beginning instead of
        // running a second copy.
        StopCoroutine(token2);
        StartCoroutine(token2);
    }

    void GUIBaseCancelPressed()
    {
        // While laterText still shows token12, cancel only closes the dialog. After Countdown
        // switches laterText to token13, cancel quits the application.
        if ((laterText.text == token12))
        {
            StateManager.instance.State = savedStateBeforeDialog;
            codeDialog.SetActive(false);
            StopCoroutine("TextEntry");
            StopCoroutine("Highlight");
            nayCrumb.Play();
        }
        else
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Only closes the dialog; the accepted code was already stored by TextEntry.
    /// </summary>
    void GUIBaseCodePressed()
    {
        StateManager.instance.State = savedStateBeforeDialog;
        codeDialog.SetActive(false);
        StopCoroutine("TextEntry");
        StopCoroutine("Highlight");
    }

    IEnumerator Countdown()
    {
        while(true)
        {
            timeLeft = (timeLeft - Time.deltaTime);
            if ((timeLeft < 0))
            {
                timeLeft = 0;
                PlayerPrefs.SetInt(token9, token11);
                laterText.text = token13;
                yield break;
            }
            yield return null;
        }
    }

    void Start()
    {
        // Falls back to token3 when no time is stored. The stored time is kept only if the token9
        // flag still equals token10 and the time does not exceed token3; otherwise the trial
        // starts at zero.
        timeLeft = PlayerPrefs.GetInt(token1, token3);
        if (((PlayerPrefs.GetInt(token9, token10) == token10) 
                    && (timeLeft <= token3)))
        {
            PlayerPrefs.SetInt(token9, token10);
        }
        else
        {
            timeLeft = 0;
        }
        StartCoroutine(token8);
    }

    IEnumerator Save()
    {
        while(true)
        {
            // Saves every 20 seconds, truncated, so 12.9 is stored as 12.
            yield return new WaitForSeconds(20);
            PlayerPrefs.SetInt(token1, ((int)(timeLeft)));
        }
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt(token1, ((int)(timeLeft)));
    }

    /// <summary>
    /// Waits 0.05 s after the pause change, then restores fullscreen only on resume and only once.
    /// The yield break means the loop body runs a single time.
    /// </summary>
    IEnumerator OnApplicationPause(bool pause)
    {
        while(true)
        {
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

    void VisitDralebexPressed()
    {
        // Leaves fullscreen so the opened page can be seen. The page opens through "open" on macOS
        // and through shell execute on every other platform.
        wasFullScreen = Screen.fullScreen;
        Screen.fullScreen = false;
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            {
                Process.Start("open", "http://dralebex.example/braingames/");
                break;
            }
            default:
            {
                Process.Start(new ProcessStartInfo("http://dralebex.example/braingames/") { UseShellExecute = true });
                break;
            }
        }
        switchBack = true;
    }
}
