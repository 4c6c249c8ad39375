/*
 * Runs the game's modal dialogs (exit, options, new game and end game). Opening any of them saves
 * the current StateManager state into that dialog's own field, switches to a dialog state and
 * shows a DialogBoxHandler. The matching cancel or confirm handler hides the box and then restores
 * the saved state, moves to another state or quits the application. The options dialog works on an
 * Options snapshot taken when it opens, while the volume buttons change AudioManager directly. The
 * end-game dialog fills in stats and score text and runs a repeating highlight coroutine until it
 * is confirmed or cancelled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class EchoUIManager : MonoBehaviour {

	/// <summary>
	/// Cached singleton: OnEnable sets it, OnDisable clears it, and the instance getter searches
	/// the scene when it is null.
	/// </summary>
	private static EchoUIManager s_Instance;

	public DialogBoxHandler exitDialogBox;
	private States exitSavedStateBeforeDialog;
	
	public DialogBoxHandler optionsDialogBox;
	public GUIText soundVolumeText;
	public GUIText musicVolumeText;
	public ToggleButton fullScreenCheckbox;
	/// <summary>
	/// Snapshot of the settings at the moment the options dialog opens; Activate writes back only
	/// fullScreen.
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
	};
	/// <summary>
	/// Null until OptionsButtonPressed first runs, and the other options handlers dereference it,
	/// so they depend on the dialog having been opened.
	/// </summary>
	private Options savedOptions;
	private States optionsSavedStateBeforeDialog;
	
	public DialogBoxHandler newGameDialog;
	public GameObject quitText;
	public GameObject cancelText;
	private States newGameSavedStateBeforeDialog;
	public Transform graphContainer;
	public Transform graphPrefab;
	public class NewGame {
		public bool canQuit;
		
		public NewGame() {
			
		}
		public void Activate() {
						
		}
	};
	public NewGame newGamePreferences;
	
	
	public GameObject endGameSendToAFriend;
	public DialogBoxHandler endGameDialog;
	public GUIText newPersonalBest;
	public GUIText brainUsage;
	public GUIText stats;
	public GUIText finalScore;
	private States endGameSavedStateBeforeDialog;
	
	
	/// <summary>
	/// When nothing is cached it searches the scene; if no EchoUIManager exists it logs and returns
	/// null to the caller.
	/// </summary>
	public  static EchoUIManager instance {
		get {
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(EchoUIManager)) as EchoUIManager;
				
				if (s_Instance == null)
				{
					Debug.Log("Error: There needs to be exactly one EchoUIManager in the scene.");
				}
			}
			return s_Instance;
		}
	}
	
	void OnDisable() {
		s_Instance = null;
	}
	
	void OnEnable() {
		s_Instance = this;
	}
	
	/// <summary>
	/// The state is captured before it is overwritten with DialogBox; otherwise cancel would
	/// restore DialogBox. Cancel also undoes the pause set here.
	/// </summary>
	void ExitButtonPressed() {
		exitSavedStateBeforeDialog = StateManager.instance.State;
		PauseManager.instance.SetPaused(true, false);
		StateManager.instance.State = States.DialogBox;
		exitDialogBox.SetActive(true);
	}
	
	void ExitDialogCancel() {
		exitDialogBox.SetActive(false);
		PauseManager.instance.SetPaused(false, false);
		StateManager.instance.State = exitSavedStateBeforeDialog;
	}
	
	/// <summary>
	/// Quits without restoring the saved state or unpausing.
	/// </summary>
	void ExitDialogConfirm() {
		exitDialogBox.SetActive(false);
		Application.Quit();			
	}
	
	/// <summary>
	/// The snapshot is taken before UpdateOptionsJunk so that the checkbox shows the current
	/// full-screen mode.
	/// </summary>
	void OptionsButtonPressed() {
		savedOptions = new Options();
		optionsSavedStateBeforeDialog = StateManager.instance.State;
		StateManager.instance.State = States.DialogBox;
		optionsDialogBox.SetActive(true);
		UpdateOptionsJunk();
	}
	
	void UpdateOptionsJunk() {
		OptionsUpdateAudioTexts();
		fullScreenCheckbox.selected = savedOptions.fullScreen;
		fullScreenCheckbox.UpdateAppearance();
	}
	
	/// <summary>
	/// Cancel drops the snapshot, so a toggled full-screen choice is not applied, but volume steps
	/// already went to AudioManager.
	/// </summary>
	void OptionsDialogCancel() {
		optionsDialogBox.SetActive(false);
		StateManager.instance.State = optionsSavedStateBeforeDialog;
	}
	
	void OptionsDialogConfirm() {
		savedOptions.Activate();
		optionsDialogBox.SetActive(false);
		StateManager.instance.State = optionsSavedStateBeforeDialog;
	}
	
	void OptionsSendToFriendPressed() {
		
	}
	
	
	void OptionsMusicDecrease() {
		AudioManager.instance.MusicVolumeInt--;
		OptionsUpdateAudioTexts();
	}
	
	void OptionsMusicIncrease() {
		AudioManager.instance.MusicVolumeInt++;
		OptionsUpdateAudioTexts();
	}
	
	void OptionsSoundDecrease() {
		AudioManager.instance.SoundVolumeInt--;
		OptionsUpdateAudioTexts();
	}
	
	void OptionsSoundIncrease() {
		AudioManager.instance.SoundVolumeInt++;
		OptionsUpdateAudioTexts();
	}
	
	/// <summary>
	/// Volumes are integer steps shown as tenths: step 7 displays "70%".
	/// </summary>
	void OptionsUpdateAudioTexts() {
		musicVolumeText.text = "Music Volume: " + (AudioManager.instance.MusicVolumeInt*10) + "%";
		soundVolumeText.text = "Sound Volume: " + (AudioManager.instance.SoundVolumeInt*10) + "%";
	}
	
	void OptionsUseFullScreenPressed() {
		// Flips only the snapshot; the screen mode changes on confirm, through Options.Activate.
		savedOptions.fullScreen = !savedOptions.fullScreen;
	}
	
	/// <summary>
	/// canQuit swaps the Quit and Cancel labels and is kept so that cancelling can quit. The old
	/// graph children are destroyed and a fresh graphPrefab is parented under graphContainer at
	/// unit local scale.
	/// </summary>
	public void StartNewGameDialog(bool canQuit) {
		EchoManager.instance.StopAttract();
		
		newGameSavedStateBeforeDialog = StateManager.instance.State;
		StateManager.instance.State = States.NewGameDialog;
		newGameDialog.SetActive(true);
		
		quitText.active = canQuit;
		cancelText.active = !canQuit;
		
		newGamePreferences = new NewGame();
		newGamePreferences.canQuit = canQuit;
		
	    foreach (Transform child in graphContainer) {
	        Destroy(child.gameObject);
	    }
		
		Transform graph = Instantiate(graphPrefab, graphContainer.position, graphContainer.rotation) as Transform;
		graph.parent = graphContainer;
		graph.localScale = Vector3.one;
	}
	
	public void StartNewGameDialog() {
		StartNewGameDialog(false);
	}
	
	/// <summary>
	/// The state is restored before the BetweenGames check, so attract mode restarts only when the
	/// dialog was opened from that state. With canQuit set, the application then quits.
	/// </summary>
	void NewGameCancelPressed() {
		StateManager.instance.State = newGameSavedStateBeforeDialog;
		
		if (StateManager.instance.State == States.BetweenGames) {
			EchoManager.instance.StartAttract();
		}
		
		newGameDialog.SetActive(false);
		
		if (newGamePreferences.canQuit) {
			Application.Quit();
		}
	}
	
	/// <summary>
	/// The saved state is not restored; the game moves on to BlockingAnimation.
	/// </summary>
	void NewGameConfirmPressed() {
		StateManager.instance.State = States.BlockingAnimation;
		newGameDialog.SetActive(false);
		newGamePreferences.Activate();
	}
	
	
	public void StartEndGameDialog() {
		endGameSavedStateBeforeDialog = StateManager.instance.State;
		StateManager.instance.State = States.EndGameDialog;
		endGameDialog.SetActive(true);
		// The send-to-a-friend object is hidden on every platform except the OS X editor and
		// player.
		if ((Application.platform != RuntimePlatform.OSXEditor) && (Application.platform != RuntimePlatform.OSXPlayer))
			endGameSendToAFriend.SetActiveRecursively(false);
		
		// "N0" adds group separators in the current culture, for example 12345 becomes "12,345".
		stats.text = "Total Notes Echoed: " + EchoManager.instance.NotesTotal.ToString("N0") + "\nMix'ems: " + EchoManager.instance.MixEmsTotal.ToString("N0") + "\nReversals: " + EchoManager.instance.ReversalsTotal.ToString("N0");
		float brainBonus = EchoManager.instance.lastBrainBonus;
		// Only a positive bonus gets a "+"; a negative one formats its own minus, so -3.5 displays
		// "-3.5%".
		brainUsage.text = "Brain Usage: " + ((brainBonus > 0) ? "+" : "") + brainBonus.ToString("N1") + "%";
		finalScore.text = "Final Score: " + ScoreManager.instance.Score.ToString("N0");
		// When the WasBestScore flag is not 1, the text shows BestScore minus LastScore: best 5000
		// and last 4200 give "Only 800 points from personal best!". Missing keys read as 0.
		string personalBest = PlayerPrefs.GetInt(GameNameManager.instance.gameName + "WasBestScore", 0) != 1 ? "Only " + (PlayerPrefs.GetInt(GameNameManager.instance.gameName + "BestScore") - PlayerPrefs.GetInt(GameNameManager.instance.gameName + "LastScore")).ToString("N0") + " points\nfrom personal best!" : "New Personal Best!";
		newPersonalBest.guiText.text = personalBest;
		
		// Started by name so that StopCoroutine with the same string can end it.
		StartCoroutine("HighlightEndGameDialog");
		
	}
	
	/// <summary>
	/// Loops until stopped, highlighting three texts in a cycle of about 2.66 s (1 + 0.33 + 0.33 +
	/// 1).
	/// </summary>
	IEnumerator HighlightEndGameDialog() {
		while (true) {
			yield return new WaitForSeconds(1);
			GUITextHighlight.Highlight(newPersonalBest, 2);
			yield return new WaitForSeconds(0.33f);
			GUITextHighlight.Highlight(finalScore, 1.33f);
			yield return new WaitForSeconds(0.33f);
			GUITextHighlight.Highlight(brainUsage, 2);
			yield return new WaitForSeconds(1f);
		}
	}
	
	/// <summary>
	/// A coroutine, so the 0.2 s wait passes before the state is restored and attract mode
	/// restarts; it has to be started with StartCoroutine.
	/// </summary>
	IEnumerator EndDialogConfirm() {
		StopCoroutine("HighlightEndGameDialog");
		endGameDialog.SetActive(false);
		
		yield return new WaitForSeconds(0.2f);
		StateManager.instance.State = endGameSavedStateBeforeDialog;
		EchoManager.instance.StartAttract();
	}
	
	void EndDialogCancel() {
		StopCoroutine("HighlightEndGameDialog");
		Application.Quit();
	}
	
	/// <summary>
	/// Closes each open dialog through its own handler so that its saved state is restored; the
	/// end-game dialog closes through its confirm path.
	/// </summary>
	public void CloseDialogsForEndGame() {
		if (newGameDialog.Active) {
			NewGameCancelPressed();
		}
		
		if (optionsDialogBox.Active) {
			OptionsDialogCancel();
		}
		
		if (endGameDialog.Active) {
			StartCoroutine(EndDialogConfirm());
		}
	}
}
