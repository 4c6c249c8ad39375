/*
 * Drives the exit, options, new-game, scores and end-game dialogs plus pause, each opened by a
 * button message. Opening a dialog records StateManager's state, switches to a dialog state and
 * shows its DialogBoxHandler; closing hides the box and writes the recorded state back, so each
 * close must follow its open. The scores and end-game flows close one dialog, wait 0.2 s, then
 * open the next. Options and NewGame hold pending choices until confirm.
 */
using UnityEngine;
using System.Collections;

public class ReactionUIManager : MonoBehaviour {
    private static ReactionUIManager s_Instance;

    //Exit game element
    public DialogBoxHandler exitDialogBox;
    States exitSavedStateBeforeDialog;

	//Pause elements
	public GameObject pausedIndicator;
	
	//Options element
	public DialogBoxHandler optionsDialogBox;
	public GUIText soundVolumeText;
	public GUIText musicVolumeText;
	public ToggleButton fullScreenCheckbox;
	Options savedOptions;
	States optionsSavedStateBeforeDialog;

	//New Game Element
	public DialogBoxHandler newGameDialog;
	public GameObject quitText;
	public GameObject cancelText;
	public GUIText courseStats;
	public GUIText courseDescription;
	States newGameSavedStateBeforeDialog;
	public NewGame newGamePreferences;

	//Score Element
	public DialogBoxHandler scoresDialog;
	public Transform graphPrefab;
	public Transform graphContainer;
	States scoresSavedStateBeforeDialog;

	//End Game Elements
	public GameObject endGameSendToAFriend;
	public DialogBoxHandler endGameDialog;
	public GUIText newPersonalBest;
	public GUIText brainUsage;
	public GUIText stats;
	public GUIText finalScore;
	States endGameSavedStateBeforeDialog;

	/// <summary>
	/// Snapshot taken when the options dialog opens: it copies the current volumes and full-screen
	/// flag, but Activate applies only the full-screen flag, since the volume buttons write to
	/// AudioManager at once.
	/// </summary>
	public class Options {
		public float soundVolume;
		public float musicVolume;
		public bool fullScreen;
		public Options() {
			soundVolume = AudioManager.instance.SoundVolume;
			musicVolume = AudioManager.instance.MusicVolume;
			fullScreen = Screen.fullScreen;
		}
		
		public void Activate() {
			Screen.fullScreen = fullScreen;
		}
	}
	/// <summary>
	/// Pending new-game choice, seeded from the course index stored in PlayerPrefs under the game
	/// name (0 if none is stored); Activate hands it to ReactionManager and stores it back.
	/// </summary>
	public class NewGame {
		public bool canQuit;
		public int courseSelection;
		public NewGame() {
			courseSelection = PlayerPrefs.GetInt(GameNameManager.instance.gameName + "CourseSelection");
		}
		public void Activate() {
			ReactionManager.instance.courseSelection = courseSelection;
			PlayerPrefs.SetInt(GameNameManager.instance.gameName + "CourseSelection", courseSelection);
		}
	}
	
	/// <summary>
	/// Finds the scene's ReactionUIManager on first use and caches it; if none exists it logs and
	/// returns null, so every later access searches again.
	/// </summary>
	public static ReactionUIManager instance {
	    get {
	        if (s_Instance == null) {
	            s_Instance = FindObjectOfType(typeof(ReactionUIManager)) as ReactionUIManager;
	            
	            if (s_Instance == null) {
	                Debug.Log("Error: There needs to be exactly one ReactionUIManager in the scene.");
	            }
	        }
	
	        return s_Instance;
	    }
	}
	
	// it calls that if Unity is shutting down to help avoid calls to the instance after it is destroyed.	
	void OnApplicationQuit() {
	    s_Instance = null;
	}
	void ExitButtonPressed() {
		exitSavedStateBeforeDialog = StateManager.instance.State;
		PauseManager.instance.SetPaused (true, false);
		StateManager.instance.State = States.DialogBox;
		exitDialogBox.SetActive(true);
	}
	
	void ExitDialogCancel() {
		exitDialogBox.SetActive(false);
		PauseManager.instance.SetPaused (false, false);
		StateManager.instance.State = exitSavedStateBeforeDialog;
	}
	void ExitDialogConfirm() {
		Application.Quit();
		exitDialogBox.SetActive(false);
	}
	void PauseButtonPressed() {
		PauseManager.instance.Paused = true;
		 
		pausedIndicator.BroadcastMessage ("SetVisible", true);
		pausedIndicator.BroadcastMessage ("ResetButton");
	}
	void ResumeButtonPressed() {
		PauseManager.instance.Paused = false;
		pausedIndicator.BroadcastMessage ("ResetButton");
		pausedIndicator.BroadcastMessage ("SetVisible", false);
	}
	void OptionsButtonPressed() {
		savedOptions = new Options();
		optionsSavedStateBeforeDialog = StateManager.instance.State;
		StateManager.instance.State = States.DialogBox;
		optionsDialogBox.SetActive (true);
		UpdateOptionsJunk ();
	}
	void UpdateOptionsJunk() {
		OptionsUpdateAudioTexts ();
		fullScreenCheckbox.selected = savedOptions.fullScreen;
		fullScreenCheckbox.UpdateAppearance ();
	}
	/// <summary>
	/// Only restores the state and hides the box; volume changes made while it was open stay in
	/// AudioManager, and the unconfirmed full-screen toggle is never applied.
	/// </summary>
	void OptionsDialogCancel() {
		optionsDialogBox.SetActive (false);
		StateManager.instance.State = optionsSavedStateBeforeDialog;
	}
	void OptionsDialogConfirm() {
		optionsDialogBox.SetActive (false);
		savedOptions.Activate ();
		StateManager.instance.State = optionsSavedStateBeforeDialog;
	}
	void OptionsMusicDecrease() {
		AudioManager.instance.MusicVolumeInt -= 1;
		OptionsUpdateAudioTexts ();
	}
	void OptionsMusicIncrease() {
		AudioManager.instance.MusicVolumeInt += 1;
		OptionsUpdateAudioTexts ();
	}
	void OptionsSoundDecrease() {
		AudioManager.instance.SoundVolumeInt -= 1;
		OptionsUpdateAudioTexts ();
	}
	void OptionsSoundIncrease() {
		AudioManager.instance.SoundVolumeInt += 1;
		OptionsUpdateAudioTexts ();
	}
	void OptionsUpdateAudioTexts() {
		// Volumes show in steps of ten percent, e.g. an integer volume of 7 reads "Music Volume:
		// 70%".
		musicVolumeText.text = "Music Volume: "+(AudioManager.instance.MusicVolumeInt*10)+"%";
		soundVolumeText.text = "Sound Volume: "+(AudioManager.instance.SoundVolumeInt*10)+"%";
	}
	void OptionsUseFullScreenPressed() {
		// Only flips the pending flag; Screen.fullScreen changes in OptionsDialogConfirm via
		// Activate.
		savedOptions.fullScreen = !savedOptions.fullScreen;
	}
	
	public void StartNewGameDialog(bool canQuit) {
		newGameSavedStateBeforeDialog = StateManager.instance.State;
		StateManager.instance.State = States.NewGameDialog;
		newGameDialog.SetActive (true);
		quitText.active = canQuit;
		cancelText.active = !canQuit;
		newGamePreferences = new NewGame();
		newGamePreferences.canQuit = canQuit;
		UpdateNewGameText ();
	}
	public void StartNewGameDialog() {
		StartNewGameDialog (false);
	}
	void NewGameCancelPressed() {
		StateManager.instance.State = newGameSavedStateBeforeDialog;
		newGameDialog.SetActive (false);
		// When the dialog was opened with canQuit, cancelling also quits the application, after
		// the state restore and hide above.
		if (newGamePreferences.canQuit) Application.Quit ();
	}
	void NewGameConfirmPressed() {
		// The state becomes BlockingAnimation rather than the saved one, and the course choice is
		// applied before DisposeCurrentGame is sent to this GameObject's components.
		StateManager.instance.State = States.BlockingAnimation;
		newGameDialog.SetActive(false);
		newGamePreferences.Activate ();
		gameObject.SendMessage ("DisposeCurrentGame");
	}
	void NewGameNextCoursePressed() {
		newGamePreferences.courseSelection ++;
		// Wraps forward: with 4 courses, index 3 becomes 4 and then 0.
		if (newGamePreferences.courseSelection >= ReactionLevelManager.instance.NumberOfCourses) newGamePreferences.courseSelection = 0;
		UpdateNewGameText ();
	}
	void NewGamePreviousCoursePressed() {
		newGamePreferences.courseSelection --;
		// Wraps backward: index 0 becomes -1 and then NumberOfCourses - 1, e.g. 3 with 4 courses.
		if (newGamePreferences.courseSelection < 0) newGamePreferences.courseSelection = ReactionLevelManager.instance.NumberOfCourses -1;
		UpdateNewGameText ();
	}
	void UpdateNewGameText() {
		// Clamps here too, since a selection read from PlayerPrefs may lie outside the current
		// course count.
		if (newGamePreferences.courseSelection >= ReactionLevelManager.instance.NumberOfCourses) newGamePreferences.courseSelection = 0;
		if (newGamePreferences.courseSelection < 0) newGamePreferences.courseSelection = ReactionLevelManager.instance.NumberOfCourses-1;
		
		ReactionLevelManager.Course course = ReactionLevelManager.instance.GetCourse (newGamePreferences.courseSelection);
		// A stored best of 0, the default when none is saved, is shown as N/A.
		int personalBest = PlayerPrefs.GetInt(GameNameManager.instance.gameName + "PersonalBest" + course.name, 0);
		
		courseDescription.text = course.description;
		courseStats.text = course.name + 
			"\nLevels: " + course.numberOfLevels.ToString("N0") + 
			"\nCourse Par: " + course.coursePar + 
			"\nDifficulty: " + (course.difficulty*100f).ToString("N0") + "%" +
			"\nPersonal Best: " + (personalBest==0? "N/A": personalBest.ToString("N0") + " Shots");
	}
	IEnumerator ScoresButtonPressed() {
		// When opened from the new-game dialog, that dialog is closed and its saved state restored
		// first, so the snapshot below records the state from before either dialog instead of
		// NewGameDialog.
		if (StateManager.instance.State == States.NewGameDialog) {
			StateManager.instance.State = newGameSavedStateBeforeDialog;
			newGameDialog.SetActive(false);
			yield return new WaitForSeconds (0.2f);
		}
		scoresSavedStateBeforeDialog = StateManager.instance.State;
		//gen graph
		foreach (Transform child in graphContainer) Destroy (child.gameObject);
		Transform newGraph = Instantiate(graphPrefab, graphContainer.position, graphContainer.rotation) as Transform;
		newGraph.parent = graphContainer;
		newGraph.localScale = Vector3.one;
		StateManager.instance.State = States.ScoresDialog;
		scoresDialog.SetActive(true);
	}
	void ScoresDonePressed () {
		scoresDialog.SetActive(false);
		StateManager.instance.State = scoresSavedStateBeforeDialog;
	}
	IEnumerator ScoresNewGamePressed() {
		StateManager.instance.State = scoresSavedStateBeforeDialog;
		scoresDialog.SetActive(false);
		yield return new WaitForSeconds (0.2f);
		// canQuit is true only when neither the scores dialog nor the last new-game dialog was
		// opened from States.Playing.
		StartNewGameDialog (newGameSavedStateBeforeDialog != States.Playing && scoresSavedStateBeforeDialog != States.Playing);
	}
	
	public void CloseDialogsForEndGame() {
		if (scoresDialog.Active) ScoresDonePressed();
		if (newGameDialog.Active) NewGameCancelPressed();
		if (optionsDialogBox.Active) OptionsDialogCancel();
		// The end-game dialog closes through its coroutine, which stops the highlight loop at once
		// and restores its saved state 0.2 s later.
		if (endGameDialog.Active) StartCoroutine("EndDialogConfirm");
	}
	
	public void StartEndGameDialog() {
		CloseDialogsForEndGame();
		endGameSavedStateBeforeDialog = StateManager.instance.State;
		StateManager.instance.State = States.EndGameDialog;
		endGameDialog.SetActive (true);
		// The send-to-a-friend element stays only on the macOS editor and player; on every other
		// platform it and its children are deactivated.
		if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.OSXPlayer) endGameSendToAFriend.SetActiveRecursively(false);
		stats.text = "Course Played: " + ReactionManager.instance.course.name + 
		"\n Total Shots: " + ReactionManager.instance.TotalShots.ToString("N0") + 
		"\n  Pars: " + ReactionManager.instance.pars.ToString("N0") + 
		", Birdies: " + ReactionManager.instance.birdies.ToString("N0") + 
		", Eagles: " + ReactionManager.instance.eagles.ToString("N0") + 
		"\n Course Par: " + ReactionManager.instance.course.coursePar.ToString("N0") +
		"\n Course Difficulty: " + (ReactionManager.instance.course.difficulty*100f).ToString("N0") + "%";
		finalScore.text = "Final Score: " + ReactionManager.instance.lastScore.ToString("N0");
		float brainBonus = ReactionManager.instance.lastBrainBonus;
		// Only a positive bonus gets a "+"; a negative one such as -2.5 shows its own "-2.5%".
		brainUsage.text = "Brain Usage: " + (brainBonus>0? "+": "") + brainBonus.ToString("N1") + "%";
		// A WasBestScore other than 1 shows the gap BestScore minus LastScore, e.g. 12,000 -
		// 11,500 gives "Only 500 points from personal best!".
		string personalBest =  (PlayerPrefs.GetInt(GameNameManager.instance.gameName + "WasBestScore", 0) != 1? 
			"Only " + (PlayerPrefs.GetInt(GameNameManager.instance.gameName + "BestScore")-PlayerPrefs.GetInt(GameNameManager.instance.gameName + "LastScore")).ToString("N0") + " points\nfrom personal best!":
			"New Personal Best!");
		newPersonalBest.guiText.text = personalBest;
		// Started by name so the string form of StopCoroutine in the two close coroutines can stop
		// it.
		StartCoroutine ("HighlightEndGameDialog");
	}
	IEnumerator HighlightEndGameDialog() {
		// Runs until stopped, one cycle every 2.66 s (1 + 0.33 + 0.33 + 1).
		while (true) {
			yield return new WaitForSeconds (1.0f);
			GUITextHighlight.Highlight (newPersonalBest, 2.0f);
			yield return new WaitForSeconds (0.33f);
			GUITextHighlight.Highlight (finalScore, 1.33f);
			yield return new WaitForSeconds (0.33f);
			GUITextHighlight.Highlight (brainUsage, 2.0f);
			yield return new WaitForSeconds (1.0f);
		}
	}
	IEnumerator EndDialogConfirm() {
		StopCoroutine ("HighlightEndGameDialog");
		endGameDialog.SetActive (false);
		yield return new WaitForSeconds (0.2f);
		StateManager.instance.State = endGameSavedStateBeforeDialog;
	}
	IEnumerator EndDialogScores() {
		StopCoroutine ("HighlightEndGameDialog");
		endGameDialog.SetActive (false);
		yield return new WaitForSeconds (0.2f);
		StateManager.instance.State = endGameSavedStateBeforeDialog;
		// Scores opens after the end-game state is restored, so ScoresButtonPressed records that
		// state for its own close.
		StartCoroutine ("ScoresButtonPressed");
	}
}
