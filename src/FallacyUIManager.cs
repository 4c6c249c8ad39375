/*
 * Runs the game's modal dialogs: exit, options, new game and end game. Opening a dialog saves the
 * current StateManager state, switches to a dialog state and shows its DialogBoxHandler. Its
 * cancel or confirm handler hides the box and restores that state, except new-game confirm, which
 * moves to BlockingAnimation. The options and new-game dialogs edit snapshot objects (Options,
 * NewGame) that are applied only on confirm; the quiz choice is also persisted to PlayerPrefs
 * under keys prefixed with the game name. The end-game dialog fills its texts from FallacyManager,
 * ScoreManager and PlayerPrefs, then highlights them in turn from a coroutine.
 */
using UnityEngine;
using System.Collections;

public class FallacyUIManager : MonoBehaviour
{
    /// <summary>
    /// Cached singleton: OnEnable and OnDisable keep it pointing at the enabled instance, and the
    /// getter searches the scene only while it is null, logging and returning null if none exists.
    /// </summary>
    static FallacyUIManager s_Instance = null;
    public static FallacyUIManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(FallacyUIManager)) as FallacyUIManager;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one FallacyUIManager in the scene.");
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
    
    public DialogBoxHandler exitDialogBox = null;
    private States exitSavedStateBeforeDialog;
    
    void ExitButtonPressed()
    {
        // Saved before switching to DialogBox so that cancelling can put the game back exactly
        // where it was; the game is also paused while the box is up.
        exitSavedStateBeforeDialog = StateManager.instance.State;
        PauseManager.instance.SetPaused(true, false);
        StateManager.instance.State = States.DialogBox;
        exitDialogBox.SetActive(true);
    }
    
    void ExitDialogCancel()
    {
        exitDialogBox.SetActive(false);
        // Undoes the pause set in ExitButtonPressed, then restores the saved state.
        PauseManager.instance.SetPaused(false, false);
        StateManager.instance.State = exitSavedStateBeforeDialog;
    }
    
    void ExitDialogConfirm()
    {
        exitDialogBox.SetActive(false);
        Application.Quit();
    }
    
    public DialogBoxHandler optionsDialogBox = null;
    public GUIText soundVolumeText = null;
    public GUIText musicVolumeText = null;
    public ToggleButton fullScreenCheckbox = null;
    
    /// <summary>
    /// Snapshot of the settings taken when the options dialog opens; Activate writes the
    /// full-screen flag to Screen.
    /// </summary>
    public class Options
    {
        public float soundVolume;
        public float musicVolume;
        public bool fullScreen;
        
        public Options()
        {
            soundVolume = AudioManager.instance.SoundVolume;
            musicVolume = AudioManager.instance.MusicVolume;
			fullScreen = Screen.fullScreen;
        }
		
		public void Activate()
		{
			Screen.fullScreen = fullScreen;
		}
    }
    
    Options savedOptions;
    private States optionsSavedStateBeforeDialog;
    
    void OptionsButtonPressed()
    {
        // A fresh snapshot each time, so a full-screen toggle from a cancelled session does not
        // carry over.
        savedOptions = new Options();
        optionsSavedStateBeforeDialog = StateManager.instance.State;
        StateManager.instance.State = States.DialogBox;
        optionsDialogBox.SetActive(true);
        UpdateOptionsJunk();
    }
    
    void UpdateOptionsJunk()
    {
        OptionsUpdateAudioTexts();
        // The checkbox shows the snapshot's flag, which matches Screen.fullScreen at the moment
        // the dialog opens.
        fullScreenCheckbox.selected = savedOptions.fullScreen;
        fullScreenCheckbox.UpdateAppearance();
    }
    
    void OptionsDialogCancel()
    {
        optionsDialogBox.SetActive(false);
        StateManager.instance.State = optionsSavedStateBeforeDialog;
    }
    
    void OptionsDialogConfirm()
    {
        savedOptions.Activate();
        optionsDialogBox.SetActive(false);
        StateManager.instance.State = optionsSavedStateBeforeDialog;
    }
    
    void OptionsSendToFriendPressed()
    {
        
    }
    
    void OptionsMusicDecrease()
    {
        // Volume buttons change AudioManager at once rather than going through savedOptions, so
        // they take effect without confirming; the label is refreshed afterwards.
        AudioManager.instance.MusicVolumeInt -= 1;
        OptionsUpdateAudioTexts();
    }
    void OptionsMusicIncrease()
    {
        AudioManager.instance.MusicVolumeInt += 1;
        OptionsUpdateAudioTexts();
    }
    void OptionsSoundDecrease()
    {
        AudioManager.instance.SoundVolumeInt -= 1;
        OptionsUpdateAudioTexts();
    }
    void OptionsSoundIncrease()
    {
        AudioManager.instance.SoundVolumeInt += 1;
        OptionsUpdateAudioTexts();
    }
    
    void OptionsUpdateAudioTexts()
    {
        // The integer volumes are shown times ten as a percentage, e.g. MusicVolumeInt 7 reads
        // "Music Volume: 70%".
        musicVolumeText.text = "Music Volume: " + (AudioManager.instance.MusicVolumeInt * 10) + "%";
        soundVolumeText.text = "Sound Volume: " + (AudioManager.instance.SoundVolumeInt * 10) + "%";
    }
    
    void OptionsUseFullScreenPressed()
    {
        // Only the snapshot flips here; Screen changes when OptionsDialogConfirm calls Activate.
        savedOptions.fullScreen = !savedOptions.fullScreen;
    }
    
    public DialogBoxHandler newGameDialog = null;
    public GameObject quitText = null;
    public GameObject cancelText = null;
    private States newGameSavedStateBeforeDialog;
    
    public Transform graphContainer = null;
    public Transform graphPrefab = null;
    public GUIText acedQuizzes = null;
    
    public GUIText quizSelectionText = null;
    
    /// <summary>
    /// Pending new-game choices; canQuit is set by StartNewGameDialog.
    /// </summary>
    public class NewGame
    {
        public bool canQuit;
        
        public int quizSelection;

        public NewGame()
        {
            // A missing key reads as 0, and the stored value is clamped into the quiz list, e.g. a
            // saved 12 with 10 quizzes becomes 9.
            quizSelection = Mathf.Clamp(PlayerPrefs.GetInt(GameNameManager.instance.gameName + "QuizSelection"), 0, FallacyData.instance.Quizzes.Length - 1);
        }
        
        public void Activate()
        {
            // Persisting the choice makes the next new-game dialog start on the same quiz.
            FallacyManager.instance.QuizSelection = quizSelection;
            
            PlayerPrefs.SetInt(GameNameManager.instance.gameName + "QuizSelection", quizSelection);
        }
    }
    
    public NewGame newGamePreferences;
    
    /// <summary>
    /// With canQuit true, the cancel button is labelled as quit and NewGameCancelPressed exits the
    /// application.
    /// </summary>
    public void StartNewGameDialog(bool canQuit)
    {
        newGameSavedStateBeforeDialog = StateManager.instance.State;
        StateManager.instance.State = States.NewGameDialog;
        newGameDialog.SetActive(true);
        quitText.active = canQuit;
        cancelText.active = !canQuit;
        
        newGamePreferences = new NewGame();
        newGamePreferences.canQuit = canQuit;
        
        // Old graphs are destroyed before a new one is instantiated, so reopening the dialog does
        // not stack graphs in the container.
        foreach(Transform child in graphContainer)
            Destroy(child.gameObject);
        
        Transform graph = Instantiate(graphPrefab, graphContainer.position, graphContainer.rotation) as Transform;
        graph.parent = graphContainer;
        // Assigning a parent keeps the world scale, so the local scale is reset to one to match
        // the container.
        graph.localScale = Vector3.one;
        
        UpdateNewGameText();
        UpdateAcedQuizzesText();
        
        FallacyManager.instance.StopAttract();
    }
    
    public void StartNewGameDialog()
    {
        StartNewGameDialog(false);
    }
    
    void NewGameCancelPressed()
    {
        // The state is restored before the optional quit, so a plain cancel returns to the
        // previous state.
        StateManager.instance.State = newGameSavedStateBeforeDialog;
        newGameDialog.SetActive(false);
        
        if(newGamePreferences.canQuit)
            Application.Quit();
    }
    
    void NewGameConfirmPressed()
    {
        // Confirm goes to BlockingAnimation instead of the saved state, then applies and persists
        // the chosen quiz.
        StateManager.instance.State = States.BlockingAnimation;
        newGameDialog.SetActive(false);
        newGamePreferences.Activate();
    }
    
    void NewGameNextQuizPressed()
    {
        // Wraps forward: with 5 quizzes, 4 becomes 5 and then 0.
        newGamePreferences.quizSelection++;
        if(newGamePreferences.quizSelection >= FallacyData.instance.Quizzes.Length)
            newGamePreferences.quizSelection = 0;
        UpdateNewGameText();
    }
    
    void NewGamePreviousQuizPressed()
    {
        // Wraps backward: 0 becomes -1 and then 4 with 5 quizzes.
        newGamePreferences.quizSelection--;
        if(newGamePreferences.quizSelection < 0)
            newGamePreferences.quizSelection = FallacyData.instance.Quizzes.Length - 1;
        UpdateNewGameText();
    }
    
    /// <summary>
    /// Lists the 1-based numbers of quizzes whose "Aced" key equals 1, e.g. quizzes 0 and 2 give
    /// "Quizzes Aced: 1, 3". An indented line break follows the ninth entry's comma.
    /// </summary>
    void UpdateAcedQuizzesText()
    {
        acedQuizzes.text = "Quizzes Aced: ";
        int numAced = 0;
        for(int i = 0; i < FallacyData.instance.Quizzes.Length; i++)
        {
            if(PlayerPrefs.GetInt(GameNameManager.instance.gameName + "Quiz" + i + "Aced") == 1)
            {
                if(numAced != 0)
                    acedQuizzes.text += ", ";
                if(numAced == 9)
                    acedQuizzes.text += "\n  ";
                acedQuizzes.text += (i + 1).ToString("N0");
                numAced++;
            }
        }
        
        if(numAced == 0)
            acedQuizzes.text = "Quizzes Aced: None Yet!";
    }
    
    void UpdateNewGameText()
    {
        // Shows the 1-based number and the title, e.g. selection 0 reads "#1: " followed by the
        // first quiz's title.
        quizSelectionText.text = "#" + (newGamePreferences.quizSelection + 1).ToString("N0") + ": " + FallacyData.instance.Quizzes[newGamePreferences.quizSelection].Title;
    }
    
    public DialogBoxHandler endGameDialog = null;
    public GameObject endGameSendToAFriend = null;
    public GUIText newPersonalBest = null;
    public GUIText brainUsage = null;
    public GUIText stats = null;
    public GUIText finalScore = null;
    private States endGameSavedStateBeforeDialog;
    
    public void StartEndGameDialog()
    {
        endGameSavedStateBeforeDialog = StateManager.instance.State;
        StateManager.instance.State = States.EndGameDialog;
        endGameDialog.SetActive(true);
        
        // On anything but OS X the send-to-friend object and its children are deactivated.
        if(Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.OSXPlayer)
            endGameSendToAFriend.SetActiveRecursively(false);
        
        stats.text = "Quiz Number: " + (FallacyManager.instance.QuizSelection + 1) +
            "\nCorrect: " + FallacyManager.instance.CorrectAnswers + "/" + FallacyManager.instance.TotalQuestions;
        
        float brainBonus = FallacyManager.instance.lastBrainBonus;
        // A plus sign is added only for positive values, since negatives already format with a
        // minus, e.g. 12.5 gives "+12.5%" and -4 gives "-4.0%".
        brainUsage.text = "Brain Usage: " + ((brainBonus > 0)?"+":"") + brainBonus.ToString("N1") + "%";
        
        finalScore.text = "Final Score: " + ScoreManager.instance.Score.ToString("N0");
        
        // Checked in order: full marks show "Aced!", otherwise the WasBestScore flag shows "New
        // Personal Best!", otherwise the gap BestScore minus LastScore, e.g. 1200 and 950 give
        // "Only 250 points".
        string personalBestMottoToShow = (FallacyManager.instance.CorrectAnswers == FallacyManager.instance.TotalQuestions)?"Aced!":
            (PlayerPrefs.GetInt(GameNameManager.instance.gameName + "WasBestScore", 0) == 1)?"New Personal Best!":
                "Only " + (PlayerPrefs.GetInt(GameNameManager.instance.gameName + "BestScore") - PlayerPrefs.GetInt(GameNameManager.instance.gameName + "LastScore"))
                .ToString("N0") + " points\nfrom personal best!";
        newPersonalBest.guiText.text = personalBestMottoToShow;
        
        // Started by name so that the string-based StopCoroutine calls in EndDialogConfirm and
        // EndDialogCancel can stop it.
        StartCoroutine("HighlightEndGameDialog");
    }
    
    /// <summary>
    /// Staggers the highlights: one second after opening the personal-best line, then after 0.33 s
    /// the final score, then after a further 0.33 s the brain usage.
    /// </summary>
    IEnumerator HighlightEndGameDialog()
    {
        yield return new WaitForSeconds(1);
        
        GUITextHighlight.Highlight(newPersonalBest, 2);
        yield return new WaitForSeconds(0.33f);
        
        GUITextHighlight.Highlight(finalScore, 1.33f);
        yield return new WaitForSeconds(0.33f);
        
        GUITextHighlight.Highlight(brainUsage, 2);
        yield return new WaitForSeconds(1);
    }
    
    /// <summary>
    /// The dialog hides at once, and the saved state comes back 0.2 seconds later.
    /// </summary>
    IEnumerator EndDialogConfirm()
    {
        StopCoroutine("HighlightEndGameDialog");
        endGameDialog.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        StateManager.instance.State = endGameSavedStateBeforeDialog;
    }
    
    void EndDialogCancel()
    {
        StopCoroutine("HighlightEndGameDialog");
        Application.Quit();
    }
    
    /// <summary>
    /// New-game cancel may quit the application if that dialog was opened with canQuit; the
    /// end-game dialog is confirmed rather than cancelled, so it restores state instead of
    /// quitting.
    /// </summary>
    public void CloseDialogsForEndGame()
    {
        if(newGameDialog.Active)
            NewGameCancelPressed();
        
        if(optionsDialogBox.Active)
            OptionsDialogCancel();
        
        if(endGameDialog.Active)
            StartCoroutine(EndDialogConfirm());
    }
}
