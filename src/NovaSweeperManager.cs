using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Control all the necessary pieces of the game.
/// </summary>
public class NovaSweeperManager : MonoBehaviour {
	/// <value>
	/// The singleton instance.
	/// </value>
	private static NovaSweeperManager s_Instance;
	
	/// <value>
	/// The graphical GUI text object that displays the 
	/// number of supernovas.
	/// </value>
	public GUIText SupernovasTextObject;
	
	/// <value>
	/// the private component that's used to access to number of supernovas.
	/// </value>
	private int supernovas;	
		
	/// <value>
	/// The graphical GUI text object that displays the game time.
	/// </value>
	public GUIText GameTimeTextObject;
	
	/// <value>
	/// The private component used to keep track of the game time.
	/// </value>
	private float gameTime;
	
	/// <value>
	/// The graphical GUI text object that displays the total number of clicks.
	/// </value>
	public GUIText TotalClicksTextObject;
	
	/// <value>
	/// The private component used to hold the total number of clicks.
	/// </value>
	private int totalClicks;
	
	/// <value>
	/// The object that the star Luna is attached to.
	/// </value>
	public FlyInAndOut lunaFly;
	
	/// <value>
	/// The object that the moon figure is attached to.
	/// </value>
	public FlyInAndOut moonRise;
	
	/// <value>
	/// The object that holds the callback components to spin the moon.
	/// </value>
	public ConstantRotation moonGlobe;
	
	/// <value>
	/// The sound when all the supernovas are lost in the fallout.
	/// </value>
	public AudioClip falloutSound;
	
	/// <value>
	/// The soung when a game is won.
	/// </value>
	public AudioCrumb winSound;
	
	/// <value>
	/// Enumeration for holding the current difficulty.
	/// </value>
	public enum Difficulty { Satellite, Moon, Lunatic };
	
	/// <value>
	/// The current difficulty of the game.
	/// </value>
	public Difficulty difficulty;
	
	/// <value>
	/// The stored last score valued gained through the last game completion.  
	/// It's stored so it can be referenced later in the GUI or for dialog
	/// purposes.
	/// </value>
	public int lastScore;	
	
	/// <value>
	/// The stored last brain bonus value gained through the last game 
	/// completion.  It's stored so it can be referenced later in the GUI 
	/// or for dialog purposes.
	/// </value>
	public float lastBrainBonus;	
	
	/// <value>
	/// The stored bool to tell whether the last game was a success or not.
	/// </value>
	public bool lastDidWin;
	
	/// <value>
	/// The stored last cleared game percentage.
	/// </value>
	public float lastPercentageCleared;
	
	/// <value>
	/// The magic sparkle object that magically appears when a new game is
	/// started.
	/// </value>
	public GameObject magicSparklePrefab;
	
	/// <value>
	/// The reference to the actual board object.
	/// </value>
	public NovaSweeperBoard board;
	
	/// <value>
	/// The private component used to keep track of whether the cursor is
	/// replaced.
	/// </value>
	private bool flagCursorOn;
	
	/// <value>
	/// The private component used to keep track of whether the unsure cursor
	/// is on or not.
	/// </value>
	private bool unsureCursorOn;
	
	/// <value>
	/// The off and on version of the flag cursors.
	/// </value>
	public GUITextureFader flagCursor;
	
	/// <value>
	/// The off and on version of the unsure cursors.
	/// </value>
	public GUITextureFader unsureCursor;
	
	/// <value>
	/// The object holding the fireworks that are toggled on after a win.
	/// </value>
	public GameObject fireworksGuns;
	
	/// <value>
	/// The reference to the congradulation object.
	/// </value>
	public GameObject congratsObject;
	
	/// <summary>
	/// MoonSpin halves a value drawn from this range and uses the result for each of its two
	/// phases, so spin-up plus slow-down together last the full drawn value.
	/// </summary>
	public Range moonSpinInDuration = new Range(6.0f, 8.0f);
	/// <summary>
	/// Peak ConstantRotation magnitude reached during spin-up, before it eases back to the globe's
	/// own magnitude.
	/// </summary>
	public float moonSpinInMagnitude = 100.0f;
		
	/// <summary>
	/// Getter to find the nova sweeper manager in the scene, and generate an error
	/// if it doesn't exist.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	/// <returns>
	/// Not applicable
	/// </returns>
	public static NovaSweeperManager instance
	{
		get
		{
	       	// Looked up lazily. OnEnable and OnDisable also set and clear the reference. If no
	       	// manager exists this only logs and returns null, so callers get null back.
	       	if (s_Instance == null)
			{
	           	s_Instance = FindObjectOfType(typeof(NovaSweeperManager)) as NovaSweeperManager;
				
	           	if (s_Instance == null)
			 	{
					Debug.Log("Error: There needs to be exactly one NovaSweeperManager in the scene.");
				} 
	    	}
	    	return s_Instance;
		}
	}
	
	/// <summary>
	/// Property to access and change the number of supernovas.
	/// </summary>
	/// <value>
	/// The number of supernovas 
	/// </value>
	/// <returns>
	/// Number of supernovas
	/// </returns>
	public int Supernovas
	{
		get
		{
			return supernovas;
		}
		set
		{
			supernovas = value;
			SupernovasTextObject.text = "Supernovas: " + supernovas.ToString("N0");
			// Not highlighted on zero, so the resets in Start do not flash the counter.
			// SupernovasTextObject must be assigned before any set, because unlike TotalClicks it
			// is not checked.
			if (value != 0)
			{
				GUITextHighlight.Highlight(SupernovasTextObject, 1.5f);
			}
		}
	}
	
	/// <summary>
	/// Property to access and change the game time.
	/// </summary>
	/// <value>
	/// The game time.
	/// </value>
	/// <returns>
	/// Game time
	/// </returns>
	public float GameTime
	{
		get 
		{
           	return gameTime;
        }
        set 
		{
           	gameTime = value;
			GameTimeTextObject.text = "Time: " + Timex.FormatTime(gameTime);
        }
	}
	
	/// <summary>
	/// Property to access and change the number of clicks.
	/// </summary>
	/// <value>
	/// The number of clicks.
	/// </value>
	/// <returns>
	/// Number of clicks.
	/// </returns>
	public int TotalClicks
	{
		get 
		{
           	return totalClicks;
        }
        set 
		{
           	totalClicks = value;
			// Only the clicks display is optional. The time display is written unchecked.
			if(TotalClicksTextObject)
			{
				TotalClicksTextObject.text = "Total Clicks: " + totalClicks.ToString("N0");
			}
        }
	}
	
	/// <summary>
	/// Property to check whether the flag cursor is on or not.
	/// </summary>
	/// <value>
	/// The flag cursor on.
	/// </value>
	/// <returns>
	/// true or false
	/// </returns>
	public bool FlagCursorOn
	{
		get 
		{
           	return flagCursorOn;
        }
	}
	
	/// <summary>
	/// Property to check whether the unsure cursor is on or not.
	/// </summary>
	/// <value>
	/// The unsure cursor on.
	/// </value>
	/// <returns>
	/// true or false
	/// </returns>
	public bool UnsureCursorOn
	{
		get 
		{
           	return unsureCursorOn;
        }
	}
	
	/// <summary>
	/// Function to retrieve the difficulty text to print on the GUI.
	/// </summary>
	/// <returns>
	/// The difficulty text.
	/// </returns>
	/// <param name='diff'>
	/// Difficulty.
	/// </param>
	public string GetDifficultyText(Difficulty diff)
	{
		string difficultyText;
		switch(diff)
		{
			case Difficulty.Satellite:
				difficultyText = "Satellite (9x9 and 10 supernovas)";
				break;
			case Difficulty.Moon:
				difficultyText = "Moon (14x14 and 35 supernovas)";
				break;
			// Default covers Lunatic and any value outside the enum.
			default:
				difficultyText = "Lunatic (20x20 and 85 supernovas)";
				break;
		}
		return difficultyText;
	}

	/// <summary>
	/// Delays up until the delay variable for an event or click to occur.
	/// Useful for timing delays when there's no animation.
	/// </summary>
	/// <returns>
	/// IEnumerator
	/// </returns>
	/// <param name='delay'>
	/// The length to wait for the event or click.
	/// </param>
	private IEnumerator DelayIntervalOrClick(float delay)
	{
		float interval = 0;
		// GetMouseButtonDown and anyKeyDown are true only on the frame of the press. Input is
		// checked before the first yield, so a press on the starting frame ends the wait at once.
		// A delay of zero or less also returns at once.
		while(interval < delay && !Input.anyKeyDown && !Input.GetMouseButtonDown(0) &&
				!Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2))
		{
			interval += Time.deltaTime;
		    yield return 0;
		}
	}
	
	/// <summary>
	/// Waits for a click after a starting coroutine.
	/// </summary>
	/// <returns>
	/// IEnumerator
	/// </returns>
	private IEnumerator DelayClick()
	{
		while(!Input.anyKeyDown && !Input.GetMouseButtonDown(0) &&
				!Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2))
		{
		    yield return 0;
		}
	}
	
	/// <summary>
	/// The Start initialization function of a MonoBehavior Unity class
	/// that's called before the update method runs for the first time.
	/// </summary>
	/// <returns>
	/// IEnumerator
	/// </returns>
	private IEnumerator Start()
	{
		GameTime = 0;
		Supernovas = 0;
		TotalClicks = 0;
		AudioManager.instance.PlayTitleMusic(0.0f);
		yield return new WaitForSeconds(1);
		while(SplashManager.instance.performing)
		{
			yield return 0;
		}
		// The title sequence waits first a second and then until the splash stops performing, so
		// Luna does not fly in over the splash.
		lunaFly.SendMessage("Fly", true);
		yield return StartCoroutine("DelayIntervalOrClick", 1.0f);
		StartCoroutine("MoonSpin");
		yield return new WaitForSeconds(0.1f);
		GUIBase.instance.StartCodeDialog();
		// A short extra pause only when the code dialog actually opened.
		if(StateManager.instance.State == States.CodeBox)
		{
			yield return new WaitForSeconds(0.15f);
		}
		int myHour = System.DateTime.Now.Hour;
		// Hour 0 fails every test and falls to evening. So 1–4 is late, 5–11 morning, 12–16
		// afternoon, and 17–23 plus midnight evening.
		if(myHour > 0 && myHour < 5)
		{
			CharacterManager.instance.PlayRandomWelcomeLate();
		}
		else if(myHour > 4 && myHour < 12)
		{
			CharacterManager.instance.PlayRandomWelcomeMorning();
		}
		else if(myHour > 11 && myHour < 17)
		{
			CharacterManager.instance.PlayRandomWelcomeAfternoon();
		}
		else
		{
			CharacterManager.instance.PlayRandomWelcomeEvening();
		}
		// The between-games state and new-game dialog wait until the code box is closed.
		while(StateManager.instance.State == States.CodeBox)
		{
			yield return 0;
		}
		yield return new WaitForSeconds(0.15f);
		StateManager.instance.State = States.BetweenGames;
		NovaSweeperUIManager.instance.StartNewGameDialog(false);
		yield return 0;
	}
	
	/// <summary>
	/// Coroutine function that loops a spinning moon until the moon world initially
	/// flies in, then slows it down.  Then it regains speed again for the actual game.
	/// </summary>
	/// <returns>
	/// The spin.
	/// </returns>
	private IEnumerator MoonSpin()
	{
		moonRise.SendMessage("Fly", true);
		
		float elapsed= 0.0f;
		float duration = moonSpinInDuration.random / 2.0f;
		float magnitude = moonSpinInMagnitude;
		ConstantRotation constRot = (ConstantRotation) moonGlobe.GetComponent(typeof(ConstantRotation));
		// Without a ConstantRotation the spin is skipped, but the moon has already been sent
		// flying.
		if(!constRot)
		{
			yield break;
		}
		// Restored at the end. The loops can stop a frame short of the end value, so the final
		// assignment snaps it exactly.
		float oldMagnitude = constRot.magnitude;
		while(elapsed < duration)
	    {
			constRot.magnitude = Mathfx.Berp(oldMagnitude, magnitude, elapsed/duration);
		    elapsed += Time.deltaTime;
		    yield return 0;
	    }
		elapsed = 0.0f;
		while(elapsed < duration)
	    {
			constRot.magnitude = Mathf.Lerp(magnitude, oldMagnitude, elapsed/duration);
		    elapsed += Time.deltaTime;
		    yield return 0;
	    }
		constRot.magnitude = oldMagnitude;
	}
	
	/// <summary>
	/// The Update method that updates the game time every frame.
	/// </summary>
	/// <returns>
	/// Not applicable
	/// </returns>
	private void Update()
	{
		// The timer advances only while Playing. Setting Won or GameOver freezes GameTime, so Win
		// and Lose score on the time at the moment the game ended, even after their delays.
		if(StateManager.instance.State == States.Playing)
		{
			GameTime += Time.deltaTime;
		}
		
	}
	
	/// <summary>
	/// The OnDisable Unity class method that is called when a game object containing this
	/// script becomes disabled or destroyed.
	/// </summary>	
	/// <returns>
	/// Not applicable
	/// </returns>
	private void OnDisable()
	{
		s_Instance = null;
	}
	
	/// <summary>
	/// The OnEnable Unity class method that is called when a game object containing this
	/// script is created.
	/// </summary>	
	/// <returns>
	/// Not applicable
	/// </returns>
	private void OnEnable()
	{
		s_Instance = this;
	}
	
	/// <summary>
	/// Coroutine that drops the existing board into the fallout and destroys it.  This is used no
	/// matter how a board is finished, but also when a new board is started prematurely.
	/// </summary>
	/// <returns>
	/// IEnumerator
	/// </returns>
	private IEnumerator ClearBoard()
	{
		AudioSourcex.PlayClipAtTransform(falloutSound, Camera.main.transform, 0.5f);
		board.gameObject.SendMessage("MoveTo", new MovementData(null, "Fallout", 1.5f, InterpolationType.Hermite, 0.1f,
				true, false));
		// The board must carry an InterpolatedMovement, which tracks the fall. Destroying before
		// Moving turns false would cut the fallout animation short.
		InterpolatedMovement boardMovement = (InterpolatedMovement) board.GetComponent(typeof(InterpolatedMovement));
		while(boardMovement.Moving)
		{
			yield return 0;
		}
		Destroy(board.gameObject);
	}
	
	/// <summary>
	/// Initial function to wait before a new game can start.
	/// </summary>
	/// <returns>
	/// IEnumerator
	/// </returns>
	private IEnumerator NewGameSignal()
	{
		// A destroyed board tests false here, so a finished game skips the clear and a game
		// abandoned mid-play is dropped first.
		if(board)
		{
			yield return StartCoroutine("ClearBoard");
		}
		// Handled by another component on this object. Fireworks from a previous win are switched
		// off for the new game.
		gameObject.SendMessage("PlayRandomNewGame");
		fireworksGuns.SendMessage("Toggle", false);
	}
	
	/// <summary>
	/// Instantiate a magic sparkle effect and begin the new game.
	/// </summary>
	private void InitiateNewGame()
	{
		Instantiate(magicSparklePrefab);
		AudioManager.instance.PlayGameMusic(5.0f);
		GameTime = 0;
		TotalClicks = 0;
	}
	
	/// <summary>
	/// Sets the game state to playing.
	/// </summary>
	private void StartGame()
	{
		StateManager.instance.State = States.Playing;
	}
	
	/// <summary>
	/// Briefly glows the player's screen when a game is won.
	/// </summary>
	/// <returns>
	/// The flare.
	/// </returns>
	private IEnumerator MoonFlare()
	{
		// Glow rises to 2.0 over about a second, falls back over about a second, then snaps to the
		// original value.
		float percentage = 0.0f;
		GlowEffect glowEffect = (GlowEffect) Camera.main.GetComponent(typeof(GlowEffect));
		if(!glowEffect)
		{
			yield break;
		}
		float oldGlow = glowEffect.glowIntensity;
		while(percentage < 1)
	    {
			glowEffect.glowIntensity = Mathfx.Sinerp(oldGlow, 2.0f, percentage);
		    percentage += Time.deltaTime;
		    yield return 0;
	    }
		percentage = 0.0f;
		while(percentage < 1)
	    {
			glowEffect.glowIntensity = Mathf.Lerp(2.0f, oldGlow, percentage);
		    percentage += Time.deltaTime;
		    yield return 0;
	    }
		glowEffect.glowIntensity = oldGlow;
	}

#region Cursor Interface	
	/// <summary>
	/// The function when the unsure button is pressed.
	/// </summary>
	/// <returns>
	/// Not applicable
	/// </returns>
	private void UnsureButtonPressed()
	{
		// The two cursor modes are exclusive. Each press sets one flag and hides the other cursor.
		unsureCursorOn = true;
		flagCursorOn = false;
		unsureCursor.Visible = true;
		flagCursor.Visible = false;
	}
	
	/// <summary>
	/// The function when the flag button is pressed.
	/// </summary>
	/// <returns>
	/// Not applicable
	/// </returns>
	private void FlagButtonPressed()
	{
		unsureCursorOn = false;
		flagCursorOn = true;
		unsureCursor.Visible = false;
		flagCursor.Visible = true;
	}
	
	/// <summary>
	/// The function when the action button is pressed.
	/// </summary>
	/// <returns>
	/// Not applicable.
	/// </returns>
	public void TurnOffCursors()
	{
		unsureCursorOn = false;
		flagCursorOn = false;
		unsureCursor.Visible = false;
		flagCursor.Visible = false;
	}
#endregion

	/// <summary>
	/// Win the specified game, and initiate the enddialog through a SendMessage call.
	/// </summary>
	/// <returns>
	/// Not applicable
	/// </returns>
	private IEnumerator Win()
	{
		// Set first so Update stops the timer before the score is computed.
		StateManager.instance.State = States.Won;
		AudioSourcex.PlayCrumbAtTransform(winSound, Camera.main.transform);
		
		switch(difficulty)
		{
			case Difficulty.Satellite:
				// Score is the time-reduced base, floored at 100 and doubled. Example: Satellite
				// at 30 s gives 50000 − 18000 = 32000, so 64000. The floor of 200 is hit after
				// about 83 s (Moon about 325 s, Lunatic about 714 s).
				lastScore = (int)(Mathf.Clamp(50000.0f - 600 * GameTime, 100, 50000.0f) * 2);
				break;
			case Difficulty.Moon:
				lastScore = (int)(Mathf.Clamp(130000.0f - 400 * GameTime, 100, 130000.0f) * 2);
				break;
			case Difficulty.Lunatic:
				lastScore = (int)(Mathf.Clamp(250000.0f - 350 * GameTime, 100, 250000.0f) * 2);
				break;
		}
		lastDidWin = true;
				
		// Bonus is (score / 100000)^0.8 held to 0.1–0.15. Scores below about 5,620 give 0.1 and
		// above about 9,340 give 0.15. For example, 64000 gives 0.70, clamped to 0.15.
		lastBrainBonus = Mathf.Clamp(Mathf.Pow(lastScore / 100000.0f, 0.8f), 0.1f, 0.15f);
		BrainManager.instance.BrainUsage += lastBrainBonus;
				
		gameObject.SendMessage("PlayRandomWin");
		AudioManager.instance.PlayTitleMusic(0.25f);
		// Fireworks start 1 to 1.5 s after the win rather than with the sound.
		Invoke("ToggleFireworksOn", UnityEngine.Random.Range(1.0f, 1.5f));
		// Activated before it is told to fly in. It is deactivated again only after the board is
		// cleared.
		congratsObject.active = true;
		congratsObject.SendMessage("Fly", true);
		yield return new WaitForSeconds(1.5f);
		GUITextHighlight.Highlight(congratsObject.guiText, 1.5f);
		
		yield return new WaitForSeconds(1.5f);
		// A fixed 3 s of celebration, then up to 5 s more unless the player presses something.
		yield return StartCoroutine("DelayIntervalOrClick", 5.0f);
		
		congratsObject.SendMessage("Fly", false);
		yield return StartCoroutine("ClearBoard");
		
		congratsObject.active = false;
		// The score is recorded only after the board has fallen away and the state is
		// BetweenGames.
		HighscoreManager.instance.AddScore(lastScore);
		StateManager.instance.State = States.BetweenGames;
		gameObject.SendMessage("StartEndGameDialog", true);
	}
	
	/// <summary>
	/// ToggleFireworksOn turns the firework display on quickly after a game is won.
	/// </summary>
	/// <returns>
	/// Not applicable
	/// </returns>
	private void ToggleFireworksOn()
	{
		fireworksGuns.SendMessage("Toggle", true);
	}
	
	/// <summary>
	/// Lose the specified game, and initiate the enddialog through a SendMessage call.
	/// </summary>
	/// <returns>
	/// Not applicable
	/// </returns>
	private IEnumerator Lose()
	{
		// Read before ClearBoard destroys the board, which happens further down.
		float gameCompletion = board.PercentageRevealed();
		StateManager.instance.State = States.GameOver;
		
		gameObject.SendMessage("PlayRandomBadMoveOverride");
		Camera.main.gameObject.SendMessage("Waver");
		
		yield return new WaitForSeconds(0.5f);
		AudioManager.instance.PlayTitleMusic(0.25f);
	
		yield return new WaitForSeconds(2.0f);
		// No timeout. The loss screen stays until a key or mouse press.
		yield return StartCoroutine("DelayClick");
		yield return StartCoroutine("ClearBoard");
		StateManager.instance.State = States.BetweenGames;
		
		// A loss always adds the same small fixed bonus.
		lastBrainBonus = 0.01f;
		BrainManager.instance.BrainUsage += lastBrainBonus;
		
		// gameCompletion is treated as a 0–1 fraction. Only the displayed percentage is clamped,
		// and the score uses the raw value.
		lastPercentageCleared = Mathf.Clamp(gameCompletion * 100.0f, 0.0f, 100.0f);
		switch(difficulty)
		{
			case Difficulty.Satellite:
				// Unlike a win, this is not doubled and is scaled by completion, so it can drop
				// below 100. Example: Moon at 100 s and 0.5 completion gives (130000 − 40000) ×
				// 0.5 = 45000.
				lastScore = (int)(Mathf.Clamp(50000.0f - 600 * GameTime, 100, 50000.0f) * gameCompletion);
				break;
			case Difficulty.Moon:
				lastScore = (int)(Mathf.Clamp(130000.0f - 400 * GameTime, 100, 130000.0f) * gameCompletion);
				break;
			case Difficulty.Lunatic:
				lastScore = (int)(Mathf.Clamp(250000.0f - 350 * GameTime, 100, 250000.0f) * gameCompletion);
				break;
		}
		lastDidWin = false;
		HighscoreManager.instance.AddScore(lastScore);
		
		gameObject.SendMessage("StartEndGameDialog", true);
	}
}
