using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

/// <summary>
/// SudokuUIManager:
/// 
/// This singleton object is in charge of managing all UI interactions
/// in the Sudoku app. It listens for the messages that Menu Items will
/// send when they are clicked, and then decides how to update the
/// various parts of the UI to reflect the change in the application.
/// Since all UI modifications are its responsibility, it must be kept
/// abreast of the state of the program at any given time.
/// </summary>

public class SudokuUIManager : MonoBehaviour {
	
	/// <summary>
	/// Private members.
	/// </summary>
	private static SudokuUIManager	s_Instance;
	
	/// <summary>
	/// Public data members.
	/// </summary>
	// Exit Dialog elements.
	public DialogBoxHandler			exitDialogBox;
	private States					exitSavedStateBeforeDialog;	
	
	public GameObject				pausedIndicator;
	
	// Options Dialog elements.
	public DialogBoxHandler			optionsDialogBox;
	public GUIText					soundVolumeText;
	public GUIText					musicVolumeText;
	public ToggleButton				highlightGuidesCheckbox;
	public Button					eraseMarksButton;
	public ToggleButton				fullScreenCheckbox;
	private Options					savedOptions;
	private States					optionsSavedStateBeforeDialog;
	
	// New Game Dialog elements.
	public DialogBoxHandler			newGameDialog;
	public GUIText					difficultyText;
	public GUIText					challengeText;
	public GameObject				savedGamePresentSet;
	public GameObject				savedGameNotPresentSet;
	public GameObject				quitText;
	public GameObject				cancelText;
	public ToggleButton				allowHintsButton;
	public ToggleButton				showErrorsButton;
	public ToggleButton				autoMarkButton;
	private States					newGameSavedStateBeforeDialog;
	public NewGame					newGamePreferences;

	// End Game Dialog elements.
	public GameObject				endGameSendToAFriend;
	public DialogBoxHandler			endGameDialog;
	public GameObject				newPersonalBest;
	public GUIText					brainUsage;
	public GUIText					stats;
	public GUIText					finalScore;
	private States					endGameSavedStateBeforeDialog;

	// Scores Dialog elements.
	public DialogBoxHandler			scoresDialog;
	public Transform				graphPrefab;
	public Transform				graphContainer;
	private States					scoresSavedStateBeforeDialog;
	
	
	/// <summary>
	/// Static properties.
	/// </summary>
	public static SudokuUIManager instance
	{
	    get
	    {
	        if (s_Instance == null)
	        {
	            // Get the instance the first time it's requested.
	            s_Instance = (SudokuUIManager)FindObjectOfType(typeof(SudokuUIManager));
	            
	            // If the scene doesn't have one, complain.
	            if (s_Instance == null)
	            {
	                Debug.Log("Error: There needs to be exactly one SudokuUIManager in the scene.");
	            }
	        }
	
	        return s_Instance;
	    }
	}
	
	
	/// <summary>
	/// Unity script interface.
	/// </summary>
	void Awake () {
		s_Instance = this;
	}
	
	
	/// <summary>
	/// Event functions.
	/// </summary>
	void OnApplicationQuit () {
	}
	
	/// <summary>
	/// Helper functions.
	/// </summary>

	// Exit behavior.
	void ExitButtonPressed () {
		// The state is saved before it is switched to DialogBox, so cancel can restore it. If the
		// order were reversed, DialogBox itself would be saved.
		exitSavedStateBeforeDialog = StateManager.instance.State;
		
		PauseManager.instance.SetPaused(true, false);
		StateManager.instance.State = States.DialogBox;
		
		exitDialogBox.SetActive(true);
	}
	
	void ExitDialogCancel () {
		// Dismiss this dialog.
		exitDialogBox.SetActive(false);
		
		// Return the state to what it was before.
		PauseManager.instance.SetPaused(false, false);
		StateManager.instance.State = exitSavedStateBeforeDialog;
	}
	
	void ExitDialogConfirm () {
		// Saves the game before quitting, so the current game isn't lost.
		gameObject.SendMessage("Save");
		
		exitDialogBox.SetActive(false);
		Application.Quit();
	}
	
	void PauseButtonPressed () {
		// This specialized message allows it to trigger the whole
		// series of events that occur when you pause a game.
		PauseManager.instance.Paused = true;
		pausedIndicator.BroadcastMessage("SetVisible", true);
		// Resets the indicator's button each time the pause screen appears.
		pausedIndicator.BroadcastMessage("ResetButton");
	}
	
	void ResumeButtonPressed () {
		PauseManager.instance.Paused = false;
		pausedIndicator.BroadcastMessage("SetVisible", false);
	}
	
	// Gets the ball rolling on a "hint".
	void HintButtonPressed () {
		// No new hint starts while one is still playing, or when hints are turned off for this
		// game.
		if (CharacterManager.instance.State != CharacterManager.States.hint && SudokuBoardDisplay.AllowHints) {
			CharacterManager.instance.PlayRandomHint ();
		}
	}
	
	
	void OptionsButtonPressed () {
		// Captures the current settings, so cancel can put them back.
		savedOptions = new Options();
		
		optionsSavedStateBeforeDialog = StateManager.instance.State;
		StateManager.instance.State = States.DialogBox;
		
		optionsDialogBox.SetActive(true);
		
		UpdateOptionsJunk();
	}
	
	void UpdateOptionsJunk() {
		// Sets the buttons to look right and crap. 
		eraseMarksButton.SetEnabledOverride(!SudokuBoardDisplay.AutoMark);
		
		highlightGuidesCheckbox.selected = savedOptions.highlightGuides;
		highlightGuidesCheckbox.UpdateAppearance();
		
		// Calls whatever else needs to be called.
		OptionsUpdateAudioTexts();
		
		fullScreenCheckbox.selected = savedOptions.fullScreen;
		fullScreenCheckbox.UpdateAppearance();
	}
	
	void OptionsDialogCancel() {
		// Restore saved settings.
		savedOptions.Activate();
		
		// Dismiss the dialog.
		optionsDialogBox.SetActive(false);
		
		// Return state to what it was before we brought up Options.
		StateManager.instance.State = optionsSavedStateBeforeDialog;
	}
	
	void OptionsDialogConfirm() {
		// Actually set the fullscreen property of screen.
		Screen.fullScreen = savedOptions.fullScreen;
		
		// Dismiss the dialog.
		optionsDialogBox.SetActive(false);
		
		// Return state to what it was before we brought up Options.
		StateManager.instance.State = optionsSavedStateBeforeDialog;
	}
	
	void OptionsSendToFriendPressed () {
	}
	
	void OptionsEraseMarksPressed () {
		// Fails silently unless all numerals are unlocked, so we don't need to worry about
		// pressing this button accidentally. In any case, it's tricky to activate.
		SudokuBoardDisplay.instance.board.EraseMarkers();
	}
	
	void OptionsMusicDecrease () {
		AudioManager.instance.MusicVolumeInt--;
		OptionsUpdateAudioTexts();
	}
	
	void OptionsMusicIncrease () {
		AudioManager.instance.MusicVolumeInt++;
		OptionsUpdateAudioTexts();
	}
	
	void OptionsSoundDecrease () {
		AudioManager.instance.SoundVolumeInt--;
		OptionsUpdateAudioTexts();
	}
	
	void OptionsSoundIncrease () {
		AudioManager.instance.SoundVolumeInt++;
		OptionsUpdateAudioTexts();
	}
	
	// Just updates the text in the hub that shows how loud the music and sound currently are.
	void OptionsUpdateAudioTexts () {
		// The volume ints are shown as tenths, so a value of 7 reads "70%".
		musicVolumeText.text = "Music Volume: " + (AudioManager.instance.MusicVolumeInt * 10) + "%";
		soundVolumeText.text = "Sound Volume: " + (AudioManager.instance.SoundVolumeInt * 10) + "%";
	}

	void OptionsHighlightGuidesPressed() {
		// Takes effect right away. Cancel undoes it through savedOptions.
		SudokuBoardDisplay.HighlightGuides = highlightGuidesCheckbox.selected;
	}
	
	void OptionsUseFullScreenPressed() {
		// Only the pending value changes here. Screen changes on confirm.
		savedOptions.fullScreen = !savedOptions.fullScreen;
	}
	
	public void StartNewGameDialog () {
		StartNewGameDialog (false);
	}
	
	public void StartNewGameDialog (bool canQuit) {
		newGameSavedStateBeforeDialog = StateManager.instance.State;
		StateManager.instance.State = States.NewGameDialog;
		
		newGameDialog.SetActive(true);
		
		// canQuit indicates we're showing this dialog automatically at startup.
		quitText.active = canQuit;
		cancelText.active = !canQuit;

		// The continue option only appears when a save is flagged and no board exists yet. With a
		// board in play, the current game is the one to keep.
		if (PlayerPrefs.GetInt("SudokuSavedAvailable", 0) == 1 && SudokuBoardDisplay.instance == null) {
			savedGameNotPresentSet.SetActiveRecursively(false);
			savedGamePresentSet.SetActiveRecursively(true);
		}
		else {
			savedGameNotPresentSet.SetActiveRecursively(true);
			savedGamePresentSet.SetActiveRecursively(false);
		}

		// Built from the current board settings, so the toggles open showing what the last game
		// used.
		newGamePreferences = new NewGame();
		newGamePreferences.canQuit = canQuit;

		autoMarkButton.selected = newGamePreferences.autoMark;
		autoMarkButton.UpdateAppearance();
		allowHintsButton.selected = newGamePreferences.allowHints;
		allowHintsButton.UpdateAppearance();
		showErrorsButton.selected = newGamePreferences.showErrors;
		showErrorsButton.UpdateAppearance();
		NewGameUpdateTexts();
	}
	
	void NewGameCancelPressed () {
		StateManager.instance.State = newGameSavedStateBeforeDialog;
		newGameDialog.SetActive(false);
		
		// Cancel from the startup dialog ends the app, because no game exists behind it.
		if (newGamePreferences.canQuit) {
			Application.Quit();
		}
	}
	
	void NewGameConfirmPressed () {
		// Blocks input while the old game is torn down and the new one is built.
		StateManager.instance.State = States.BlockingAnimation;
		newGameDialog.SetActive(false);
		
		// Pushes the chosen settings to SudokuBoardDisplay before the old game is disposed, so the
		// next board is created with them.
		newGamePreferences.Activate();
		
		// Tells Manager to destroy the current game and
		// create a new one.
		SudokuManager.instance.continueGame = false;
		gameObject.SendMessage("DisposeCurrentGame");
	}
	
	void NewGameAllowHintsPressed () {
		newGamePreferences.allowHints = allowHintsButton.selected;
		NewGameUpdateTexts();
	}
	
	void NewGameShowErrorsPressed () {
		newGamePreferences.showErrors = showErrorsButton.selected;
		NewGameUpdateTexts();
	}
	
	void NewGameAutoMarkPressed () {
		newGamePreferences.autoMark = autoMarkButton.selected;
		NewGameUpdateTexts();
	}
	
	void NewGameDifficultyDecrease() {
		newGamePreferences.difficulty--;
		// Difficulty is clamped to 0..3, the four cases in NewGameUpdateTexts.
		if (newGamePreferences.difficulty < 0) {
			newGamePreferences.difficulty = 0;
		}
		NewGameUpdateTexts();
	}
	
	void NewGameDifficultyIncrease() {
		newGamePreferences.difficulty++;
		if (newGamePreferences.difficulty > 3) {
			newGamePreferences.difficulty = 3;
		}
		NewGameUpdateTexts();
	}
	
	void NewGameContinueLastGame () {
		StateManager.instance.State = States.BlockingAnimation;
		newGameDialog.SetActive(false);
		
		// Tell the Manager to continue the last game.
		SudokuManager.instance.continueGame = true;
		gameObject.SendMessage("DisposeCurrentGame");
	}
	
	// Helper that just updates the texts on our New Game panel to match the current
	// state of the player options variables.
	void NewGameUpdateTexts () {		
		// dIndex and hIndex stay 0 only if difficulty is outside 0..3; dIndex 0 then falls to the
		// "Mega" text and leaves totalDifficulty unchanged.
		int dIndex = 0;
		int hIndex = 0;
		
		switch (newGamePreferences.difficulty)
		{
		case 0:
			difficultyText.text = "1: Easy Breezy";
			dIndex = 1;
			break;
		case 1:
			difficultyText.text = "2: Medium Mayhem";
			dIndex = 2;
			break;
		case 2:
			difficultyText.text = "3: Hard... Shmard?";
			dIndex = 3;
			break;
		case 3:
			difficultyText.text = "4: Diabolical";
			dIndex = 4;
			break;
		}
		
		// hIndex counts the assists turned off, 0 to 3. For example, Medium with hints and errors
		// off gives hIndex 2, so 45%.
		if (!newGamePreferences.showErrors)
			hIndex += 1;
		if (!newGamePreferences.allowHints)
			hIndex += 1;
		if (!newGamePreferences.autoMark)
			hIndex += 1;
		
		
		switch (dIndex)
		{
		case 1:	// Easy
			if (hIndex == 0)
				challengeText.text = "Total Challenge: 1%";
			if (hIndex == 1)
				challengeText.text = "Total Challenge: 5%";
			if (hIndex == 2)
				challengeText.text = "Total Challenge: 10%";
			if (hIndex == 3)
				challengeText.text = "Total Challenge: 15%";
			break;
		case 2: // Medium
			if (hIndex == 0)
				challengeText.text = "Total Challenge: 35%";
			if (hIndex == 1)
				challengeText.text = "Total Challenge: 40%";
			if (hIndex == 2)
				challengeText.text = "Total Challenge: 45%";
			if (hIndex == 3)
				challengeText.text = "Total Challenge: 50%";
			break;
		case 3:
			if (hIndex == 0)
				challengeText.text = "Total Challenge: 65%";
			if (hIndex == 1)
				challengeText.text = "Total Challenge: 70%";
			if (hIndex == 2)
				challengeText.text = "Total Challenge: 75%";
			if (hIndex == 3)
				challengeText.text = "Total Challenge: 80%";
			break;
		case 4:
			if (hIndex == 0)
				challengeText.text = "Total Challenge: 90%";
			if (hIndex == 1)
				challengeText.text = "Total Challenge: 95%";
			if (hIndex == 2)
				challengeText.text = "Total Challenge: 100%";
			if (hIndex == 3)
				challengeText.text = "Total Challenge: Big Bangus (125%)";
			break;
		default:
			challengeText.text = "Total Challenge: Mega";
			break;
		}
		
		// The numbers here must match the percentages in the text switch above, since
		// totalDifficulty is what gets shown later as the finished game's difficulty.
		switch (dIndex)
		{
		case 1:	// Easy
			if (hIndex == 0)
				newGamePreferences.totalDifficulty = 1;
			if (hIndex == 1)
				newGamePreferences.totalDifficulty = 5;
			if (hIndex == 2)
				newGamePreferences.totalDifficulty = 10;
			if (hIndex == 3)
				newGamePreferences.totalDifficulty = 15;
			break;
		case 2: // Medium
			if (hIndex == 0)
				newGamePreferences.totalDifficulty = 35;
			if (hIndex == 1)
				newGamePreferences.totalDifficulty = 40;
			if (hIndex == 2)
				newGamePreferences.totalDifficulty = 45;
			if (hIndex == 3)
				newGamePreferences.totalDifficulty = 50;
			break;
		case 3:
			if (hIndex == 0)
				newGamePreferences.totalDifficulty = 65;
			if (hIndex == 1)
				newGamePreferences.totalDifficulty = 70;
			if (hIndex == 2)
				newGamePreferences.totalDifficulty = 75;
			if (hIndex == 3)
				newGamePreferences.totalDifficulty = 80;
			break;
		case 4:
			if (hIndex == 0)
				newGamePreferences.totalDifficulty = 90;
			if (hIndex == 1)
				newGamePreferences.totalDifficulty = 95;
			if (hIndex == 2)
				newGamePreferences.totalDifficulty = 100;
			if (hIndex == 3)
				newGamePreferences.totalDifficulty = 125;
			break;
		}		
	}
	
	public void StartEndGameDialog () {		
		endGameSavedStateBeforeDialog = StateManager.instance.State;
		StateManager.instance.State = States.EndGameDialog;
		
		endGameDialog.SetActive(true);
		
		// Make the link to send to a friend inactive unless we're on the OS X editor or player.
		if (Application.platform != RuntimePlatform.OSXEditor && 
			Application.platform != RuntimePlatform.OSXPlayer) {
			endGameSendToAFriend.SetActiveRecursively(false);
		}
		
		stats.text = "Finish Time: " + 
			SudokuBoardDisplay.FormatTime (PlayerPrefs.GetFloat("SudokuLastTime")) + 
			"\nDifficulty: " + PlayerPrefs.GetInt("SudokuLastDifficulty") + "%";
		
		float lastBrainUsage = PlayerPrefs.GetFloat("SudokuLastBrainUsage");
		// Only positive values get a "+"; a negative one keeps its own "-".
		brainUsage.text = "Brain Usage: " + ((lastBrainUsage > 0)? "+" : "") + lastBrainUsage.ToString ("N1") + "%";
		
		finalScore.text = "Final Score: " + PlayerPrefs.GetInt("SudokuLastScore").ToString ("N0");
		
		// The flag SudokuWasBestScore decides which message shows. Otherwise the gap to the best
		// score is shown, e.g. best 12,000 and last 11,500 gives "Only 500 points".
		string pbString = (PlayerPrefs.GetInt ("SudokuWasBestScore", 0) != 1) ?
			"Only " +
				(PlayerPrefs.GetInt ("SudokuBestScore") - PlayerPrefs.GetInt ("SudokuLastScore"))
				.ToString("N0") +
				" points\nfrom personal best!" : "New Personal Best!";

		newPersonalBest.guiText.text = pbString;

		// Started by name so the confirm and scores handlers can stop it with StopCoroutine by
		// name.
		StartCoroutine("HighlightEndGameDialog");
	}
	
	IEnumerator HighlightEndGameDialog () {
		// The highlights are staggered, starting one second after the dialog opens.
		yield return new WaitForSeconds(1);
			
		GUITextHighlight.Highlight(newPersonalBest.guiText, 2.0f);
		yield return new WaitForSeconds(0.33f);
		
		GUITextHighlight.Highlight(finalScore, 1.33f);
		yield return new WaitForSeconds(0.33f);
		
		GUITextHighlight.Highlight(brainUsage, 2.0f);
		yield return new WaitForSeconds(1);
	}
	
	IEnumerator EndDialogConfirm () {
		// Stops any highlights still pending before the dialog closes.
		StopCoroutine("HighlightEndGameDialog");
		endGameDialog.SetActive(false);
		
		// The state is restored only after the 0.2 s pause, so input stays blocked while the
		// dialog closes.
		yield return new WaitForSeconds(0.2f);
		
		StateManager.instance.State = endGameSavedStateBeforeDialog;
	}
	
	IEnumerator EndGameDialogScoresPressed () {
		StopCoroutine("HighlightEndGameDialog");
		endGameDialog.SetActive(false);
		
		yield return new WaitForSeconds(0.2f);
		
		StateManager.instance.State = endGameSavedStateBeforeDialog;
		
		// Yeah, the prior stuff pretty much did nothing, because all we do here is pop up the ol'
		// Scores dialog.
		StartCoroutine("ScoresButtonPressed");
	}
	
	IEnumerator ScoresButtonPressed () {
		// But also, another thing is that newGameSavedStateBeforeDialog is probably what we want to be using
		// no matter where the score dialog is brought up from, since everywhere else still works
		// the same and the new game dialog bypasses it.
		if (StateManager.instance.State == States.NewGameDialog) {
			StateManager.instance.State = newGameSavedStateBeforeDialog;
			newGameDialog.SetActive(false);
		
			// Gives the closing dialog time before the scores dialog takes over.
			yield return new WaitForSeconds(0.2f);
		}
		
		scoresSavedStateBeforeDialog = StateManager.instance.State;
		
		// We repopulate our GUI Graph every time here to make sure that it's always up to
		// date.

		// Clean up anything that might be hanging around in the graph container from last time.
		foreach (Transform stuff in graphContainer) {
			Destroy (stuff.gameObject);
		}

		// Fill the graphContainer with a fresh copy of graphPrefab, which will be populated
		// by the script attached to it (it calls SendMessageUpwards with its return).
		Transform currentGraph = Instantiate (graphPrefab, graphContainer.position, graphContainer.rotation) as Transform;
		
		// The scale is set after parenting, so the graph shows at the prefab's own size inside the
		// container.
		currentGraph.parent = graphContainer;
		// Instantiate doesn't play nicely with parenting and scale, so we parent then scale.
		currentGraph.localScale = Vector3.one;
		
		StateManager.instance.State = States.ScoresDialog;
		scoresDialog.SetActive(true);
	}
	
	void ScoresDonePressed () {
		scoresDialog.SetActive(false);
		StateManager.instance.State = scoresSavedStateBeforeDialog;
	}
	
	IEnumerator ScoresNewGamePressed () {
		// The state is restored before the new-game dialog opens, so that dialog saves this state
		// as the one to return to.
		StateManager.instance.State = scoresSavedStateBeforeDialog;
		scoresDialog.SetActive(false);
		
		yield return new WaitForSeconds(0.2f);
		
		StartNewGameDialog();
	}
	
	/// <summary>
	/// Called when a game ends. It closes each open dialog through its own cancel or done handler,
	/// so the saved states are restored the same way as a player dismissing them.
	/// </summary>
	public void CloseDialogsForEndGame () {
		// Just close any of our internal dialogs so that they don't get odd when ending the game.
		if (newGameDialog.Active) {
			NewGameCancelPressed();
		}
		if (optionsDialogBox.Active) {
			OptionsDialogCancel();
		}
		
		// We don't really have to modify our StateManager unless we need to switch out, since that
		// stuff is kind of fragile anyhow. However, these dialogs all contain within themselves the
		// funcs that we'd want to call, so I suppose that we call them again rather than calling a
		// redundant dialog closing function like right there.

		if (endGameDialog.Active) {
			// EndDialogConfirm yields, so it must run as a coroutine. The state is restored 0.2 s
			// later.
			StartCoroutine(EndDialogConfirm());
		}

		if (scoresDialog.Active) {
			ScoresDonePressed();
		}
	}
	
	
	/// <summary>
	/// Convenience class to create a saved valued of our options preferences
	/// which we can then restore if someone cancels a settings dialog.
	/// </summary>
	public class Options {
		public float soundVolume;
		public float musicVolume;
		public bool highlightGuides;
		public bool fullScreen;
		
		public Options()
		{
			highlightGuides = SudokuBoardDisplay.HighlightGuides;
			fullScreen = Screen.fullScreen;
			soundVolume = AudioManager.instance.SoundVolume;
			musicVolume = AudioManager.instance.MusicVolume;
		}
		
		public void Activate () {
			SudokuBoardDisplay.HighlightGuides = highlightGuides;
			AudioManager.instance.SoundVolume = soundVolume;
			AudioManager.instance.MusicVolume = musicVolume;
		}
	}
	
	/// <summary>
	/// A snapshot of the new-game choices. They are applied only through Activate on confirm.
	/// </summary>
	public class NewGame {
		public int difficulty;
		public bool allowHints;
		public bool showErrors;
		public bool autoMark;
		/// <summary>
		/// True when the dialog was opened at startup, where cancel quits the app.
		/// </summary>
		public bool canQuit;
		
		public int totalDifficulty;
		
		public NewGame()
		{
			difficulty = (int)SudokuBoardDisplay.Difficulty;
			allowHints = SudokuBoardDisplay.AllowHints;
			showErrors = SudokuBoardDisplay.ShowErrors;
			autoMark = SudokuBoardDisplay.AutoMark;
			
			totalDifficulty = SudokuBoardDisplay.TotalDifficulty;
		}
		
		// "Activation" of a new game saves it to Player Prefs, where the SudokuBoardDisplay reads it from on instantiation.
		public void Activate () {
			SudokuBoardDisplay.Difficulty = (SudokuBoard.Difficulty)difficulty;
			SudokuBoardDisplay.AllowHints = allowHints;
			SudokuBoardDisplay.ShowErrors = showErrors;
			SudokuBoardDisplay.AutoMark = autoMark;
			
			SudokuBoardDisplay.TotalDifficulty = totalDifficulty;
		}
	}
}
