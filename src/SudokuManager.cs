/*
 * Runs the Sudoku scene's flow as a singleton component: a startup coroutine plays the intro, the
 * code dialog and a time-of-day welcome before opening the new-game dialog. Update watches for the
 * Won state and runs the win sequence. InitiateNewGame builds a board on the asteroid and ends in
 * the Playing state. Removing the old board is split across two steps: FloatAwayBoard waits on the
 * gameUpToDispose flag, and DoneNewGame sets it. Undo, redo and hint handlers change the board
 * model and spawn effects at each affected cell.
 */
using System;
using System.Collections;
using UnityEngine;

public class SudokuManager : MonoBehaviour
{
	public FlyInAndOut sunFly;
    public GameObject asteroidLightningEmitter;
    public Transform asteroidLightningTarget;
	public Transform gameAsteroid;
	public Transform fullAsteroid;
    public BoardMover boardPrefab;
	/// <summary>
	/// Replaced by the freshly instantiated board each time InitiateNewGame runs; the undo, redo
	/// and hint handlers read its model.
	/// </summary>
	public SudokuBoardDisplay board;
    public Transform boardDiscardHalfPrefab;
    public GameObject hintLightningEmitter;
    public GameObject hintEffect;
	public GameObject historyChangeEffect;
	/// <summary>
	/// Set by DoneNewGame and polled by FloatAwayBoard, which waits until it is true and then
	/// clears it again.
	/// </summary>
	private bool gameUpToDispose = false;

	public AudioClip titleMusic;
	public AudioClip gameMusic;

	public bool continueGame;

	public GameObject congratsObject;
	public GUIText brainUsageObject;
	public AudioCrumb undoCrumb;
	public AudioCrumb redoCrumb;
	public AudioCrumb hintCrumb;
	public AudioCrumb sunFlareCrumb;
	public AudioCrumb floatAwayCrumb;
	public AudioCrumb floatInCrumb;
	public GameObject fireworksGuns;
	
	//--------------------------------------------------------------------------------
	// Accessors
	//--------------------------------------------------------------------------------
	
	private static SudokuManager s_Instance;
	public static SudokuManager instance
	{
		get
		{
			// Awake normally fills this, so the scene search only runs if instance is read before
			// that object's Awake.
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(SudokuManager)) as SudokuManager;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one SudokuManager in the scene.");
			}
			return s_Instance;
		}
	}
	
	/// <summary>
	/// The input is shifted by 10 and floored at 10, so any time of 0 or below scores as 10. The
	/// inner Max floors the raw curve at 100 before scaling, so the smallest result is 10000 times
	/// difficultyMod. Tracing time 0: time becomes 10, atan(10)/10^0.94 is about 0.169, times 2000
	/// gives about 337.8. Adding 0.07 and subtracting 100 leaves about 237.9, and times 10000 gives
	/// about 2.38 million before difficultyMod*100.
	/// </summary>
	public static float TimeToScore(float time, float difficultyMod)
	{
		time = Mathf.Max(time + 10, 10);

		return Mathf.Max(
					10000 *
					((Mathf.Atan(time) /
						Mathf.Pow(time, 0.94f)
						* 2000) -
					((time-7000) * 0.00001f) -
					(1000 / time)), 100)
					* difficultyMod * 100;
	}

	//--------------------------------------------------------------------------------
	// Private Member Functions
	//--------------------------------------------------------------------------------

	private void UpdateBrainUsage()
	{
		float brainUsage = PlayerPrefs.GetFloat("BrainUsage", 0);

		// A stored value of 0 and a missing key both read as 0 here and show "??". Any other value
		// is shown truncated to a whole percent.
		if (brainUsage == 0)
			brainUsageObject.text = "Brain Usage: ??";
		else
			brainUsageObject.text = "Brain Usage: " +
				(int)PlayerPrefs.GetFloat("BrainUsage", 0) + "%";
	}
	
	private IEnumerator Start()
	{
		// We know we're waiting for splash to finish anyway,
		// so spend the delay updating brain usage
		UpdateBrainUsage();

		AudioManager.instance.PlayTitleMusic(0);

		yield return new WaitForSeconds(1);

		while (SplashManager.instance.performing)
			yield return 0;

		// Start intro for this scene
		sunFly.SendMessage("Fly", true);
		yield return new WaitForSeconds(0.2f);

		// Polled each frame, so this loop waits for the sun's fly-in started above to finish.
		while (sunFly.m_IsFlying)
			yield return 0;

		GUIBase.instance.StartCodeDialog();
		if (StateManager.instance.State == States.CodeBox)
			yield return new WaitForSeconds(0.15f);

		while (StateManager.instance.State == States.CodeBox)
			yield return 0;
		
		int hour = DateTime.Now.Hour;
		// Hours 1–4 get the late greeting, 5–11 morning, 12–16 afternoon, and everything else,
		// including hour 0, gets evening.
		if (hour > 0 && hour < 5)
			CharacterManager.instance.PlayRandomWelcomeLate();
		else if (hour > 4 && hour < 12)
			CharacterManager.instance.PlayRandomWelcomeMorning();
		else if (hour > 11 && hour < 17)
			CharacterManager.instance.PlayRandomWelcomeAfternoon();
		else
			CharacterManager.instance.PlayRandomWelcomeEvening();

		// Net: to avoid overlap
		while (StateManager.instance.State == States.CodeBox)
			yield return 0;

		yield return new WaitForSeconds(0.15f);
		
		// Start new game dialog
		StateManager.instance.State = States.BetweenGames;
		SudokuUIManager.instance.StartNewGameDialog(false);

		yield break;
	}
	
	private void Update()
	{
		if (StateManager.instance.State == States.Won)
		{
			// Leaving Won in the same frame keeps Update from starting a second Win coroutine on
			// the next frame.
			StateManager.instance.State = States.BlockingAnimation;
			StartCoroutine("Win");
		}
	}
	
	private IEnumerator DelayIntervalOrClick(float delay)
	{
		float passed = 0;
		// Ends when the delay has elapsed or on the first frame with any key or any of the three
		// mouse buttons pressed.
		while (passed < delay &&
				!Input.anyKeyDown &&
				!Input.GetMouseButtonDown(0) &&
				!Input.GetMouseButtonDown(1) &&
				!Input.GetMouseButtonDown(2))
		{
			passed += Time.deltaTime;
			yield return 0;
		}
	}

	private IEnumerator DelayClickOrFinishedPlaying(Animation anim)
	{
		while (anim.isPlaying &&
				!Input.anyKeyDown &&
				!Input.GetMouseButtonDown(0) && 
				!Input.GetMouseButtonDown(1) &&
				!Input.GetMouseButtonDown(2))
			yield return 0;

		// On an early key or click, every state of the animation is sped up tenfold instead of
		// being cut off. The loop below then waits for it to finish.
		if (anim.isPlaying)
			foreach (AnimationState state in anim)
				state.speed *= 10;

		while (anim.isPlaying)
			yield return 0;
	}
	
	private IEnumerator Win()
	{
		// Clears the saved-game flag, since a won game has nothing left to continue.
		PlayerPrefs.SetInt("SudokuSavedAvailable", 0);
		gameObject.SendMessage("PlayRandomWin");

		AudioManager.instance.PlayTitleMusic(0.25f);
		
		Invoke("ToggleFireworksOn", UnityEngine.Random.Range(1f, 1.5f));

		congratsObject.active = true;
		congratsObject.SendMessage("Fly", true);
		// Started without waiting, so this coroutine waits on gameUpToDispose while the
		// congratulations show.
		StartCoroutine("FloatAwayBoard");
		yield return StartCoroutine("DelayIntervalOrClick", 5.0f);
		congratsObject.SendMessage("Fly", false);
		yield return new WaitForSeconds(0.5f);
		congratsObject.active = false;
		StateManager.instance.State = States.BetweenGames;
		gameObject.SendMessage("StartEndGameDialog", true);
	}
	
	private void ToggleFireworksOn()
	{
		fireworksGuns.SendMessage("Toggle", true);
	}

	private IEnumerator InitiateNewGame()
	{
		// Notify fireworks to turn off
		fireworksGuns.SendMessage("Toggle", false);

		// Do visuals (the ones that aren't played along the transition)
		asteroidLightningEmitter.SendMessage("SetTarget", asteroidLightningTarget);
		asteroidLightningEmitter.BroadcastMessage("Toggle", true);
		// Gives the lightning 0.6 seconds on the asteroid before the board is placed.
		yield return new WaitForSeconds(0.6f);

		// While materialization is going...
		BoardMover bm = Instantiate(boardPrefab, gameAsteroid.position,
			gameAsteroid.rotation) as BoardMover;
		// Parenting the board with zero local position and unit scale makes it sit exactly at the
		// game asteroid, whatever the prefab's own transform.
		bm.transform.parent = gameAsteroid;
		bm.transform.localPosition = Vector3.zero;
		bm.transform.localScale = Vector3.one;
		board = bm.board;

		Transform boardDiscardHalf = Instantiate(boardDiscardHalfPrefab, gameAsteroid.position,
			gameAsteroid.rotation) as Transform;
		boardDiscardHalf.transform.parent = gameAsteroid;
		boardDiscardHalf.transform.localPosition = Vector3.zero;
		boardDiscardHalf.transform.localScale = Vector3.one;
		
		// The full asteroid stays hidden while the board materializes and returns 5.5 seconds
		// later, just before play starts. Counted from the start, the state becomes Playing after
		// about 6.1 seconds.
		fullAsteroid.gameObject.active = false;
		
		asteroidLightningEmitter.BroadcastMessage("Toggle", false);

		// Song should start when the board is created
		AudioManager.instance.PlayGameMusic(7);
		yield return new WaitForSeconds(3.5f);

		AudioSourcex.PlayCrumbAtTransform(floatInCrumb, Camera.main.transform);

		yield return new WaitForSeconds(2f);

		fullAsteroid.gameObject.active = true;

		// Let the game begin!
		StateManager.instance.State = States.Playing;

		yield break;
	}

	private IEnumerator FloatAwayBoard()
	{
		while (!gameUpToDispose)
			yield return 0;

		// With no board yet (the first game) there is nothing to float away.
		if (SudokuBoardDisplay.instance == null)
		{
			gameUpToDispose = false;
			yield break;
		}

		// Play float away sound
		AudioSourcex.PlayCrumbAtTransform(floatAwayCrumb, Camera.main.transform);
		// Adding a Rigidbody hands the board's parent to physics so it drifts away. After three
		// seconds that whole parent is destroyed.
		SudokuBoardDisplay.instance.transform.parent.gameObject.AddComponent(typeof(Rigidbody));

		yield return new WaitForSeconds(3);

		Destroy(SudokuBoardDisplay.instance.transform.parent.gameObject);

		gameUpToDispose = false;
	}

	private IEnumerator DisposeCurrentGame()
	{
		// Not awaited; the board stays until DoneNewGame sets gameUpToDispose.
		StartCoroutine("FloatAwayBoard");

		CharacterManager.instance.PlayRandomNewGame();
		yield break;
	}

	private void DoneNewGame()
	{
		gameUpToDispose = true;
	}

	private void Awake()
	{
		s_Instance = this;
	}

    private void OnApplicationQuit()
    {
        Save();
    }

    private void UndoButtonPressed()
    {
		AudioSourcex.PlayCrumbAtTransform(undoCrumb, Camera.main.transform);
        // The returned list holds the cells the step changed. Each one gets a history effect at
        // its world position; the other undo and redo handlers repeat this pattern.
        ArrayList changed = board.board.DoUndo();

        foreach (SudokuBoard.Point pt in changed) {
			Vector3 loc = SudokuBoardDisplay.instance.WorldPositionOfCell(pt.row, pt.col);

            Instantiate(historyChangeEffect, loc, Quaternion.identity);
        }
    }

	private void UndoAllButtonPressed()
	{
		AudioSourcex.PlayCrumbAtTransform(undoCrumb, Camera.main.transform);
		ArrayList changed = board.board.DoUndoAll();

		foreach (SudokuBoard.Point pt in changed) {
			Vector3 loc = SudokuBoardDisplay.instance.WorldPositionOfCell(pt.row, pt.col);
			
			Instantiate(historyChangeEffect, loc, Quaternion.identity);
		}
	}
    
    private void RedoButtonPressed()
    {
		AudioSourcex.PlayCrumbAtTransform(redoCrumb, Camera.main.transform);
        ArrayList changed = board.board.DoRedo();

        foreach (SudokuBoard.Point pt in changed) {
			Vector3 loc = SudokuBoardDisplay.instance.WorldPositionOfCell(pt.row, pt.col);

            Instantiate(historyChangeEffect, loc, Quaternion.identity);
        }
    }

	private void RedoAllButtonPressed()
	{
		AudioSourcex.PlayCrumbAtTransform(redoCrumb, Camera.main.transform);
		ArrayList changed = board.board.DoRedoAll();

		foreach (SudokuBoard.Point pt in changed) {
			Vector3 loc = SudokuBoardDisplay.instance.WorldPositionOfCell(pt.row, pt.col);
			
			Instantiate(historyChangeEffect, loc, Quaternion.identity);
		}
	}
    
    private void PerformHintEffect()
    {
        StartCoroutine("HintHandler");
    }
    
    private IEnumerator HintHandler()
    {
		SudokuBoard.Point pt = board.board.GetNextHintLocation();
		
		// A row of -1 means there is no hint location, and then nothing happens.
		if (pt.row != -1)
		{
			Vector3 loc = SudokuBoardDisplay.instance.WorldPositionOfCell(pt.row, pt.col);
			
			// A temporary empty object serves as the lightning target because SetTarget takes a
			// Transform; it is destroyed five seconds later.
			Transform locT = new GameObject("Hint Location").transform;
			locT.position = loc;
			
			hintLightningEmitter.SendMessage("SetTarget", locT);
			hintLightningEmitter.BroadcastMessage("Toggle", true);
			AudioSourcex.PlayCrumbAtTransform(hintCrumb, Camera.main.transform);

			// The lightning strikes for 0.3 seconds before the effect appears and the hint is
			// applied to the model.
			yield return new WaitForSeconds(0.3f);

			Instantiate(hintEffect, locT.position, locT.rotation);

			board.board.PerformHintAtLocation(pt);
			
			// Flash to say something
			GUITextHighlight.Highlight(SudokuBoardDisplay.instance.timeObject, 2);
			
			hintLightningEmitter.BroadcastMessage("Toggle", false);
			Destroy(locT.gameObject, 5);
		}
    }
    
	private IEnumerator SunFlare()
	{
		AudioSourcex.PlayCrumbAtTransform(sunFlareCrumb, Camera.main.transform);

		float passed = 0;
		GlowEffect glow = (Camera.main.GetComponent(typeof(GlowEffect)) as GlowEffect);
		// With no glow component on the main camera, only the sound plays.
		if (!glow)
			yield break;
		float start = glow.glowIntensity;

		while (passed < 0.75f)
		{
			// Rises over 0.75 seconds toward 1.75 with Berp, then falls back linearly over another
			// 0.75 seconds.
			glow.glowIntensity = Mathfx.Berp(start, 1.75f, passed/0.75f);
			passed += Time.deltaTime;
			yield return 0;
		}

		passed = 0;
		while (passed < 0.75f)
		{
			glow.glowIntensity = Mathf.Lerp(1.75f, start, passed/0.75f);
			passed += Time.deltaTime;
			yield return 0;
		}

		// Restores the exact starting intensity, because the last frame of the fade can stop short
		// of reaching it.
		glow.glowIntensity = start;

		yield break;
	}
	
	private void Save()
	{
		// No board display exists before the first game, so quitting then saves nothing.
		if (SudokuBoardDisplay.instance != null)
		{
			SudokuBoardDisplay.instance.Save();
		}
	}
}
