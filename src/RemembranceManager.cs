/*
 * Runs a pairs-matching card game in a Unity scene. Start plays the intro, waits for the code
 * dialog state to end, greets by local hour and opens the new-game dialog. NewGameSignal clears
 * the old board, then NewGame and InitiateNewGame deal shuffled pairs onto a grid in front of the
 * main camera. FlippedCard judges each pair of flipped cards and starts Win once cardsLeft reaches
 * zero. Win turns GameTime into a score. GameTime only advances while the state is Playing, which
 * DoneFlipCards sets. Several coroutines are started by string name, so renaming them breaks those
 * calls.
 */
using UnityEngine;
using System.Collections;

public class RemembranceManager : MonoBehaviour {
	
	/// <summary>
	/// Bounds of the whole spin in seconds; MoonSpin draws one value and spends half easing up and
	/// half easing down.
	/// </summary>
	public Range moonSpinInDuration = new Range(6, 8);
	public float moonSpinInMagnitude = 100;
	
	/// <summary>
	/// Starting uniform scale of a dealt card; ScaleTo grows it to cardFinalScale over
	/// cardTravelTime.
	/// </summary>
	public float cardSpawnScale = 0.01f;
	public float cardTravelTime = 0.3f;
	
	public FlyInAndOut lunaFly;
	public FlyInAndOut moonRise;
	public ConstantRotation moonGlobe;
	
	public RemembranceCard[] cardPrefabs;
	
	public Difficulty m_Difficulty;
	
	public Transform cardSack;
	public Transform cardSpawnPoint;
	
	/// <summary>
	/// Filled by InitializeDifficulty at each deal and zero before the first one.
	/// </summary>
	float cardSpacing;
	float cardFinalScale;
	int rowSize;
	
	public AudioClip titleMusic;
	public AudioClip gameMusic;
	
	/// <summary>
	/// Set to the dealt count and lowered by two per match; Win starts at zero or below.
	/// </summary>
	public int cardsLeft;
	
	/// <summary>
	/// The two cards of the current turn, both cleared once the second has been judged.
	/// </summary>
	public RemembranceCard selectedCard1;
	public RemembranceCard selectedCard2;
	
	public GameObject bigSparkleEffect;
	public GameObject correctEffect;
	
	/// <summary>
	/// Raised only during the mismatch pause in FlippedCard; lowered there and at the end of
	/// InitiateNewGame.
	/// </summary>
	public bool allCardsLocked;
	
	public GUIText MismatchesTextObject;
	int mismatches;
	/// <summary>
	/// Setting this also rewrites the label, so MismatchesTextObject must be assigned before Start;
	/// 1234 shows with group separators, as "Mismatches: 1,234" in an English culture.
	/// </summary>
	public int Mismatches {
		get { return mismatches; }
		set {
			mismatches = value;
			MismatchesTextObject.text = "Mismatches: "+mismatches.ToString("N0");
		}
	}
	
	public GUIText GameTimeTextObject;
	float gameTime;
	/// <summary>
	/// Like Mismatches, each set rewrites the label, and Update sets it every frame of play.
	/// </summary>
	public float GameTime {
		get { return gameTime; }
		set {
			gameTime = value;
			GameTimeTextObject.text = "Time: "+Timex.FormatTime(gameTime);
		}
	}
	
	public GameObject fireworksGuns;
	
	public int lastScore;
	public float lastBrainBonus;
	
	public AudioCrumb cardFlyCrumb;
	public AudioCrumb boardClearCrumb;
	public AudioCrumb matchCardCrumb;
	public AudioCrumb cloudActivateCrumb;
	public AudioCrumb cardFlipUpCrumb;
	public AudioCrumb cardFlipDownCrumb;
	public AudioCrumb showAllCrumb;
	
	public ParticleEmitter cardCloud;
	
	public enum Difficulty {
		Normal,
		Hard
	}
	
	/// <summary>
	/// Any value other than Normal reads as Hard.
	/// </summary>
	public string GetDifficultyText(Difficulty diff) {
		if(diff == Difficulty.Normal) {
			return "Normal (4x4)";
		}
		
		return "Hard (6x6)";
	}
	
	static RemembranceManager s_Instance;
	
	/// <summary>
	/// Finds the manager lazily and returns null after logging when none exists; Awake clears the
	/// static cache so a newly loaded scene searches again instead of reusing an earlier scene's
	/// object.
	/// </summary>
	public static RemembranceManager instance
	{
		get 
		{ 
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(RemembranceManager)) as RemembranceManager;
				if (s_Instance == null)
					Debug.Log("Error: There needs to be exactly one RemembranceManager in the scene.");
			}
			
			return s_Instance;
		}
	}
	
	void Awake () {
		s_Instance = null;
	}
	
	IEnumerator Start() {
		GameTime = 0;
		Mismatches = 0;
		AudioManager.instance.PlayMusic(titleMusic,0,0.4f);
		
		yield return new WaitForSeconds (1f);
			
		// Holds the intro until the splash sequence finishes, checking once per frame.
		while(SplashManager.instance.performing) {
			yield return 0;
		}
		
		lunaFly.SendMessage("Fly",true);
		
		yield return StartCoroutine(DelayIntervalOrClick(1));
		
		// Started by name without yield so the spin runs alongside the code dialog rather than
		// delaying it.
		StartCoroutine("MoonSpin");
		
		yield return new WaitForSeconds(0.2f);
		
		// Start the authentication sequence
		GUIBase.instance.StartCodeDialog();
		// Loop until we've been authenticated
		while(StateManager.instance.State == States.CodeBox) {
			yield return new WaitForSeconds(0.15f);
		}
		
		// Buckets: hours 1–4 late, 5–11 morning, 12–16 afternoon; hour 0 and 17–23 fall to
		// evening.
		int hour = System.DateTime.Now.ToLocalTime().Hour;
		if(hour > 0 && hour < 5) {
			CharacterManager.instance.PlayRandomWelcomeLate();
		} else if(hour > 4 && hour < 12) {
			CharacterManager.instance.PlayRandomWelcomeMorning();
		} else if(hour > 11 && hour < 17) {
			CharacterManager.instance.PlayRandomWelcomeAfternoon();
		} else {
			CharacterManager.instance.PlayRandomWelcomeEvening();
		}
		
		while(StateManager.instance.State == States.CodeBox) {
			yield return 0;
		}
		
		yield return new WaitForSeconds(0.15f);
		
		StateManager.instance.State = States.BetweenGames;
		
		RemembranceUIManager.instance.StartNewGameDialog(false);
	}
	
	/// <summary>
	/// Ends after delay seconds or on the first frame with a key or mouse press; a press on the
	/// starting frame ends it at once.
	/// </summary>
	IEnumerator DelayIntervalOrClick(float delay) {
		float timePassed = 0;
		while(timePassed < delay && !Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2)) {
			timePassed += Time.deltaTime;
			yield return 0;
		}
	}
	
	/// <summary>
	/// On a press the remaining animation runs ten times faster instead of stopping, and the
	/// coroutine still waits for it to finish.
	/// </summary>
	IEnumerator DelayClickOrFinishedPlaying(Animation anim) {
		while(anim.isPlaying && !Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2)) {
			yield return 0;
		}
		
		if(anim.isPlaying) {
			foreach(AnimationState state in anim) {
				 state.speed *= 10;
			}
		}

		while(anim.isPlaying) {
			yield return 0;
		}
	}
	
	/// <summary>
	/// With an empty sack the sound and its pauses are skipped, but the three-second wait still
	/// runs. Each child card gets a Rigidbody if it lacks one, a random spin and push, and a
	/// sparkle, then is destroyed.
	/// </summary>
	IEnumerator ClearBoard() {
		if(cardSack.childCount > 0) {
			yield return new WaitForSeconds(0.9f);
			
			AudioSourcex.PlayCrumbAtTransform(boardClearCrumb, Camera.main.transform);
			
			yield return new WaitForSeconds(0.1f);
		}
		
		foreach(Transform card in cardSack) {
			
			if(!card.rigidbody) {
				card.gameObject.AddComponent(typeof(Rigidbody));
			}
			
			card.rigidbody.AddTorque(Random.onUnitSphere, ForceMode.VelocityChange);
			card.rigidbody.AddForce(Random.onUnitSphere, ForceMode.VelocityChange);
			
			Object.Instantiate(bigSparkleEffect, card.position, Quaternion.identity);
		}
		
		yield return new WaitForSeconds(3);
		
		foreach(Transform card in cardSack) {
			Object.Destroy(card.gameObject);
		}
	}
	
	IEnumerator NewGameSignal() {
		// Yielding on ClearBoard keeps new cards from spawning into the sack before the old ones
		// are destroyed.
		yield return StartCoroutine("ClearBoard");
		fireworksGuns.SendMessage("Toggle", false);
		
		StartCoroutine("NewGame");
	}
	
	IEnumerator Win() {
		// Waits one frame before scoring.
		yield return 0;
		
		StateManager.instance.State = States.Won;
		
		if(m_Difficulty == Difficulty.Hard) {
			// Hard loses 95 points per second, so 120 s gives 38600. Normal loses 700, so 60 s
			// gives 8000. Both are clamped to 100–50000.
			lastScore = (int)Mathf.Clamp(50000 - 95 * GameTime, 100, 50000);
		} else {
			lastScore = (int)Mathf.Clamp(50000 - 700 * GameTime, 100, 50000);
		}
		
		// The ratio is at most 1, so the bonus never exceeds 1. For example 38600 gives about
		// 0.81, 8000 about 0.23, and 100 gives about 0.007, raised to 0.1.
		lastBrainBonus = Mathf.Clamp(Mathf.Pow(lastScore/50000f, 0.8f), 0.1f, 1.5f);
		
		BrainManager.instance.BrainUsage += lastBrainBonus;
		
		gameObject.SendMessage("PlayRandomWin");
		
		AudioManager.instance.PlayMusic(titleMusic, 0.25f, 0.4f);
		
		Invoke("ToggleFireworksOn", Random.Range(1.0f, 1.5f));

		yield return StartCoroutine("DelayIntervalOrClick", 5f);
		
		// The score is recorded only after the five-second pause or a click.
		HighscoreManager.instance.AddScore(lastScore);
		
		StateManager.instance.State = States.BetweenGames;
		
		gameObject.SendMessage("StartEndGameDialog", true);
	}
	
	void ToggleFireworksOn() {
		fireworksGuns.SendMessage("Toggle", true);
	}
	
	/// <summary>
	/// The first flip is stored, and the second is judged against it. A flip that arrives while
	/// both slots are full, such as during the 0.08 s or 0.85 s waits, fills neither slot and is
	/// not judged.
	/// </summary>
	IEnumerator FlippedCard(RemembranceCard card) {
		AudioSourcex.PlayCrumbAtTransform(cardFlipUpCrumb, Camera.main.transform);
		
		if(!selectedCard1) {
			selectedCard1 = card;
			card.locked = true;
		} else if(!selectedCard2) {
			selectedCard2 = card;
			card.locked = true;
			
			if(selectedCard1.cardNumber == selectedCard2.cardNumber) {
				yield return new WaitForSeconds(0.08f);
				
				AudioSourcex.PlayCrumbAtTransform(matchCardCrumb, selectedCard2.transform);
				
				CharacterManager.instance.MadeGoodMove();
				
				Object.Instantiate(correctEffect, selectedCard1.transform.position, Quaternion.identity);
				Object.Instantiate(correctEffect, selectedCard2.transform.position, Quaternion.identity);
				
				// Matched cards get physics, drift forward with a random spin, and are destroyed
				// six seconds later.
				selectedCard1.gameObject.AddComponent(typeof(Rigidbody));
				selectedCard1.rigidbody.AddForce(Vector3.forward, ForceMode.VelocityChange);
				selectedCard1.rigidbody.AddTorque(Random.onUnitSphere*3, ForceMode.VelocityChange);
				
				selectedCard2.gameObject.AddComponent(typeof(Rigidbody));
				selectedCard2.rigidbody.AddForce(Vector3.forward, ForceMode.VelocityChange);
				selectedCard2.rigidbody.AddTorque(Random.onUnitSphere*3, ForceMode.VelocityChange);
				
				Object.Destroy(selectedCard1.gameObject, 6);
				Object.Destroy(selectedCard2.gameObject, 6);
				
				cardsLeft -= 2;
				
				if(cardsLeft <= 0) {
					StartCoroutine("Win");
				}
			} else {
				allCardsLocked = true;
				
				CharacterManager.instance.MadeBadMove();
				
				Mismatches++;
				
				yield return new WaitForSeconds(0.85f);
				
				allCardsLocked = false;
				
				// Locks are cleared before each card is sent the same OnMouseDown message a click
				// delivers, which turns the pair face down.
				selectedCard1.locked = false;
				selectedCard2.locked = false;
				
				selectedCard1.gameObject.SendMessage("OnMouseDown");
				selectedCard2.gameObject.SendMessage("OnMouseDown");
				
				AudioSourcex.PlayCrumbAtTransform(cardFlipDownCrumb, Camera.main.transform);
			}
			// Runs after either branch, so the next flip starts a new pair.
			selectedCard1 = null;
			selectedCard2 = null;
		}
	}
	
	IEnumerator DoneNewGame()  {
		yield return 0;
	}
	
	IEnumerator InitiateNewGame() {
		InitializeDifficulty();
		GameTime = 0; Mismatches = 0;
		
		int cardIndex = 0;
		
		ArrayList crossIndexer = new ArrayList();
		
		// The array length must equal rowSize squared from InitializeDifficulty, or the grid loop
		// skips cards.
		RemembranceCard[] instantiatedCards;
		if(m_Difficulty == Difficulty.Hard) {
			instantiatedCards = new RemembranceCard[36];
		} else {
			instantiatedCards = new RemembranceCard[16];
		}
		
		// Pair deal: each prefab is dealt twice, each card into a random free slot. Slots already
		// used are kept in crossIndexer.
		for(int i = 0; i < instantiatedCards.Length; i++) {
			// Linear probing from a random start: with 16 slots, if slot 15 is taken it tries 0,
			// then 1. Card i uses prefab i/2, so cardPrefabs needs at least 8 entries for Normal
			// and 18 for Hard.
			int slot = Random.Range(0, instantiatedCards.Length);
			while(crossIndexer.Contains(slot)) {
				slot = (slot + 1) % instantiatedCards.Length;
			}
			crossIndexer.Add(slot);
			
			RemembranceCard rc = cardPrefabs[i/2];
			
			GameObject go = Object.Instantiate(rc.gameObject, cardSpawnPoint.position, Quaternion.identity) as GameObject;
			go.transform.parent = cardSack;
			
			instantiatedCards[slot] = go.GetComponent<RemembranceCard>();
		}
		cardsLeft = instantiatedCards.Length;
		
		// Row i goes up and column j goes right, both stored at index i*rowSize+j. For Normal (4
		// per row, spacing 4.3), columns sit at -10.75, -6.45, -2.15 and 2.15 along the camera's
		// right axis.
		for(int i = 0; i < rowSize; i++) {
			for(int j = 0; j < rowSize; j++) {
				if(instantiatedCards[i*rowSize + j]) {
					// Find the position in front of the camera
					Vector3 cardPos = Camera.main.transform.position + Camera.main.transform.forward;
					
					// Reposition relative to the bottom left by the index and spacing
					cardPos -= Camera.main.transform.right * rowSize/2 * cardSpacing;
					cardPos -= Camera.main.transform.up * Camera.main.transform.localScale.y/2;
					cardPos -= Camera.main.transform.right * cardSpacing/2;
					cardPos -= Camera.main.transform.up * cardSpacing/2;
					
					cardPos += Camera.main.transform.right * j * cardSpacing;
					cardPos += Camera.main.transform.up * i * cardSpacing;
					
					RemembranceCard rc = instantiatedCards[i*rowSize + j];
					
					// Each card starts at the camera, tiny, and ScaleTo and iTween grow and move
					// it over cardTravelTime.
					rc.transform.position = Camera.main.transform.position;
					
					Hashtable ht_pos = new Hashtable();
					
					ht_pos.Add("position", cardPos);
					ht_pos.Add("time", cardTravelTime);
					
					Hashtable ht_scale = new Hashtable();
					
					ht_scale.Add("scale", new Vector3(cardFinalScale, cardFinalScale, cardFinalScale));
					ht_scale.Add("time", cardTravelTime);
					
					rc.transform.localScale = new Vector3(cardSpawnScale, cardSpawnScale, cardSpawnScale);
					rc.gameObject.AddComponent("ScaleTo");
					rc.GetComponent<ScaleTo>().target = rc.transform;
					rc.GetComponent<ScaleTo>().Initiate(ht_scale);
					
					AudioSourcex.PlayCrumbAtTransform(cardFlyCrumb, rc.transform);
					
					iTween.MoveTo(rc.gameObject, ht_pos);
					
					instantiatedCards[i*rowSize + j].transform.parent = Camera.main.transform;
					FlyInAndOut fio = (FlyInAndOut)instantiatedCards[i*rowSize + j].gameObject.AddComponent("FlyInAndOut");
					fio.m_InPosition = cardPos;
					// The out position is offset along world axes, not camera axes, although the
					// card is now parented to the camera.
					fio.m_OutPosition = cardPos + new Vector3(0.0f, -0.2f, 0.5f);
					fio.m_InRotation = fio.m_OutRotation = rc.transform.rotation;
					fio.m_TravelTime = cardTravelTime;
					fio.messageToBroadcastWhileUpdating = "";
					fio.SendMessage("Fly", true);
					
					// The stagger makes the deal last about 0.8 s for 16 cards and 1.8 s for 36.
					yield return new WaitForSeconds(0.05f);
				}
			}
		}
		
		yield return new WaitForSeconds(0.25f);
		
		// Together with the 0.25 s wait, this lets the last card finish its flight before the
		// zoom.
		yield return new WaitForSeconds(cardTravelTime);
		
		// Zooms the camera to 1.5 times its current scale over 0.75 s, then removes the component
		// after the reveal hold.
		ZoomInOut zio = (ZoomInOut)Camera.main.gameObject.AddComponent("ZoomInOut");
		zio.m_vecInScale = Camera.main.transform.localScale;
		zio.m_vecOutScale = zio.m_vecInScale * 1.5f;
		zio.m_TravelTime = 0.75f;
		zio.messageToBroadcastWhileUpdating = "";
		zio.SendMessage("Zoom", true);
		
		yield return new WaitForSeconds(0.75f);
		
		// Holds for the length of the reveal sound. Play begins with DoneFlipCards, once the cards
		// are face down again, so the timer starts when the player can act.
		yield return new WaitForSeconds(showAllCrumb.clip.length);
		
		Destroy(zio);
		
		allCardsLocked = false;
	}
	
	/// <summary>
	/// Entering Playing starts the GameTime count in Update.
	/// </summary>
	void DoneFlipCards() {
		StateManager.instance.State = States.Playing;
	}
	
	IEnumerator NewGame() {
		CharacterManager.instance.PlayRandomNewGame();
		
		yield return 0;
		
		StartCoroutine("InitiateNewGame");
	}
	
	/// <summary>
	/// Every card under cardSack receives PseudoFlip, with the reveal sound whose length
	/// InitiateNewGame waits on.
	/// </summary>
	void FlipCards() {
		AudioSourcex.PlayCrumbAtTransform(showAllCrumb, Camera.main.transform);
		
		cardSack.BroadcastMessage("PseudoFlip");
	}
	
	void ActivateCloud() {
		AudioSourcex.PlayCrumbAtTransform(cloudActivateCrumb, cardCloud.transform);
		cardCloud.emit = true;
	}
	
	void DeactivateCloud() {
		cardCloud.emit = false;
	}
	
	/// <summary>
	/// Sets the grid for a deal: Normal is 4 per row (16 cards) and Hard 6 (36). Cards are larger
	/// and wider apart on Normal.
	/// </summary>
	void InitializeDifficulty() {
		switch(m_Difficulty) {
		case Difficulty.Normal:
			rowSize = 4;
		
			cardSpacing = 4.3f;
			cardFinalScale = 2;
			
			break;
		
		case Difficulty.Hard:
			rowSize = 6;
		
			cardSpacing = 3;
			cardFinalScale = 1.4f;
			
			break;
		}
	}
	
	/// <summary>
	/// Ends at once if the camera has no GlowEffect. Otherwise it raises intensity to 2 over 1.25
	/// s, lowers it back over 1.25 s, and restores the exact original.
	/// </summary>
	IEnumerator MoonFlare() {
		float elapsed = 0;
		
		GlowEffect glow = Camera.main.GetComponent(typeof(GlowEffect)) as GlowEffect;
		if(!glow) { yield break; }
		
		float originalIntensity = glow.glowIntensity;
		
		while(elapsed < 1.25f) {
			glow.glowIntensity = Mathfx.Sinerp(originalIntensity, 2, elapsed / 1.25f);
			elapsed += Time.deltaTime;
			
			yield return 0;
		}
		
		elapsed = 0;
		
		while(elapsed < 1.25f) {
			glow.glowIntensity = Mathf.Lerp(2, originalIntensity, elapsed / 1.25f);
			elapsed += Time.deltaTime;
			
			yield return 0;
		}
		
		glow.glowIntensity = originalIntensity;
	}
	
	/// <summary>
	/// The moon rises before the component check, so it still appears when the globe lacks
	/// ConstantRotation.
	/// </summary>
	IEnumerator MoonSpin() {
		// Deploy the moon
		moonRise.SendMessage("Fly",true);
		
		float t = 0;
		// A draw of 7 gives 3.5 s of easing toward moonSpinInMagnitude and 3.5 s of easing back.
		float phaseDuration = moonSpinInDuration.random / 2;
		float originalSpeed;
		float speed = moonSpinInMagnitude;
		
		ConstantRotation cr = moonGlobe.GetComponent(typeof(ConstantRotation)) as ConstantRotation;
		if(!cr) { yield break; }
		
		originalSpeed = cr.magnitude;
		
		while(t < phaseDuration) {
			cr.magnitude = Mathfx.Berp(originalSpeed, speed, t / phaseDuration);
			t += Time.deltaTime;
			
			yield return 0;
		}
		
		t = 0;
		
		while(t < phaseDuration) {
			cr.magnitude = Mathf.Lerp(speed, originalSpeed, t / phaseDuration);
			t += Time.deltaTime;
			
			yield return 0;
		}
		
		// The last loop frame can stop short of t equal to phaseDuration, so the original speed is
		// set exactly.
		cr.magnitude  = originalSpeed;
	}
	
	void Update() {
		if(StateManager.instance.State == States.Playing) {
			
			// Time outside Playing, such as during the deal, the reveal or Win, is not counted
			// toward the score.
			GameTime += Time.deltaTime; 
			
		}
	}
}
