/*
 * Runs a par-scored puzzle game of reaction balls on a board that sits on an asteroid. Start waits
 * for the splash, the sun fly-in and the code dialog, then opens the new-game dialog.
 * InitiateNewGame builds the board, resets the counters and loads level 1. LevelComplete grades
 * the shots against par, clears the pieces and then either loads the next level or runs Win.
 * RetryLevel reloads the current level. The two share retryLock and levelCompleteLock so that
 * neither runs over the other, and FloatAwayBoard stops both by name and clears the locks before
 * it discards the board.
 */
using UnityEngine;
using System.Collections;

public class ReactionManager : MonoBehaviour {
	private static ReactionManager s_Instance;

	/// <summary>
	/// Looks up the scene's ReactionManager on first use and caches it; if there is none it only
	/// logs, so callers get null.
	/// </summary>
	public static ReactionManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(ReactionManager)) as ReactionManager;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one ReactionManager in the scene.");
			}
			return s_Instance;
		}
	}
	
	/// <summary>
	/// Dropping the cached reference on quit keeps the static field from outliving the scene
	/// object.
	/// </summary>
	void OnApplicationQuit ()
	{
		s_Instance = null;
	}
	
	private int boardSize = 8;
	private float spacing = 0.44f;
	private GameObject currentBoard;
	public ReactionBall[] ballPrefabs;
	public Transform ballSack;
	public GameObject fireworksGuns;
	public FlyInAndOut sunFly;
	public GameObject asteroidLightningEmitter;
	public Transform asteroidLightningTarget;
	public Transform gameAsteroid;
	public Transform fullAsteroid;
	public BoardMover boardPrefab;
	public Transform boardDiscardHalfPrefab;
	
	private bool gameUpToDispose = false;

	public AudioClip titleMusic;
	public AudioClip gameMusic;
	
	public GameObject congratsObject;
	
	public int ballCount = 0;
	public int BallCount
	{
		set { ballCount = value; }
		get { return ballCount; }
	}

	private Transform dropSack;
	/// <summary>
	/// Looked up by tag only while the field is empty; InitiateNewGame also overwrites it with a
	/// fresh lookup.
	/// </summary>
	public Transform DropSack
	{
		get
		{
			if (!dropSack) { dropSack = GameObject.FindGameObjectWithTag("Drop Sack").transform; }
			return dropSack;
		}
	}
	
	public GUIText totalShotsTextObject;
	private int totalShots = 0;
	/// <summary>
	/// Each assignment also rewrites the label; N0 adds group separators, so 1234 shows as "Total
	/// Shots: 1,234" in an English culture.
	/// </summary>
	public int TotalShots
	{
		set
		{
			totalShots = value;
			totalShotsTextObject.text = "Total Shots: "+totalShots.ToString("N0");
		}
		get { return totalShots; }
	}
	
	public GUIText shotsTextObject;
	private int shots = 0;
	public int Shots
	{
		set
		{
			shots = value;
			shotsTextObject.text = "Shots: "+shots.ToString("N0");
		}
		get { return shots; }
	}
	
	public GUIText parTextObject;
	private int par = 0;
	public int Par
	{
		set
		{
			par = value;
			parTextObject.text = "Par: "+par.ToString("N0");
		}
		get { return par; }
	}
	
	public TextButton retryLevelButton;
	
	public int courseSelection = 0;
	public float lastBrainBonus = 0;
	public int pars = 0;
	public int birdies = 0;
	public int eagles = 0;
	public int lastScore = 0;
	public ReactionLevelManager.Course course;

	/// <summary>
	/// Counts retries of the current level; RetryLevel uses it so each retry leaves exactly one
	/// penalty shot in the totals.
	/// </summary>
	private int levelRetries = 0;
	
	public AudioCrumb retryCrumb;
	public AudioCrumb floatInCrumb;
	public AudioCrumb floatAwayCrumb;
	public AudioCrumb sunFlareCrumb;
	
	/// <summary>
	/// retryLock is held while LevelComplete clears and advances the board; levelCompleteLock is
	/// held while RetryLevel rebuilds it.
	/// </summary>
	private bool retryLock = false;
	private bool levelCompleteLock = false;
	
	IEnumerator Start ()
	{
		AudioManager.instance.PlayMusic(titleMusic, 0, 0.4f);
		yield return new WaitForSeconds(1);
		while (SplashManager.instance.performing)
		{
			yield return 0;
		}
		sunFly.SendMessage("Fly", true);
		yield return new WaitForSeconds(0.2f);
		while (sunFly.m_IsFlying)
		{
			yield return 0;
		}
		GUIBase.instance.StartCodeDialog();
		if (StateManager.instance.State == States.CodeBox)
		{
			yield return new WaitForSeconds(0.15f);
		}
		
		// Hours 1–4 get the late greeting, 5–11 morning and 12–16 afternoon; midnight and 17–23
		// fall through to evening.
		int currentHour = System.DateTime.Now.Hour;

		if (currentHour > 0 && currentHour < 5) { CharacterManager.instance.PlayRandomWelcomeLate(); }
		else if (currentHour > 4 && currentHour < 12) { CharacterManager.instance.PlayRandomWelcomeMorning(); }
		else if (currentHour > 11 && currentHour < 17) { CharacterManager.instance.PlayRandomWelcomeAfternoon(); }
		else { CharacterManager.instance.PlayRandomWelcomeEvening(); }

		// The game state only moves to BetweenGames once the code dialog has left the CodeBox
		// state.
		while (StateManager.instance.State == States.CodeBox)
		{
			yield return 0;
		}
		yield return new WaitForSeconds(0.15f);
		StateManager.instance.State = States.BetweenGames;
		ReactionUIManager.instance.StartNewGameDialog(false);
		yield return 0;
	}
	
	IEnumerator DelayIntervalOrClick (float delay) // break delay early with a click
	{
		float timePassed = 0;
		while (timePassed < delay && !Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2))
		{
			timePassed += Time.deltaTime;
			yield return 0;
		}
	}
	
	/// <summary>
	/// On a key or click, every animation state is sped up tenfold, and the coroutine then waits
	/// for playback to finish.
	/// </summary>
	IEnumerator DelayClickOrFinishedPlaying (Animation anim) // go fast with a click
	{
		while (anim.isPlaying && !Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2))
		{
			yield return 0;
		}
		
		if (anim.isPlaying)
		{
			foreach (AnimationState animState in anim)
			{
				animState.speed = animState.speed*10;
			}
		}
		while (anim.isPlaying)
		{
			yield return 0;
		}
	}
	
	IEnumerator Win ()
	{
		StateManager.instance.State = States.Won;
		lastScore = GetScore();
		// Example: a score of 150000 gives 1.0 and 300000 gives about 1.74; a score of 1000 gives
		// about 0.018, which the clamp raises to 0.1, and the cap is 2.
		lastBrainBonus = Mathf.Clamp(Mathf.Pow(lastScore/150000f,0.8f),0.1f,2);
		BrainManager.instance.BrainUsage += lastBrainBonus;
		// The default of 99999999 means the first finished game on a course always sets a best;
		// fewer total shots count as better.
		int lastPersonalBest = PlayerPrefs.GetInt(GameNameManager.instance.gameName + "PersonalBest" + course.name, 99999999);
		if (TotalShots < lastPersonalBest)
		{
			PlayerPrefs.SetInt(GameNameManager.instance.gameName + "PersonalBest" + course.name, TotalShots);
		}
		gameObject.SendMessage("PlayRandomWin");
		AudioManager.instance.PlayMusic(titleMusic, 0.25f, 0.4f);
		Invoke("ToggleFireworksOn", Random.Range(1,1.5f));
		congratsObject.active = true;
		congratsObject.SendMessage("Fly", true);
		yield return StartCoroutine("FloatAwayBoard");
		yield return StartCoroutine("DelayIntervalOrClick", 5f);
		congratsObject.SendMessage("Fly", false);
		yield return new WaitForSeconds(0.5f);
		HighscoreManager.instance.AddScore(lastScore);
		congratsObject.active = false;
		StateManager.instance.State = States.BetweenGames;
		gameObject.SendMessage("StartEndGameDialog", true);
		// Finishing course 0 stores a course selection of 1.
		if (courseSelection == 0)
		{
			PlayerPrefs.SetInt(GameNameManager.instance.gameName + "CourseSelection", courseSelection+1);
		}
	}
	
	void ToggleFireworksOn ()
	{
		fireworksGuns.SendMessage("Toggle", true);
	}

	IEnumerator InitiateNewGame ()
	{
		fireworksGuns.SendMessage("Toggle", false);
		asteroidLightningEmitter.SendMessage("SetTarget", asteroidLightningTarget);
		asteroidLightningEmitter.BroadcastMessage("Toggle", true);
		yield return new WaitForSeconds(0.6f);
		// The board is parented to the asteroid and its local transform is reset, so it sits at
		// the asteroid's origin at unit scale.
		BoardMover newBoard = Instantiate(boardPrefab, gameAsteroid.position, gameAsteroid.rotation) as BoardMover;
		newBoard.transform.parent = gameAsteroid;
		newBoard.transform.localPosition = Vector3.zero;
		newBoard.transform.localScale = Vector3.one;
		currentBoard = newBoard.gameObject;
		Transform boardDiscardHalf = Instantiate(boardDiscardHalfPrefab, gameAsteroid.position, gameAsteroid.rotation) as Transform;
		boardDiscardHalf.transform.parent = gameAsteroid;
		boardDiscardHalf.transform.localPosition = Vector3.zero;
		boardDiscardHalf.transform.localScale = Vector3.one;
	
		// The sacks are looked up again after the board is created, replacing any earlier
		// references.
		GameObject newBallSack = GameObject.FindWithTag("Ball Sack");
		if (newBallSack) { ballSack = newBallSack.transform; } else { Debug.Log("Error: Cannot find ball sack."); }
		GameObject newDropSack = GameObject.FindWithTag("Drop Sack");
		if (newDropSack) { dropSack = newDropSack.transform; } else { Debug.Log("Error: Cannot find drop sack."); }
	
		fullAsteroid.gameObject.active = false;
	
		asteroidLightningEmitter.BroadcastMessage("Toggle", false);

		AudioManager.instance.PlayMusic(gameMusic, 7);
		
		yield return new WaitForSeconds(3.5f);
		floatInCrumb.Play();
		yield return new WaitForSeconds(2);
		// Counters are reset only after the 5.5 seconds of lead-in, so the old values stay on the
		// labels until then.
		LevelManager.instance.Level = 1;
		TotalShots = 0;
		Shots = 0;
		BallCount = 0;
		pars = 0;
		birdies = 0;
		eagles = 0;
		course = ReactionLevelManager.instance.GetCourse(courseSelection);
		LevelManager.instance.postfix = " / "+course.numberOfLevels;
		LoadBoard(courseSelection, LevelManager.instance.Level - 1);
		levelRetries = 0;
		fullAsteroid.gameObject.active = true;
		StateManager.instance.State = States.Playing;
	}
	
	int GetScore ()
	{
		// Example: coursePar 36, 40 total shots, 2 pars, 1 birdie, no eagles and difficulty 1
		// gives 1000*68 + 4000 + 3000 = 75000; the result is never below 1.
		return (int)Mathf.Max(1,(1000*(course.coursePar*3-TotalShots) + 2000*pars + 3000*birdies + 4000*eagles) * course.difficulty);
	}

	IEnumerator FloatAwayBoard ()
	{
		if (currentBoard)
		{
			// Stops level flow so neither coroutine spawns a new board while this one is
			// discarded, and frees the locks they may have left set.
			StopCoroutine("LevelComplete");
			StopCoroutine("RetryLevel");
			retryLock = levelCompleteLock = false;
			yield return StartCoroutine("DisposeGamePieces");
			floatAwayCrumb.Play();
			// The added Rigidbody lets physics carry the board off for three seconds before it is
			// destroyed.
			currentBoard.AddComponent(typeof(Rigidbody));
			yield return new WaitForSeconds(3);
			Destroy(currentBoard);
			currentBoard = null;
		}
	}
	
	IEnumerator DisposeCurrentGame ()
	{
		yield return StartCoroutine("FloatAwayBoard");
		CharacterManager.instance.PlayRandomNewGame();
	}
	
	void DoneNewGame ()
	{
		gameUpToDispose = true;
	}
	
	IEnumerator LevelComplete ()
	{
		// The lock is checked again after every yield, so a retry that starts during the
		// character's reaction cancels this coroutine.
		if (levelCompleteLock) { yield break; }
		ReactionUIManager.instance.CloseDialogsForEndGame();
		// On the last level the state turns to Won at once, before the reaction plays.
		if (LevelManager.instance.Level == ReactionLevelManager.instance.NumberOfLevelsInCourse(courseSelection))
		{
			StateManager.instance.State = States.Won;
		}
		yield return new WaitForSeconds(0.33f);
		if (levelCompleteLock) { yield break; }
		// With par 4: 1–2 shots play the excellent reaction and count as an eagle, 3 is good and
		// counts as a birdie, 4 is indifferent and counts as a par, 5 is bad and 6 or more is
		// horrible.
		if (Shots < (Par-1))
		{
			CharacterManager.instance.PlayRandomExcellentMove();
			while (CharacterManager.instance.State == CharacterManager.States.excellentMove)
			{
				if (levelCompleteLock) { yield break; }
				yield return 0;
			}
		}
		else if (Shots < Par)
		{
			CharacterManager.instance.PlayRandomGoodMove();
			while (CharacterManager.instance.State == CharacterManager.States.goodMove)
			{
				if (levelCompleteLock) { yield break; }
				yield return 0;
			}
		}
		else if (Shots == Par)
		{
			CharacterManager.instance.PlayRandomIndifferentMove();
			while (CharacterManager.instance.State == CharacterManager.States.indifferentMove)
			{
				if (levelCompleteLock) { yield break; }
				yield return 0;
			}
		}
		else if (Shots <= (Par+1))
		{
			CharacterManager.instance.PlayRandomBadMove();
			while (CharacterManager.instance.State == CharacterManager.States.badMove)
			{
				if (levelCompleteLock) { yield break; }
				yield return 0;
			}
		}
		else
		{
			CharacterManager.instance.PlayRandomHorribleMove();
			while (CharacterManager.instance.State == CharacterManager.States.horribleMove)
			{
				if (levelCompleteLock) { yield break; }
				yield return 0;
			}
		}
		if (levelCompleteLock) { yield break; }
		// Retries are blocked from here until the next board is loaded or Win has started.
		retryLock = true;
		if (Shots < (Par-1)) { eagles++; }
		else if (Shots < Par) { birdies++; }
		else if (Shots == Par) { pars++; }
		yield return StartCoroutine("DisposeGamePieces");
		// The drop sack is swept once now and again after one frame, catching anything in it at
		// that point.
		foreach (Transform piece in DropSack)
		{
			piece.gameObject.SendMessage("Destroy");
		}
		yield return 0;
		foreach (Transform piece in DropSack)
		{
			piece.gameObject.SendMessage("Destroy");
		}
		// Level is one-based, so it equals the course's level count only on the final level.
		if (LevelManager.instance.Level == ReactionLevelManager.instance.NumberOfLevelsInCourse(courseSelection))
		{
			StartCoroutine("Win");
		}
		else
		{
			LevelManager.instance.Level += 1;
			GUITextHighlight.Highlight(LevelManager.instance.levelTextObject, 1.5f);
			levelRetries = 0;
			Shots = 0;
			// LoadBoard takes a zero-based index, so the new one-based Level minus one is passed.
			LoadBoard(courseSelection, LevelManager.instance.Level - 1);
		}
		retryLock = false;
	}

	IEnumerator RetryLevel ()
	{
		if (retryLock) { yield break; }
		levelCompleteLock = true;
		AudioSourcex.PlayCrumbAtTransform(retryCrumb, Camera.main.transform);
		// The pieces are swept three times: now, one frame later and after 0.1 seconds.
		DisposeGamePiecesNow();
		yield return 0;
		DisposeGamePiecesNow();
		yield return new WaitForSeconds(0.1f);
		DisposeGamePiecesNow();
		// Example: 5 shots on a first try leave 1 shot for the level; 3 more shots then a second
		// retry subtract 3, so Shots is 2 and the level counts 2 in the total.
		TotalShots -= (Shots - levelRetries);
		levelRetries++;
		Shots = levelRetries;
		TotalShots += 1;
		GUITextHighlight.Highlight(totalShotsTextObject, 2f);
		LoadBoard(courseSelection, LevelManager.instance.Level - 1);
		levelCompleteLock = false;
	}
	
	void RetryLevelPressed ()
	{
		if (StateManager.instance.State == States.Playing)
		{
			StartCoroutine("RetryLevel");
		}
	}

	/// <summary>
	/// Drop-sack pieces are told to destroy themselves at once, while the balls shrink from scale 1
	/// to 0.01 over half a second before they are destroyed.
	/// </summary>
	IEnumerator DisposeGamePieces ()
	{
		float timePassed = 0;
		float transitionTime = 0.5f;
		foreach (Transform piece in DropSack)
		{
			piece.gameObject.SendMessage("Destroy");
		}
		while (timePassed < transitionTime)
		{
			timePassed += Time.deltaTime;
			foreach (Transform ball in ballSack)
			{
				ball.localScale = Vector3.Lerp(Vector3.one, new Vector3(0.01f,0.01f,0.01f), timePassed/transitionTime);
			}
			yield return 0;
		}
		foreach (Transform ball in ballSack)
		{
			Destroy(ball.gameObject);
		}
	}
	
	void DisposeGamePiecesNow ()
	{
		foreach (Transform piece in DropSack)
		{
			piece.gameObject.SendMessage("Destroy");
		}
		foreach (Transform ball in ballSack)
		{
			Destroy(ball.gameObject);
		}
	}
	
	/// <summary>
	/// The sound plays even without a GlowEffect; otherwise the glow eases up to 1.75 over 0.75 s,
	/// falls linearly back over 0.75 s and is finally set exactly to its starting value.
	/// </summary>
	IEnumerator SunFlare ()
	{
		sunFlareCrumb.Play();
		float timePassed = 0;
		GlowEffect glowEffect = Camera.main.GetComponent(typeof(GlowEffect)) as GlowEffect;
		if (!glowEffect) { yield break; }
		float glowIntensityStart = glowEffect.glowIntensity;
		while (timePassed < 0.75f)
		{
			glowEffect.glowIntensity = Mathfx.Berp(glowIntensityStart, 1.75f, timePassed/0.75f);
			timePassed += Time.deltaTime;
			yield return 0;
		}
		timePassed = 0;
		while (timePassed < 0.75f)
		{
			glowEffect.glowIntensity = Mathf.Lerp(1.75f, glowIntensityStart, timePassed/0.75f);
			timePassed += Time.deltaTime;
			yield return 0;
		}
		glowEffect.glowIntensity = glowIntensityStart;
	}

	/// <summary>
	/// Compares a level cell against the prefab references themselves, so it matches only cells
	/// that hold a ball prefab.
	/// </summary>
	bool IsABall (GameObject go)
	{
		foreach (ReactionBall ball in ballPrefabs)
		{
			if (go == ball.gameObject) { return true; }
		}
		return false;
	}

	/// <summary>
	/// levelNumber is zero-based. It sets Par and the one-based Level, lays out an 8×8 grid 0.44
	/// apart with rows going downward, and counts the cells that are balls. For example, row 2,
	/// column 3 lands at local (1.32, -0.88, 0).
	/// </summary>
	void LoadBoard (int courseNumber, int levelNumber)
	{
		level = ReactionLevelManager.instance.GetLevelOfCourse(courseNumber, levelNumber);
		if (level == null)
		{
			Debug.Log("Cannot find level "+levelNumber+" in course number "+courseNumber);
			return;
		}
		Par = level.par;
		LevelManager.instance.Level = levelNumber + 1;
		BallCount = 0;
		for (int row = 0; row < boardSize; row ++)
		{
			for (int col = 0; col < boardSize; col ++)
			{
				Vector3 position = new Vector3(col*spacing, row*-spacing, 0);
				if (IsABall(level.pieces[row,col])) { BallCount++; }
				// Every cell is instantiated, balls and other pieces alike, and parented to the
				// ball sack.
				GameObject piece = Instantiate(level.pieces[row,col], ballSack.transform.TransformDirection(position), ballSack.transform.rotation) as GameObject;
				piece.transform.parent = ballSack;
				piece.transform.localPosition = position;
			}
		}
		StartCoroutine("BoardIntroAnimation");
	}
	
	/// <summary>
	/// Waits for the new-game reaction to end, then plays the loaded level's intro and waits while
	/// that custom animation runs.
	/// </summary>
	IEnumerator BoardIntroAnimation ()
	{
		while (CharacterManager.instance.State == CharacterManager.States.newGame)
		{
			yield return 0;
		}
		CharacterManager.instance.PlayNamedAnimationOfNamedType("Level Intro", level.animationName);
		while (CharacterManager.instance.State == CharacterManager.States.custom)
		{
			yield return 0;
		}
	}
	
	/// <summary>
	/// Holds the level last loaded by LoadBoard; BoardIntroAnimation reads its animation name.
	/// </summary>
	ReactionLevelManager.Level level;
}
