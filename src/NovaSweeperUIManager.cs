/*
 * Drives the game's menus and dialogs for pause, exit, options, new game and end of game, reached
 * through one shared instance. Each dialog opener saves the current StateManager state and
 * switches to a dialog state; its cancel or confirm handler hides the box and either restores that
 * saved state or quits the application. Options and new-game choices are gathered in the nested
 * Options and NewGame objects and applied only on confirm. The end-game dialog fills its texts
 * from NovaSweeperManager and PlayerPrefs, then runs a looping highlight coroutine until a close
 * handler stops it by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//"The boss" for Nova Sweeper.


	public class NovaSweeperUIManager : MonoBehaviour
	{

		//for singleton pattern
		private static NovaSweeperUIManager s_Instance;
		/// <summary>
		/// Looked up lazily in the scene on first use, or again after the cached object is gone;
		/// when none is found it only logs and returns null.
		/// </summary>
		public static NovaSweeperUIManager instance { 
			get {
				if (s_Instance == null) {//In case the object was destroyed during scene transitions.
					s_Instance = FindObjectOfType (typeof(NovaSweeperUIManager)) as NovaSweeperUIManager;
					if (s_Instance == null) {
						Debug.Log ("Error: There needs to be exactly one NovaSweeperUIManager in the scene.");
					}
				}
				return s_Instance;
			}
		}
	
		void OnApplicationQuit ()
		{
			// Drops the cached reference so the getter does not hand out an object torn down at
			// quit.
			s_Instance = null;
		}
	

		public GameObject pausedIndicator;
	
		//PAUSE
		void PauseButtonPressed ()
		{
			PauseManager.instance.Paused = true;
			// ResetButton is sent after SetVisible so the indicator's button starts fresh each
			// time it is shown.
			pausedIndicator.BroadcastMessage ("SetVisible",true);
			pausedIndicator.BroadcastMessage ("ResetButton");
		}
		void ResumeButtonPressed ()
		{
			PauseManager.instance.Paused = false;
			pausedIndicator.BroadcastMessage ("SetVisible",false);
		}

	
		//exit dialog
		public DialogBoxHandler exitDialogBox;
		/// <summary>
		/// State to return to when the exit dialog is cancelled; it is only read after
		/// ExitButtonPressed has set it.
		/// </summary>
		private States exitSavedStateBeforeDialog;
	
		void ExitButtonPressed ()
		{
			exitSavedStateBeforeDialog = StateManager.instance.State;
			PauseManager.instance.SetPaused (true, false);//so no scoring background animation
			StateManager.instance.State = States.DialogBox;
			exitDialogBox.SetActive (true);
		}
	
		void ExitDialogCancel ()
		{
			exitDialogBox.SetActive (false);
			PauseManager.instance.SetPaused (false, false);
			StateManager.instance.State = exitSavedStateBeforeDialog;
		}
	
		void ExitDialogConfirm ()
		{
			exitDialogBox.SetActive (false);
			Application.Quit ();
		}
	
		//OPTIONS
		public DialogBoxHandler optionsDialogBox;
		public GUIText soundVolumeText;
		public GUIText musicVolumeText;
		public ToggleButton fullScreenCheckbox;
		private Options savedOptions;
		private States optionsSavedStateBeforeDialog;

	
		void OptionsButtonPressed ()
		{
			// The snapshot must exist before UpdateOptionsJunk runs, because that method reads its
			// fullScreen value to set the checkbox.
			savedOptions = new Options ();
			optionsSavedStateBeforeDialog = StateManager.instance.State;
			StateManager.instance.State = States.DialogBox;
			optionsDialogBox.SetActive (true);
			UpdateOptionsJunk ();
		}
	
		void UpdateOptionsJunk ()
		{
			OptionsUpdateAudioTexts ();
			// The checkbox mirrors the snapshot, not Screen, so toggles that have not been
			// confirmed are what it shows.
			fullScreenCheckbox.selected = savedOptions.fullScreen;
			fullScreenCheckbox.UpdateAppearance ();
		}
	
		void OptionsDialogCancel ()
		{
			optionsDialogBox.SetActive (false);
			// Only the state is restored; volume changes have already gone straight to
			// AudioManager, and the full-screen toggle is dropped because Activate is never
			// called.
			StateManager.instance.State = optionsSavedStateBeforeDialog;
		}
	
		void OptionsDialogConfirm ()
		{
			savedOptions.Activate ();
			optionsDialogBox.SetActive (false);
			StateManager.instance.State = optionsSavedStateBeforeDialog;
		}

		void OptionsSendToFriendPressed ()
		{
		}
	
		void OptionsMusicDecrease ()
		{
			// Volume steps take effect at once, then the labels are redrawn from the new values.
			AudioManager.instance.MusicVolumeInt--;
			OptionsUpdateAudioTexts ();
		}
	
		void OptionsMusicIncrease ()
		{
			AudioManager.instance.MusicVolumeInt++;
			OptionsUpdateAudioTexts ();
		}
	
		void OptionsSoundDecrease ()
		{
			AudioManager.instance.SoundVolumeInt--;
			OptionsUpdateAudioTexts ();
		}
	
		void OptionsSoundIncrease ()
		{
			AudioManager.instance.SoundVolumeInt++;
			OptionsUpdateAudioTexts ();
		}
	
		void OptionsUpdateAudioTexts ()
		{
			// Each integer step is shown as ten percent, so a MusicVolumeInt of 7 reads "Music
			// Volume: 70%".
			musicVolumeText.text = "Music Volume: " + (AudioManager.instance.MusicVolumeInt * 10).ToString () + "%";
			soundVolumeText.text = "Sound Volume: " + (AudioManager.instance.SoundVolumeInt * 10).ToString () + "%";
		}
	
		void OptionsUseFullScreenPressed ()
		{
			// Only the snapshot flips here; Screen.fullScreen changes when OptionsDialogConfirm
			// calls Activate.
			savedOptions.fullScreen = !savedOptions.fullScreen;
		}
	
		//NEW GAME
		public DialogBoxHandler newGameDialog;
		public GameObject quitText;
		public GameObject cancelText;
		private States newGameSavedStateBeforeDialog;
		public Transform graphContainer;
		public Transform graphPrefab;
		public GUIText challengeText;
	
		public NewGame newGamePreferences;
	
		public void StartNewGameDialog (bool canQuit)
		{
			newGameSavedStateBeforeDialog = StateManager.instance.State;
			StateManager.instance.State = States.NewGameDialog;
			newGameDialog.SetActive (true);
			// With canQuit the dialog shows the quit label and its cancel button quits the
			// application; without it, it shows the cancel label and only closes.
			quitText.active = canQuit;
			cancelText.active = !canQuit;

			newGamePreferences = new NewGame ();
			newGamePreferences.canQuit = canQuit;
		
			//graph
			foreach(Transform t in graphContainer) {
				Destroy (t.gameObject);
			}
		
			Transform aChart = Instantiate (graphPrefab, graphContainer.position, graphContainer.rotation) as Transform;
			aChart.parent = graphContainer;
			// Reset after parenting so the parent's scale does not shrink or stretch the new
			// chart.
			aChart.localScale = Vector3.one;
		
			UpdateChallengeText ();
		}
	
		void UpdateChallengeText ()
		{
			challengeText.text = NovaSweeperManager.instance.GetDifficultyText (newGamePreferences.difficulty);
		}
	
		public void StartNewGameDialog ()
		{//defaults to no quitting
			StartNewGameDialog (false);
		}

		
	
		void NewGameCancelPressed ()
		{
			StateManager.instance.State = newGameSavedStateBeforeDialog;
			newGameDialog.SetActive (false);
			if (newGamePreferences.canQuit) {
				Application.Quit ();
			}
		}
	
		void NewGameConfirmPressed ()
		{		
			// The state is blocked before the signal so input stays locked during the launch
			// animation.
			StateManager.instance.State = States.BlockingAnimation;//because the rockets will fly before the actual game begins.
			newGameDialog.SetActive (false);
			// Activate stores the difficulty in PlayerPrefs and in NovaSweeperManager before
			// NewGameSignal is sent, so the new game reads the chosen level.
			newGamePreferences.Activate ();
			gameObject.SendMessage ("NewGameSignal");
		}
	
		void NewGameDifficultyIncrease ()
		{
			// Steps through Satellite, Moon, Lunatic and back to Satellite; any other value also
			// lands on Satellite.
			if (newGamePreferences.difficulty == NovaSweeperManager.Difficulty.Satellite) {
				newGamePreferences.difficulty = NovaSweeperManager.Difficulty.Moon;
			} else if (newGamePreferences.difficulty == NovaSweeperManager.Difficulty.Moon) {
				newGamePreferences.difficulty = NovaSweeperManager.Difficulty.Lunatic;
			} else {//"loop around" 
				newGamePreferences.difficulty = NovaSweeperManager.Difficulty.Satellite;
			}
			UpdateChallengeText ();
		}
	
		void NewGameDifficultyDecrease ()
		{
			// Reverse cycle: Satellite goes to Lunatic, Moon to Satellite, and anything else,
			// Lunatic included, to Moon.
			if (newGamePreferences.difficulty == NovaSweeperManager.Difficulty.Satellite) {
				newGamePreferences.difficulty = NovaSweeperManager.Difficulty.Lunatic;
			} else if (newGamePreferences.difficulty == NovaSweeperManager.Difficulty.Moon) {
				newGamePreferences.difficulty = NovaSweeperManager.Difficulty.Satellite;
			} else {//"loop around" 
				newGamePreferences.difficulty = NovaSweeperManager.Difficulty.Moon;
			}
			UpdateChallengeText ();
		}
	

	
		public DialogBoxHandler endGameDialog;
		public GameObject endGameSendToAFriend;
		public GUIText title;
		public GUIText newPersonalBest;
		public GUIText brainUsage;
		public GUIText stats;
		public GUIText finalScore;
	
		private States endGameSavedStateBeforeDialog;
	
		public void StartEndGameDialog ()
		{
			endGameSavedStateBeforeDialog = StateManager.instance.State;
			StateManager.instance.State = States.EndGameDialog;
			endGameDialog.SetActive (true);
		
			// The send-to-a-friend control stays visible only in the OSX editor and OSX player.
			if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.OSXPlayer) {
				endGameSendToAFriend.SetActiveRecursively (false);
			}
		
			if (NovaSweeperManager.instance.lastDidWin) {
				stats.text = NovaSweeperManager.instance.GetDifficultyText (NovaSweeperManager.instance.difficulty) + "\nTotal Clicks: " + NovaSweeperManager.instance.TotalClicks.ToString ("N0");
				title.text = "You Won!";
				finalScore.text = "Final Time: " + Timex.FormatTime (NovaSweeperManager.instance.GameTime) + "\n   = "
												+ NovaSweeperManager.instance.lastScore.ToString ("N0");
			} else {
				stats.text = NovaSweeperManager.instance.GetDifficultyText (NovaSweeperManager.instance.difficulty) + "\nTotal Clicks: " + NovaSweeperManager.instance.TotalClicks.ToString ("N0");
				title.text = "Try Again!";
				finalScore.text = "Percentage Cleared: " + NovaSweeperManager.instance.lastPercentageCleared.ToString ("N0") + "%"
													+ "\n   = " + NovaSweeperManager.instance.lastScore.ToString ("N0");
			}
			float brainBonus = NovaSweeperManager.instance.lastBrainBonus;
			// Only positive values get a "+", because negatives already carry "-" and zero has no
			// sign: 3.2 shows "+3.2%", 0 shows "0.0%".
			brainUsage.text = "Brain Usage: " + (brainBonus > 0 ? "+" : "") + brainBonus.ToString ("N1") + "%";
		  
			if (PlayerPrefs.GetInt (GameNameManager.instance.gameName + "WasBestScore", 0) == 1) {
				newPersonalBest.guiText.text = "New Personal Best!";
			} else {
				// The gap is BestScore minus LastScore from PlayerPrefs, with a missing key read
				// as 0: a best of 5000 and a last of 4200 gives "Only 800 points".
				newPersonalBest.guiText.text = "Only " + (PlayerPrefs.GetInt (GameNameManager.instance.gameName + "BestScore") 
												- PlayerPrefs.GetInt (GameNameManager.instance.gameName + "LastScore")).ToString ("N0") 
												+ " points\nfrom personal best!";
			}
			
			// Started by name so StopCoroutine with the same string can end it later.
			StartCoroutine ("HighlightEndGameDialog");
		}
	
		IEnumerator HighlightEndGameDialog ()
		{
			// Loops until stopped; each cycle takes 1 + 0.33 + 0.33 + 1 = 2.66 seconds and
			// highlights the three texts in turn.
			while (true) {
				yield return new WaitForSeconds (1);
		
				GUITextHighlight.Highlight (newPersonalBest, 2);
				yield return new WaitForSeconds (0.33f);
				GUITextHighlight.Highlight (finalScore, 1.33f);
				yield return new WaitForSeconds (0.33f);
				GUITextHighlight.Highlight (brainUsage, 2);
				yield return new WaitForSeconds (1);
			}
		}
	
		IEnumerator EndDialogConfirm ()
		{
			StopCoroutine ("HighlightEndGameDialog");
			endGameDialog.SetActive (false);
			// The short wait lets the box close before the previous state, and with it input,
			// comes back.
			yield return new WaitForSeconds (0.2f);
			StateManager.instance.State = endGameSavedStateBeforeDialog;
		}
	
		void EndDialogCancel ()
		{
			StopCoroutine ("HighlightEndGameDialog");
			Application.Quit ();
		}
	
		public void CloseDialogsForEndGame ()
		{
			// Closes whichever dialogs are open through their normal handlers; a new-game dialog
			// opened with canQuit true quits the application here.
			if (newGameDialog.Active) {
				NewGameCancelPressed ();
			}
			if (optionsDialogBox.Active) {
				OptionsDialogCancel ();
			}
			if (endGameDialog.Active) {
				StartCoroutine (EndDialogConfirm ());
			}
		}

	
		//helper
		public class Options
		{
			public float soundVolume;
			public float musicVolume;
			public bool fullScreen;
		
			public Options ()
			{
				// Captures current audio and screen settings when the options dialog opens.
				this.soundVolume = AudioManager.instance.SoundVolume;
				this.musicVolume = AudioManager.instance.MusicVolume;
				this.fullScreen = Screen.fullScreen;
			}
		
			public void Activate ()
			{
				Screen.fullScreen = this.fullScreen;
			}
		}

		public class NewGame
		{
			public bool canQuit;
			public NovaSweeperManager.Difficulty difficulty;
		
			public NewGame ()
			{
			
				// Starts from the last confirmed difficulty kept per game name, or from enum value
				// 1 if none is stored.
				this.difficulty = (NovaSweeperManager.Difficulty)PlayerPrefs.GetInt (GameNameManager.instance.gameName + "LastDifficulty", 1);
			}
		
			public void Activate ()
			{
				//assume save == they want to play a new game
				PlayerPrefs.SetInt (GameNameManager.instance.gameName + "LastDifficulty", (int)this.difficulty);
			
				NovaSweeperManager.instance.difficulty = difficulty;
			}
		}

	}
