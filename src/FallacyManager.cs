/*
 * Runs a quiz game's whole flow as a scene singleton. Start plays an attract sequence: it waits
 * for the splash and a fly-in, shows the code dialog with a welcome based on the time of day, then
 * loops until a press outside any GUI element opens the new-game dialog. PlayGame shows each
 * question and its options, then spins until ChoseAnswer records the pick through inputResult. It
 * scores the answer and plays crowd and character reactions, and one extra unscored "silly"
 * question is slipped in at a random round. At the end it rates the percentage, may grant a
 * one-time bonus stored in PlayerPrefs, adds the high score and returns to the between-games
 * state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FallacyManager : MonoBehaviour
{

	//
	// Singleton
	//
	static FallacyManager s_Instance; //Internal reference
	/// <summary>
	/// Lazily finds the scene's FallacyManager on first use; OnEnable and OnDisable keep the cached
	/// reference current. If none exists, it logs and returns null.
	/// </summary>
	public static FallacyManager instance
	{
		get
		{
			//Is there an instance?
			if( !s_Instance ) {
				s_Instance = FindObjectOfType( typeof( FallacyManager ) ) as FallacyManager;

				//Is there a manager?
				if( !s_Instance  ) {
					//Nope, Error!
					Debug.Log( "Error: There needs to be exactly one FallacyManager in the scene." );
				}
			}
			return s_Instance;
		}
	}
	
	//
	//
	//

	public FlyInAndOut wizFly;

	public GUIText congratulationsText;
	public GameObject newGameEffect;
	public GameObject newGameEffectOverlay;
	public AudioCrumb newGameZap;
	/// <summary>
	/// Set to 5 only when a quiz is aced for the first time, otherwise to a tiny nonzero 0.00001.
	/// </summary>
	public float lastBrainBonus;

	private int quizSelection;
	public int QuizSelection
	{
		get { return quizSelection; }
		set { quizSelection = value; }
	}

	private int correctAnswers;
	public int CorrectAnswers
	{
		get { return correctAnswers; }
	}
	
	// Variables used by the player selecting options and waiting for input
	private bool awaitingInput;
	public bool AwaitingInput
	{
		get { return awaitingInput; }
	}
	public enum PlayerInputResult{ Incomplete, Success, Wrong };
	/// <summary>
	/// Handshake with ChoseAnswer: PlayGame sets Incomplete and waits each frame until ChoseAnswer
	/// sets Success or Wrong.
	/// </summary>
	private PlayerInputResult inputResult;
	
	/// <summary>
	/// Index of the right answer within the current option order; if no option matches, it keeps
	/// the previous round's value.
	/// </summary>
	private int correctAnswer = -1;
	
	// Total number of questions for current game
	private int totalQuestions;
	public int TotalQuestions
	{
		get { return totalQuestions; }
	}
	
	private int currentQuestion = -1;
	public int CurrentQuestion
	{
		get { return currentQuestion; }
		// Every assignment refreshes the label, so PlayGame's loop uses this property as its
		// counter; setting 0 with 5 questions shows "Question: 1/5".
		set // setter updates next question
		{
			currentQuestion = value;
			questionTextObject.text = "Question: " + (currentQuestion + 1).ToString ("N0") + "/" + totalQuestions.ToString ("N0");
		}
	}
	
	// Play button
	public GUIText questionTextObject;
	public TextMeshTyper[] buttons;
	public TextMeshTyper questionDisplay;
	
	/// <summary>
	/// -1 means no cheer has played yet; PlayCheer uses it to avoid repeating the last clip.
	/// </summary>
	private int lastCrowdCheer = -1;
	public AudioClip[] crowdCheerClips;
	private int lastCrowdAww = -1;
	public AudioClip[] crowdAwwClips;
	
	public AudioSource whaleThing;
	private bool whaleIn;
	
	// Variables for changing the environment with questions
	public GameObject[] nightObjects;
	public GameObject fireworksContainer;
	public float fadeOutToNightSpeed = 3f;
	public float fadeInToDaySpeed = 1f;
	
	// Use this for initialization
	IEnumerator Start ()
	{
		// Self-assignment only runs the setter, so the label starts as "Question: 0/0" from the
		// initial -1 and 0.
		CurrentQuestion = CurrentQuestion;
		
		// Start with the intro text
		questionDisplay.Text = FallacyData.instance.IntroText;
		
		// Block input until end of attract mode
		StateManager.instance.State = States.BlockingAnimation;
		
		// Kept hidden until the splash finishes, then activated and sent flying in.
		wizFly.gameObject.SetActiveRecursively(false);
		
		yield return new WaitForSeconds(0.05f);

		// Start attract mode music
		AudioManager.instance.PlayTitleMusic(0.4f);
		
		//Wait for the splash to finish.
		while( SplashManager.instance.performing ) {
			yield return 0;
		}
		
		wizFly.gameObject.SetActiveRecursively(true);
		wizFly.SendMessage("Fly", true);
		
		while (wizFly.m_IsFlying == true) yield return 0;
		
		// Show intro code
		GUIBase.instance.StartCodeDialog();
		// The short pause happens only if the code dialog actually opened.
		if( StateManager.instance.State == States.CodeBox ) {
			yield return new WaitForSeconds( 0.15f );
		}
		
		// Play welcome message
		int hour = System.DateTime.Now.Hour;
		// Hours 1–4 are late, 5–11 morning, 12–16 afternoon; every other hour, including midnight
		// (0), falls to evening.
		if (hour > 0 && hour < 5)
		{
			CharacterManager.instance.PlayRandomWelcomeLate();
		} else if (hour > 4 && hour < 12)
		{
			CharacterManager.instance.PlayRandomWelcomeMorning();
		} else if (hour > 11 && hour < 17)
		{
			CharacterManager.instance.PlayRandomWelcomeAfternoon();
		} else
		{
			CharacterManager.instance.PlayRandomWelcomeEvening();
		}
		
		while( StateManager.instance.State == States.CodeBox ) {
			yield return 0;
		}
		
		// Allow input
		StateManager.instance.State = States.BetweenGames;
		
		// Play attract mode until a button is pressed
		StartCoroutine("WaitForClickAtBeginning");
	}
	
	IEnumerator WaitForClickAtBeginning()
	{
		while (true)
		{
			GUILayer guiLayer = Camera.main.GetComponent( typeof( GUILayer ) ) as GUILayer;
			// Checks held keys and mouse buttons 0, 2 and 3 every frame.
			if ( Input.anyKey || Input.GetMouseButton( 0 ) || Input.GetMouseButton( 2 ) || Input.GetMouseButton( 3 ) )
			{
				// Only presses not over a GUI element start the new-game dialog, leaving presses
				// on GUI elements to those elements.
				if ( guiLayer.HitTest ( Input.mousePosition ) == null )
				{
					FallacyUIManager.instance.CloseDialogsForEndGame();
					FallacyUIManager.instance.StartNewGameDialog( false );
					yield break;
				}
				
			}
			
			yield return 0;
		}
	}
	
	public void StopAttract()
	{
		// Works because the coroutine was started by its string name.
		StopCoroutine("WaitForClickAtBeginning");
	}
	
	IEnumerator NewGameConfirmPressed()
	{
		// Halts any running game and the attract loop before the new-game animation, then waits
		// for the character to leave its newGame state.
		StopCoroutine( "PlayGame" );
		StopCoroutine( "WaitForClickAtBeginning" );
		
		// Animate replaying intro
		CharacterManager.instance.PlayRandomNewGame();
		
		while( CharacterManager.instance.State == CharacterManager.States.newGame ) {
			yield return 0;
		}
	}
	
	void FadeToNight()
	{
		foreach (GameObject go in nightObjects)
		{
			go.SendMessage("FadeToNight", fadeOutToNightSpeed);
		}
	}
	
	void FadeToDay()
	{
		foreach (GameObject go in nightObjects)
		{
			go.SendMessage("FadeToDay", fadeInToDaySpeed);
		}
	}
	
	IEnumerator InitiateNewGame()
	{
		AudioManager.instance.PlayGameMusic( 5.0f );
		if (whaleIn) {
			whaleThing.gameObject.SendMessage("Fly", false);
			whaleIn = false;
		}
		
		// The effect runs for 0.75 s, the overlay then covers the screen, and the scene is reset
		// beneath it (fireworks off, back to day, texts cleared) before the overlay is hidden.
		newGameEffect.BroadcastMessage("Toggle", true);
		yield return new WaitForSeconds(0.75f);
		newGameEffectOverlay.BroadcastMessage("SetVisible", true);
		
		yield return new WaitForSeconds(0.05f);
		
		fireworksContainer.SendMessage("Toggle", false);
		FadeToDay();
		newGameEffectOverlay.BroadcastMessage("SetVisible", false);
		
		// Reset question text
		questionDisplay.Text = "";
		for (int i = 0; i < buttons.Length; i++)
			buttons[i].Text = "";
		
		newGameZap.Play();
		newGameEffect.BroadcastMessage("Toggle", false);
		
		yield return new WaitForSeconds(1f);
	}
	
	IEnumerator DoneNewGame()
	{
		// Start play coroutine
		StartCoroutine( "PlayGame" );
		yield return 0;
	}
	
	void OnDisable() {
		s_Instance = null;
	}

	void OnEnable() {
		s_Instance = this;
	}
	
	/// <summary>
	/// Waits up to delay seconds by summing frame times, ending early on any key or mouse press
	/// that frame.
	/// </summary>
	IEnumerator DelayIntervalOrClick( float delay ) {		
		float timePassed = 0;
		
		while( timePassed < delay && ! ( Input.anyKeyDown || Input.GetMouseButtonDown( 0 ) || Input.GetMouseButtonDown( 1 ) || Input.GetMouseButtonDown( 2 ) ) ) {
			timePassed += Time.deltaTime;
			yield return 0;
		}
	}
	
	IEnumerator WaitUntilDoneCustom()
	{
		while (CharacterManager.instance.State == CharacterManager.States.custom)
			yield return 0;
	}
	
	/// <summary>
	/// Plays a random animation from the named container, then blocks until the character leaves
	/// its custom state.
	/// </summary>
	IEnumerator PlayCustom(string name)
	{
		// Random selection
		CharacterManager.instance.PlayRandomAnimationUsingContainer( name );
		
		// Block coroutines until we continue again
		yield return StartCoroutine("WaitUntilDoneCustom");
	}
	
	public void ChoseAnswer(int answerNumber)
	{
		if (answerNumber == correctAnswer)
		{
			inputResult = PlayerInputResult.Success;
		} else
		{
			inputResult = PlayerInputResult.Wrong;
		}
			
		awaitingInput = false;
	}

	IEnumerator PlayGame() {
		ScoreManager.instance.Score = 0;
		
		StateManager.instance.State = States.Playing;
		
		CharacterManager.instance.silliesOn = false;
		
		correctAnswers = 0;
		
		FallacyData.Quiz quiz = FallacyData.instance.Quizzes[quizSelection];
		// One round is added for the silly question: a 10-question quiz plays 11 rounds.
		totalQuestions = quiz.Questions.Length + 1;
		
		CurrentQuestion = 0;
		
		// Play the start animation and block until it is done
		yield return StartCoroutine( "PlayCustom", "Start" );
		
		// Integer Range excludes its upper bound, so the silly round is any index from 0 to
		// totalQuestions - 1.
		int sillyNumber = UnityEngine.Random.Range(0, totalQuestions);
		
		bool sillied = false;
		
		bool wasBlank = false;
		for ( CurrentQuestion = 0; CurrentQuestion < totalQuestions; CurrentQuestion++ ) {
			wasBlank = false;
			FallacyData.QuestionData question;
			// After the silly round, quiz indices shift back by one so each real question is asked
			// once: with 3 questions and silly at 1, rounds go Q0, silly, Q1, Q2.
			if (CurrentQuestion == sillyNumber)
			{
				// Silly question
				question = FallacyData.instance.Sillies[UnityEngine.Random.Range(0, FallacyData.instance.Sillies.Length)];
				sillied = true;
				wasBlank = true;
			} else {
				
				// Normal question
				if (sillied)
				{
					// We had a move earlier which was silly, so grab it and play it again
					question = quiz.Questions[CurrentQuestion - 1];
				}
				else
				{
					question = quiz.Questions[CurrentQuestion];
				}
			}
			
			// Show question
			questionDisplay.Text = question.Question;
			
			// Get list of options
			string[] options = question.RandomSetOfChoices;
			
			// Show each option
			for (int i = 0; i < buttons.Length; i++)
				buttons[i].Text = FallacyData.instance.FindDisplayName(options[i]);
			
			// Allow option to be selected
			inputResult = PlayerInputResult.Incomplete;
			// Exposed through AwaitingInput; ChoseAnswer clears it.
			awaitingInput = true;
			
			// Check which is correct
			for (int i = 0; i < 4; i++)
			{
				// Matches the answer string against the first four options only.
				if (question.Answer == options[i])
					correctAnswer = i;
			}
			
			// The whale flies in just for the silly round and leaves after its reaction.
			if (wasBlank) {
				whaleThing.Play();
				whaleThing.gameObject.SendMessage("Fly", true);
				whaleIn = true;
			}
			
			// Block until input
			while (inputResult == PlayerInputResult.Incomplete)
				yield return 0;
			
			// A right answer to the silly round still cheers but adds neither score nor a correct
			// answer.
			switch (inputResult)
			{
			case PlayerInputResult.Success:
				// Play success animation/sound (random?)
				if (wasBlank == false)
				{
					correctAnswers++;
					// Each correct real answer is worth 10000 points.
					ScoreManager.instance.Score += 10000;
					GUITextHighlight.Highlight(ScoreManager.instance.scoreTextObject, 1.5f);
				}
				
				PlayCheer();
				
				yield return new WaitForSeconds(0.2f);
				
				GUITextHighlight.Highlight(questionTextObject, 2.5f);
				
				yield return StartCoroutine("PlayCustom", "Good Move");
				break;
				
			case PlayerInputResult.Wrong:
				// Play failure/revision
				
				PlayAww();
				
				GUITextHighlight.Highlight(questionTextObject, 2.5f);
				
				// start character anim and block until it finishes
				yield return StartCoroutine("PlayCustom", "Bad Move");
				break;
			}
			
			// Give a break between choices
			if (wasBlank) {
				yield return new WaitForSeconds(0.1f);
				whaleThing.gameObject.SendMessage("Fly", false);
				whaleIn = false;
			}
		}
			
		// Back to normal characters
		CurrentQuestion = totalQuestions - 1;
		
		// Play victory music
		
		CharacterManager.instance.silliesOn = true;
		
		StateManager.instance.State = States.Won;
		
		FallacyUIManager.instance.CloseDialogsForEndGame();
		
		AudioManager.instance.PlayTitleMusic( 0.1f );
		
		// Fireworks!
		fireworksContainer.SendMessage("Toggle", true);
		FadeToNight();
		
		// The key joins the game name, "Quiz", the quiz index and "Aced", e.g. quiz 2 gives
		// gameName + "Quiz2Aced".
		bool wasAced = PlayerPrefs.GetInt (GameNameManager.instance.gameName + "Quiz" + quizSelection + "Aced") == 1;
		
		// From here on the percentage and ace checks exclude the silly round, e.g. 11 becomes 10.
		totalQuestions--; // Blank one doesn't count
		
		// Give brain bonus for 100%!
		lastBrainBonus = 0.00001f;
		// The bonus is granted only once per quiz, since the Aced flag is saved when it is given.
		if (wasAced == false && correctAnswers >= totalQuestions)
		{
			lastBrainBonus = 5f;
			BrainManager.instance.BrainUsage += lastBrainBonus;
			PlayerPrefs.SetInt(GameNameManager.instance.gameName + "Quiz" + quizSelection + "Aced", 1);
		}
		
		// Determine whether GOOD, BAD, INDIFFERENT
		float score = ((float)correctAnswers / (float) totalQuestions) * 100;
		
		
		// 8 of 10 (80) is good, 5 of 10 (50) indifferent, and 3 of 10 (30) bad because the middle
		// band needs more than 30.
		if (score > 70)
		{
			// Good score
			yield return StartCoroutine( "PlayCustom", "End Game - Good" );
		} else if (score <= 70 && score > 30)
		{
			// Indifferent score
			yield return StartCoroutine( "PlayCustom", "End Game - Indifferent" );
		} else
		{
			// Bad score
			yield return StartCoroutine( "PlayCustom", "End Game - Bad" );
		}
		
		congratulationsText.gameObject.active = true;
		// "Congratulations!" needs more than 5 correct and "Aced!" needs all; one correct gives "1
		// answer correct."
		congratulationsText.text = (correctAnswers > 5 ? "Congratulations!\n" : "")
			+ correctAnswers.ToString("N0") + (correctAnswers == 1 ? " answer" : " answers")
				+ " correct." + (correctAnswers < totalQuestions ? "" : "\nAced!");
		congratulationsText.gameObject.SendMessage("Fly", true);
		
		// All correct gets a cheer and none correct an aww; other results get neither.
		if (correctAnswers >= totalQuestions)
		{
			PlayCheer();
		}
		if (correctAnswers == 0)
		{
			PlayAww();
		}
		
		yield return new WaitForSeconds(1.2f);
		
		// Wait until receives input or timeout, then do annoyance
		GUITextHighlight.Highlight(congratulationsText, 1.5f);
		
		yield return new WaitForSeconds(0.4f);
		
		// Holds the result up to 2 s or until a press.
		yield return StartCoroutine( "DelayIntervalOrClick", 2.0f );
		
		congratulationsText.gameObject.SendMessage("Fly", false);
		yield return new WaitForSeconds(0.5f);
		
		congratulationsText.gameObject.active = false;
		
		// Add score
		HighscoreManager.instance.AddScore();
		// Back to between games with the end-game dialog, then the intro text is restored and the
		// options cleared.
		StateManager.instance.State = States.BetweenGames;
		
		FallacyUIManager.instance.StartEndGameDialog();
		
		// Erase text
		questionDisplay.Text = FallacyData.instance.IntroText;
		for (int i = 0; i < buttons.Length; i++)
			buttons[i].Text = "";
	}
	
	private void PlayCheer()
	{
		int crowdNumber = lastCrowdCheer;
		// Redraws until the clip differs from the last one, only when there is more than one clip;
		// with 3 clips and last 1, it repeats until it gets 0 or 2.
		while (crowdNumber == lastCrowdCheer && crowdCheerClips.Length > 1)
		{
			crowdNumber = UnityEngine.Random.Range(0, crowdCheerClips.Length);
		}
		
		// With a single clip the loop never runs, so the first call still holds -1 and is mapped
		// to 0.
		if (crowdNumber == -1)
			crowdNumber = 0;
		
		lastCrowdCheer = crowdNumber;
		
		AudioSourcex.PlayClipAtTransform(crowdCheerClips[crowdNumber], Camera.main.transform, 0.33f);
	}
	
	private void PlayAww()
	{
		// Same rule as PlayCheer: no back-to-back repeat when there are several clips, and -1 maps
		// to 0.
		int crowdNumber = lastCrowdAww;
		
		while (crowdNumber == lastCrowdAww && crowdAwwClips.Length > 1)
		{
			crowdNumber = UnityEngine.Random.Range(0, crowdAwwClips.Length);
		}
		
		if (crowdNumber == -1)
			crowdNumber = 0;
		
		lastCrowdAww = crowdNumber;
		
		AudioSourcex.PlayClipAtTransform(crowdAwwClips[crowdNumber], Camera.main.transform, 0.33f);
	}
}
