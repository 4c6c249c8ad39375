/*
 * Runs the pause, exit, options, new-game and end-game dialogs through handler methods named as
 * messages. Each dialog opener saves StateManager's current state and switches to a dialog state.
 * Its cancel or confirm either restores that state or quits the application. New-game choices live
 * in a NewGame object read from and written to PlayerPrefs, and confirming them sends
 * NewGameSignal. The end-game dialog fills in score texts and runs a looping highlight coroutine,
 * which is stopped by name when the dialog closes.
 */
using System.Collections;
using UnityEngine;

public class RemembranceUIManager : MonoBehaviour
{
	/// <summary>
	/// Snapshot taken when the options dialog opens. Activate applies only the full-screen flag,
	/// because the volume buttons change AudioManager directly.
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
	
	/// <summary>
	/// The difficulty starts from the last stored choice, keyed by game name, or 1 when no key
	/// exists. Activate stores it back and hands it to RemembranceManager.
	/// </summary>
	public class NewGame
	{
		public bool canQuit;
		public RemembranceManager.Difficulty difficulty;
		
		public NewGame()
		{
			difficulty = (RemembranceManager.Difficulty)PlayerPrefs.GetInt(GameNameManager.instance.gameName + "LastDifficulty", 1);
		}
		
		public void Activate()
		{
			PlayerPrefs.SetInt(GameNameManager.instance.gameName + "LastDifficulty", (int)difficulty);
			RemembranceManager.instance.m_Difficulty = difficulty;
		}
	}

	private static RemembranceUIManager s_Instance;

	public GameObject	pausedIndicator;
	
	public DialogBoxHandler	exitDialogBox;
	private States 			exitSavedStateBeforeDialog;
	
	public DialogBoxHandler	optionsDialogBox;
	public GUIText	 		soundVolumeText;
	public GUIText	 		musicVolumeText;
	public ToggleButton 	fullScreenCheckbox;
	private Options			savedOptions;
	private States			optionsSavedStateBeforeDialog;
	
	public DialogBoxHandler	newGameDialog;
	public GameObject 		quitText;
	public GameObject 		cancelText;
	public Transform 		graphContainer;
	public Transform		graphPrefab;
	public GUIText			challengeText;
	public NewGame			newGamePreferences;
	private States 			newGameSavedStateBeforeDialog;
	
	public GameObject endGameSendToAFriend;
	public DialogBoxHandler	endGameDialog;
	public GUIText newPersonalBest;
    public GUIText brainUsage;
    public GUIText stats;
    public GUIText finalScore;

	private States 			endGameSavedStateBeforeDialog;
		
	public static RemembranceUIManager instance
	{
		get
		{ 
			// If _Instance hasn't been set yet, we grab it from the scene!
			// This will only happen the first time this reference is used.
			if (s_Instance == null)
			{
				// The scene search runs only while the cached reference is null. OnApplicationQuit
				// clears it again.
				s_Instance = (RemembranceUIManager)FindObjectOfType(typeof(RemembranceUIManager));
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one RemembranceUIManager in the scene.");					
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	private void PauseButtonPressed()
	{
		PauseManager.instance.Paused = true;
		// BroadcastMessage reaches the indicator and all its children, so every child with
		// SetVisible or ResetButton reacts.
		pausedIndicator.BroadcastMessage("SetVisible", true);
		pausedIndicator.BroadcastMessage("ResetButton");
	}
	
	private void ResumeButtonPressed()
	{
		PauseManager.instance.Paused = false;
		pausedIndicator.BroadcastMessage("SetVisible", false);
	}
	
	private void ExitButtonPressed()
	{
		// The current state is saved so cancelling can restore it. Confirming quits instead, so
		// nothing is restored on that path.
		exitSavedStateBeforeDialog = StateManager.instance.State;
		PauseManager.instance.SetPaused(true, false);
		StateManager.instance.State = States.DialogBox;
		exitDialogBox.SetActive(true);
	}
	
	private void ExitDialogCancel()
	{
		exitDialogBox.SetActive(false);
		// Undoes the pause set when the dialog opened, then restores the saved state.
		PauseManager.instance.SetPaused(false, false);
		StateManager.instance.State = exitSavedStateBeforeDialog;
	}
	
	private void ExitDialogConfirm()
	{
		exitDialogBox.SetActive(false);
		Application.Quit();
	}
	
	private void OptionsButtonPressed()
	{
      // A fresh Options captures the current screen and volume settings. Only its fullScreen flag
      // is later applied on confirm.
      savedOptions = new Options();
      optionsSavedStateBeforeDialog = StateManager.instance.State;
      StateManager.instance.State = States.DialogBox;
      optionsDialogBox.SetActive(true);
  		// Syncs the volume labels and the checkbox with the captured settings so the dialog opens
  		// showing current values.
  		UpdateOptionsJunk();
	}

	private void UpdateOptionsJunk()
	{
		OptionsUpdateAudioTexts();
		fullScreenCheckbox.selected = savedOptions.fullScreen;
		fullScreenCheckbox.UpdateAppearance();
	}

	private void OptionsDialogCancel()
	{
		optionsDialogBox.SetActive(false);
		// Cancel skips savedOptions.Activate, so a toggled full-screen flag is dropped. Volume
		// steps were already applied.
		StateManager.instance.State = optionsSavedStateBeforeDialog;
	}
	
	private void OptionsDialogConfirm()
	{
		savedOptions.Activate();
		optionsDialogBox.SetActive(false);
		StateManager.instance.State = optionsSavedStateBeforeDialog;
	}

	private void OptionsSendToFriendPressed()
	{
	}

	private void OptionsMusicDecrease()
	{
		AudioManager.instance.MusicVolumeInt -= 1;
		OptionsUpdateAudioTexts();
	}
	
	private void OptionsMusicIncrease()
	{
		AudioManager.instance.MusicVolumeInt += 1;
		OptionsUpdateAudioTexts();
	}

	private void OptionsSoundDecrease()
	{
		AudioManager.instance.SoundVolumeInt -= 1;
		OptionsUpdateAudioTexts();
	}
	
	private void OptionsSoundIncrease()
	{
		AudioManager.instance.SoundVolumeInt += 1;
		OptionsUpdateAudioTexts();
	}
	
	private void OptionsUpdateAudioTexts()
	{
		// Volume levels are shown as tens of percent, so a level of 7 reads "Music Volume: 70%".
		musicVolumeText.text = "Music Volume: " + (AudioManager.instance.MusicVolumeInt * 10).ToString("0") + "%";
		soundVolumeText.text = "Sound Volume: " + (AudioManager.instance.SoundVolumeInt * 10).ToString("0") + "%";
	}
	
	private void OptionsUseFullScreenPressed()
	{
      	// Changes only the snapshot; the screen mode changes when OptionsDialogConfirm calls
      	// Activate.
      	savedOptions.fullScreen = !savedOptions.fullScreen;
	}
	
	public void StartNewGameDialog(bool canQuit)
	{
		newGameSavedStateBeforeDialog = StateManager.instance.State;
	   StateManager.instance.State = States.NewGameDialog;
		newGameDialog.SetActive(true);

		// With canQuit the dialog shows a quit label instead of cancel, and NewGameCancelPressed
		// then quits the application.
		quitText.active = canQuit;
		cancelText.active = !canQuit;
		
		newGamePreferences = new NewGame();
		newGamePreferences.canQuit = canQuit;

		// Old graph instances under the container are destroyed before a new one is created from
		// the prefab.
		foreach (Transform child in graphContainer)
		{
			Destroy(child.gameObject);
		}
		
		Transform graph = Instantiate(graphPrefab, graphContainer.position, graphContainer.rotation) as Transform;
		graph.parent = graphContainer;
		// Scale is reset after parenting so the new graph keeps unit scale under the container.
		graph.localScale = Vector3.one;
		
		UpdateChallengeText();
	}
	
	private void UpdateChallengeText()
	{
		challengeText.text = "Challenge: " + RemembranceManager.instance.GetDifficultyText(newGamePreferences.difficulty);	
	}
	
	public void StartNewGameDialog()
	{
		StartNewGameDialog(false);
	}
	
	private void NewGameCancelPressed()
	{
		StateManager.instance.State = newGameSavedStateBeforeDialog;
		newGameDialog.SetActive(false);
		
		if (newGamePreferences.canQuit)
			Application.Quit();
	}
	
	private void NewGameConfirmPressed()
	{
       // The state moves to BlockingAnimation rather than back to the saved state. The receiver of
       // NewGameSignal on this GameObject takes over from here.
       StateManager.instance.State = States.BlockingAnimation;
       newGameDialog.SetActive(false);
       newGamePreferences.Activate();
		//now send message to trigger new game
		gameObject.SendMessage("NewGameSignal");		
	}
	
	private void NewGameDifficultyIncrease()
	{
		// Increase and decrease behave the same: Normal becomes Hard, and any other value becomes
		// Normal.
		if (newGamePreferences.difficulty == RemembranceManager.Difficulty.Normal)
			newGamePreferences.difficulty = RemembranceManager.Difficulty.Hard;
		else
			newGamePreferences.difficulty = RemembranceManager.Difficulty.Normal;
			
		UpdateChallengeText();
	}
	
	private void NewGameDifficultyDecrease()
	{
		if (newGamePreferences.difficulty == RemembranceManager.Difficulty.Normal)
			newGamePreferences.difficulty = RemembranceManager.Difficulty.Hard;
		else
			newGamePreferences.difficulty = RemembranceManager.Difficulty.Normal;
			
		UpdateChallengeText();
	}
	
	public void StartEndGameDialog()
	{
		endGameSavedStateBeforeDialog = StateManager.instance.State;
       	StateManager.instance.State = States.EndGameDialog;
		endGameDialog.SetActive(true);
		
		// Outside the OS X editor and player, the send-to-a-friend object and its children are
		// deactivated.
		if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.OSXPlayer)
		{
			//send to a friend doesn't work
			endGameSendToAFriend.SetActiveRecursively(false);
		}

		stats.text = 	"Challenge: " + RemembranceManager.instance.GetDifficultyText(RemembranceManager.instance.m_Difficulty) +
						"\n" +
						"Mismatches: " + RemembranceManager.instance.Mismatches.ToString("N0");

		float bonus = RemembranceManager.instance.lastBrainBonus;
		// Only positive bonuses get an explicit "+"; negative ones keep their own minus sign. For
		// example, 2.5 shows "+2.5%".
		brainUsage.text = "Brain Usage: " + (bonus > 0 ? "+" : "") + bonus.ToString("N1") + "%";

		finalScore.text = "Final Time: " + Timex.FormatTime(RemembranceManager.instance.GameTime) + "\n   = " + RemembranceManager.instance.lastScore.ToString("N0");

		// A WasBestScore flag of 1 shows the best-score message. Otherwise the gap is BestScore
		// minus LastScore, so 1200 and 1000 give "Only 200 points from personal best!".
		string personalBestMottoToShow = PlayerPrefs.GetInt(GameNameManager.instance.gameName + "WasBestScore", 0) == 1 ? "New Personal Best!" : "Only " + (PlayerPrefs.GetInt(GameNameManager.instance.gameName + "BestScore") - PlayerPrefs.GetInt(GameNameManager.instance.gameName + "LastScore")).ToString("N0") + " points\nfrom personal best!";
		newPersonalBest.guiText.text = personalBestMottoToShow;

  		// Started by name so EndDialogConfirm and EndDialogCancel can stop it by the same string.
  		StartCoroutine("HighlightEndGameDialog");
	}

	/// <summary>
	/// Each loop waits 2.66 seconds in total, highlighting the best-score line, then the final
	/// score and then brain usage. Highlight durations can outlast the waits, so highlights
	/// overlap.
	/// </summary>
	IEnumerator HighlightEndGameDialog()
	{
		while (true)
		{
			yield return new WaitForSeconds(1.0f);
			GUITextHighlight.Highlight(newPersonalBest, 2.0f);
			yield return new WaitForSeconds(DIALOG_HIGHLIGHT_START);
			GUITextHighlight.Highlight(finalScore, DIALOG_HIGHLIGHT_TIME - DIALOG_HIGHLIGHT_START);
			yield return new WaitForSeconds(DIALOG_HIGHLIGHT_START);
			GUITextHighlight.Highlight(brainUsage, 2.0f);
			yield return new WaitForSeconds(1.0f);
		}
	}

    const float DIALOG_HIGHLIGHT_START = 0.33f;
    /// <summary>
    /// Equals 1.66, so the final score highlight lasts 1.33 seconds.
    /// </summary>
    const float DIALOG_HIGHLIGHT_TIME = DIALOG_HIGHLIGHT_START + DIALOG_HIGHLIGHT_START + 1.0f;

	IEnumerator EndDialogConfirm()
	{
		endGameDialog.SetActive(false);
		StopCoroutine("HighlightEndGameDialog");
		// The saved state is restored only after a 0.2 second wait.
		yield return new WaitForSeconds(0.2f);
        StateManager.instance.State = endGameSavedStateBeforeDialog;
	}

	void EndDialogCancel()
	{
		StopCoroutine("HighlightEndGameDialog");
		Application.Quit();
	}

	/// <summary>
	/// Closes each open dialog through its own handler. If the new-game dialog was opened with
	/// canQuit, this quits the application.
	/// </summary>
	public void CloseDialogsForEndGame()
	{
		if (newGameDialog.Active) NewGameCancelPressed();
		if (optionsDialogBox.Active) OptionsDialogCancel();
		if (endGameDialog.Active) StartCoroutine(EndDialogConfirm());
	}
}
