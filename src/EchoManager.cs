/*
 * Runs a four-button memory game: it plays note sequences on the buttons, checks the player's
 * presses, scores them and steps through a match. Start plays the intro and leaves an attract loop
 * of button blinks running until a click outside the GUI opens the new-game dialog. PlayGame runs
 * the match as a chain of coroutines, PerformRandomMiniGame then PerformMiniGame then
 * PlayBackSequence and CheckSequence, each waited on by its caller. Note is the input side: it
 * advances currentNote and sets inputResult, and the waiting coroutines poll that field. Skill and
 * the two streaks persist in PlayerPrefs under keys prefixed with the game name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EchoManager : MonoBehaviour {
    /// <summary>
    /// Read by PlayGame: legs 1 through totalNumberOfMiniGames/2 come before the break and the
    /// remaining legs after it, with the finale as the last game. With 6 that is three mini-games,
    /// a break, two more mini-games, then the finale.
    /// </summary>
    public int totalNumberOfMiniGames = 6;
    
	 /// <summary>
	 /// Cached by the instance getter, set in OnEnable and cleared in OnDisable, so a disabled
	 /// manager is found again by the next lookup.
	 /// </summary>
	 private static EchoManager s_Instance;
    
    public FlyInAndOut wizFly;
    public GUIText congratulationsText;
    
    public EchoButton[] buttons;

    public GameObject newGameEffect;
    public GameObject newGameEffectOverlay;
    public AudioCrumb newGameZap;

    public float lastBrainBonus = 0;

    /// <summary>
    /// Index-aligned with buttons and filled in Awake with each button's starting world position.
    /// </summary>
    private Vector3[] _savedPositions;
    public Vector3[] savedPositions {
		get {
			return _savedPositions;
		}
		set {
			_savedPositions = value;
		}
	}

    [System.Serializable]
    public class GameDescription {
        /// <summary>
        /// The six formulas of a game type, handed to EchoGame's constructor together with a
        /// difficulty value of 10 plus Skill.
        /// </summary>
        public PolynomialEquation startingNotesFormula;
        public PolynomialEquation notesToAddFormula;
        public PolynomialEquation rateOfAdditionFormula;
        public PolynomialEquation mixEmsFormula;
        public PolynomialEquation reversalsFormula;
        public PolynomialEquation sequenceDelayFormula;
    }
    public GameDescription gameType0;
    public GameDescription gameType1;
    public GameDescription gameType2;
    public GameDescription gameType3;
    /// <summary>
    /// Rebuilt in Awake from gameType0 to gameType3, so anything assigned to this array in the
    /// inspector is replaced at load.
    /// </summary>
    public GameDescription[] gameTypes;
    public GameDescription finaleGameplay;

    [System.Serializable]
    public class RoundTypeScoreWeights {
        public float normalRoundWeight = 1.0f;
        public float mixEmRoundWeight = 2.0f;
        public float reversalRoundWeight = 3.0f;
        /// <summary>
        /// A correct note adds baseScore times the round's weight times Skill, truncated to int: at
        /// the default Skill of 10 that is 1000 in a normal round, 2000 in a MixEm round and 3000
        /// in a reversal round.
        /// </summary>
        public float baseScore = 100.0f;
    }
    public RoundTypeScoreWeights roundTypeScoreWeights;

    public EchoGame game;
    /// <summary>
    /// currentLeg counts the mini-games of a match starting at 1. legsWon counts the mini-games
    /// ended by a success, and the finale is not counted.
    /// </summary>
    private int currentLeg;
    private int legsWon;
    private int notesTotal;
    private int mixEmsTotal;
    private int reversalsTotal;
    /// <summary>
    /// Reset at the start of every PerformMiniGame, so after a match it holds the rounds completed
    /// in the finale, which is the last mini-game played.
    /// </summary>
    private int finaleMemorizedTotal;
    /// <summary>
    /// Index of the next expected note in game.Sequence. CheckSequence resets it to 0 and Note
    /// advances it.
    /// </summary>
    private int currentNote;
    public enum PlayerInputResult{Incomplete, Success, Wrong}
    /// <summary>
    /// Result of the round in progress. Note writes it, CheckSequence waits on it, and
    /// PerformMiniGame, PerformRandomMiniGame and PlayGame read it after their child coroutine
    /// returns.
    /// </summary>
    private PlayerInputResult inputResult;
    
    public int NotesTotal {
        get {
            return notesTotal;
        }
    }

    public int MixEmsTotal {
        get {
            return mixEmsTotal;
        }
    }

    public int ReversalsTotal {
        get {
            return reversalsTotal;
        }
    }

    private bool awaitingInput;
    public bool AwaitingInput {
        get {
            return awaitingInput;
        }
    }

    private float skill = 0f;
    public GUIText skillTextObject;
    public float Skill {
        get {
            // With the debug override on, every read, including the score formula and the += and
            // -= updates in PerformRandomMiniGame, sees the override value instead of the stored
            // skill.
            if (debug.skillOverride.on) {
                return debug.skillOverride.skill;
            }
            return skill;
        }
        set {
            skill = value;
            // N0 formatting rounds to a whole number, so a stored skill of 12.6 shows as "Skill:
            // 13%".
            skillTextObject.text = "Skill: "+skill.ToString("N0")+"%";
        }
    }


    [System.Serializable]
    public class EchoDebug {
        [System.Serializable]
        public class Skill {
            public bool on = false;
            public float skill = 0f;
        }
        public Skill skillOverride;
        [System.Serializable]
        public class GameType {
            public bool on = false;
            /// <summary>
            /// Any index of gameTypes.Length or more makes PerformRandomMiniGame use
            /// finaleGameplay. The default of 4 is past the four built-in types, so it selects the
            /// finale.
            /// </summary>
            public int gameTypeToOverrideWith = 4;
        }
        public GameType gameTypeOverride;
    }
    public EchoDebug debug;

    /// <summary>
    /// Both streaks feed the skill change after each mini-game and are saved with Skill.
    /// </summary>
    private int winningStreak=0;
    private int losingStreak = 0;

    /// <summary>
    /// The game-type array must be built here, before Start or any mini-game indexes it.
    /// </summary>
    void Awake () {
        gameTypes = new GameDescription[4];
        gameTypes[0] = gameType0;
        gameTypes[1] = gameType1;
        gameTypes[2] = gameType2;
        gameTypes[3] = gameType3;

        savedPositions = new Vector3[buttons.Length];
        for(int i=0;i<buttons.Length;i++) {
            savedPositions[i] = buttons[i].transform.position;
        }
    }

    public static EchoManager instance {
		get {
			// Lazy lookup: if no instance is cached, the scene is searched once per access, and
			// null is returned with a log line when none exists.
			if(!s_Instance) {
				s_Instance = FindObjectOfType(typeof(EchoManager)) as EchoManager;
				if (!s_Instance)
					Debug.Log("Error: There needs to be exactly one EchoManager in the scene.");
			}
			return s_Instance;
		}
	} 

    void PlayNoteEffect(int note) {
        buttons[note].Blink();
    }


    private int lastCrowdCheer=-1;
    private int lastCrowdAww=-1;
    public AudioClip[] crowdCheerClips;
    public AudioClip[] crowdAwwClips;


    /// <summary>
    /// Picks a cheer clip different from the previous one when more than one clip exists. The first
    /// call starts from -1, so the loop always draws, and with a single clip the loop is skipped
    /// and the -1 becomes 0. The array must hold at least one clip.
    /// </summary>
    void PlayCheer() {
        int clipIndex = lastCrowdCheer;
        while(clipIndex == lastCrowdCheer && crowdCheerClips.Length > 1) {
            clipIndex = Random.Range(0,crowdCheerClips.Length);
        }
        if(clipIndex == -1) {
            clipIndex = 0;
        }
        lastCrowdCheer = clipIndex;
        AudioSourcex.PlayClipAtTransform(crowdCheerClips[clipIndex], Camera.main.transform, 0.33f);
    }
    /// <summary>
    /// Same no-repeat choice as PlayCheer, over the aww clips and their own last index.
    /// </summary>
    void PlayAww() {
        int clipIndex = lastCrowdAww;
        while(clipIndex == lastCrowdAww && crowdAwwClips.Length > 1) {
            clipIndex = Random.Range(0,crowdAwwClips.Length);
        }
        if(clipIndex == -1) {
            clipIndex = 0;
        }
        lastCrowdAww = clipIndex;
        AudioSourcex.PlayClipAtTransform(crowdAwwClips[clipIndex], Camera.main.transform, 0.33f);
    }


    public GameObject[] nightObjects;
    public float fadeOutToNightSpeed = 3.0f;
    public float fadeInToDaySpeed = 1.0f;
    /// <summary>
    /// Forwards the fade speed by SendMessage to each night object, which must handle FadeToNight.
    /// FadeToDay below mirrors it.
    /// </summary>
    void FadeToNight() {
        foreach(GameObject go in nightObjects) {
            go.SendMessage("FadeToNight", fadeOutToNightSpeed);
        }
    }
    void FadeToDay() {
        foreach(GameObject go in nightObjects) {
            go.SendMessage("FadeToDay", fadeInToDaySpeed);
        }
    }

    public GameObject fireworksContainer;

     /// <summary>
     /// Checks one pressed button against the expected position in the current sequence. A hit
     /// scores by round type and advances; reaching SequenceLength marks Success. A miss marks
     /// Wrong at once. Example: with a sequence of 3, the third correct call sets Success, and a
     /// wrong second press sets Wrong with currentNote left at 1.
     /// </summary>
     public void Note(int which) {
        if(game.NoteCorrect(which,currentNote)) {
            if(game.CurrentRoundDescription == EchoGame.RoundType.Normal) {
                ScoreManager.instance.Score += (int)(roundTypeScoreWeights.baseScore*roundTypeScoreWeights.normalRoundWeight*Skill);
            }
            else if(game.CurrentRoundDescription == EchoGame.RoundType.MixEm) {
                ScoreManager.instance.Score += (int)(roundTypeScoreWeights.baseScore*roundTypeScoreWeights.mixEmRoundWeight*Skill);
            }
            else if(game.CurrentRoundDescription == EchoGame.RoundType.Reversal) {
                ScoreManager.instance.Score += (int)(roundTypeScoreWeights.baseScore*roundTypeScoreWeights.reversalRoundWeight*Skill);
            }
            
            currentNote++;
            // notesTotal counts correct notes over the whole match and is exposed through
            // NotesTotal.
            notesTotal++;
            if(currentNote >= game.SequenceLength) {
                inputResult = PlayerInputResult.Success;
            }
        }
        else {
            inputResult = PlayerInputResult.Wrong;
        }
    }

    

    public void InitSkillPreference() {
        // Default skill is 10 on the first run, and both streaks default to 0.
        Skill = PlayerPrefs.GetFloat(GameNameManager.instance.gameName+"Skill",10.0f);
        winningStreak = PlayerPrefs.GetInt(GameNameManager.instance.gameName+"WinningStreak",0);
        losingStreak = PlayerPrefs.GetInt(GameNameManager.instance.gameName+"LosingStreak",0);
    }

    public void UpdateSkillPreference() {
        PlayerPrefs.SetFloat(GameNameManager.instance.gameName+"Skill",Skill);
        PlayerPrefs.SetInt(GameNameManager.instance.gameName+"WinningStreak",winningStreak);
        PlayerPrefs.SetInt(GameNameManager.instance.gameName+"LosingStreak",losingStreak); 
    }

    /// <summary>
    /// Intro sequence, which must finish in order: hide the wizard, start title music, wait out the
    /// splash, fly the wizard in, open the code box, greet, then wait for typing and the welcome
    /// dialog. Attract runs alongside it the whole time.
    /// </summary>
    IEnumerator Start() {
        StateManager.instance.State = States.BlockingAnimation;
        InitSkillPreference();
        StartCoroutine("Attract");
        {
            // Hidden for the first 0.05s and during the splash so the wizard only appears when his
            // fly-in starts.
            wizFly.gameObject.SetActiveRecursively(false);
            yield return new WaitForSeconds(0.05f);
            AudioManager.instance.PlayTitleMusic(0.4f);
            while(SplashManager.instance.performing) {
                yield return 0;
            }
            wizFly.gameObject.SetActiveRecursively(true);
            wizFly.SendMessage("Fly",true);
            while(wizFly.m_IsFlying) {//wiz starts code box entry animation
                yield return 0;
            }
        }
        GUIBase.instance.StartCodeDialog();
        // The short pause only applies when the code dialog actually switched the state to
        // CodeBox.
        if(StateManager.instance.State == States.CodeBox) {
            yield return new WaitForSeconds(0.15f);
        }
        // Greeting by local hour: 1 to 4 late, 5 to 11 morning, 12 to 16 afternoon, every other
        // hour evening.
        int hour = System.DateTime.Now.Hour;
        if(hour > 0 && hour < 5) {//late
            CharacterManager.instance.PlayRandomWelcomeLate();
        }
        else if(hour > 4 && hour < 12) {//morning
            CharacterManager.instance.PlayRandomWelcomeMorning();
        }
        else if(hour > 11 && hour < 17) {//afternoon
            CharacterManager.instance.PlayRandomWelcomeAfternoon();
        }
        else {//evening
            CharacterManager.instance.PlayRandomWelcomeEvening();
        }
        while(StateManager.instance.State == States.CodeBox) {//wait until done typing and wiz starts dialog
            yield return 0;
        }
        // The click wait starts only after the code box closes, so typing in the code box cannot
        // start a game.
        StateManager.instance.State = States.BetweenGames;
        StartCoroutine("WaitForClickAtBeginning");
        while(CharacterManager.instance.State == CharacterManager.States.welcome) {//and welcome dialog is done
            yield return 0;
        }
    }

    /// <summary>
    /// Polls every frame after a 0.1s grace period. A key or the listed mouse buttons start a new
    /// game only when the pointer is not over a GUI element (HitTest returns null), so clicks on
    /// on-screen GUI are ignored here.
    /// </summary>
    IEnumerator WaitForClickAtBeginning() {
        yield return new WaitForSeconds(0.1f);
        while(true) {
            GUILayer guiLayer = Camera.main.GetComponent(typeof(GUILayer)) as GUILayer;
            if(Input.anyKey || Input.GetMouseButton(0) || Input.GetMouseButton(2) || Input.GetMouseButton(3)) {
                if(guiLayer.HitTest(Input.mousePosition) == null) {
                        // StopAttract also stops this coroutine by name. The yield break ends it
                        // right away in any case.
                        StopAttract();
                        EchoUIManager.instance.CloseDialogsForEndGame();
                        EchoUIManager.instance.StartNewGameDialog(false);
                        yield break;
                }
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Both coroutines are started by string name, which is what lets StopCoroutine(string) find
    /// and stop them.
    /// </summary>
    public void StopAttract() {
        StopCoroutine("Attract");
        StopCoroutine("WaitForClickAtBeginning");
    }
    public void StartAttract() {
        // Stopping first keeps a second Attract loop from running beside one already going.
        StopCoroutine("Attract");
        StartCoroutine("Attract");
        StartCoroutine("WaitForClickAtBeginning");
    }

    /// <summary>
    /// Endless idle light show using BlinkQuietly: a forward chase over the four buttons, sometimes
    /// a random burst, one or two quiet scrambles, a reverse chase, a forward chase, more
    /// scrambles, and sometimes an alternating pair pattern. It indexes buttons 0 to 3 directly, so
    /// at least four buttons are required.
    /// </summary>
    IEnumerator Attract() {
        yield return new WaitForSeconds(0.04f);
        while(true) {
            int count = Random.Range(20,40);
            float pauseBetweenBlinks = 0.11415525f;
            for(int i=0;i<count;i++) {
                // i%4 walks the buttons in order 0,1,2,3,0,... for count steps, one step per base
                // pause.
                buttons[i%4].BlinkQuietly();
                yield return new WaitForSeconds(pauseBetweenBlinks);
            }
            if(Random.value < 0.5f) {
                count = Random.Range(15,30);
                for(int i=0;i<count;i++) {
                    buttons[Random.Range(0,4)].BlinkQuietly();
                    if(Random.value < 0.25f) {
                        // This wait is twice the base pause, and the 0.456621 waits between
                        // scrambles are four times it.
                        yield return new WaitForSeconds(0.2283105f);
                    }
                    else {
                        yield return new WaitForSeconds(0.11415525f);
                    }
                }
            }
            count = Random.Range(1,3);
            for(var i=0;i<count;i++) {
                yield return StartCoroutine("MixEmQuietly");
                yield return new WaitForSeconds(0.456621f);
            }

            count = Random.Range(10,15);
            pauseBetweenBlinks = 0.11415525f;
            // Counting down makes i%4 run the buttons in the opposite direction to the other
            // chases.
            for(int i=count;i>0;i--) {
                buttons[i%4].BlinkQuietly();
                yield return new WaitForSeconds(pauseBetweenBlinks);
            }

            count = Random.Range(10,15);
            pauseBetweenBlinks = 0.11415525f;
            for(int i=0;i<count;i++) {
                buttons[i%4].BlinkQuietly();
                yield return new WaitForSeconds(pauseBetweenBlinks);
            }

            count = Random.Range(1,3);
            for(var i=0;i<count;i++) {
                yield return StartCoroutine("MixEmQuietly");
                yield return new WaitForSeconds(0.456621f);
            }

            if(Random.value < 0.5f) {
                count = Random.Range(16,16);
                for(int i=0;i<count;i++) {
                    buttons[0].BlinkQuietly();
                    buttons[2].BlinkQuietly();
                    // The first step of every eight, i = 0 and i = 8, uses the shorter pause; all
                    // other steps use the doubled one.
                    if(i%8==0) {
                        yield return new WaitForSeconds(0.11415525f);
                    }
                    else {
                        yield return new WaitForSeconds(0.2283105f);
                    }
                    buttons[1].BlinkQuietly();
                    buttons[3].BlinkQuietly();
                    if(i%8==0) {
                        yield return new WaitForSeconds(0.11415525f);
                    }
                    else {
                        yield return new WaitForSeconds(0.2283105f);
                    }
                }
            }
        }
    }
    IEnumerator NewGameConfirmPressed() {
        // Stops any running match before the new-game animation plays; this coroutine returns once
        // the character leaves the newGame state.
        StopCoroutine("PlayGame");
        CharacterManager.instance.PlayRandomNewGame();
        while(CharacterManager.instance.State == CharacterManager.States.newGame) {
            yield return 0;
        }
    }

    /// <summary>
    /// Full reset before a match: every gameplay coroutine started by name is stopped, counters and
    /// game are cleared, fireworks go off and the scene fades back to day. Then the new-game effect
    /// plays: effect on for 0.75s, a 0.05s overlay flash, the zap sound, effect off and a
    /// one-second hold.
    /// </summary>
    IEnumerator InitiateNewGame() {
        StopCoroutine("MixEm");
        StopCoroutine("PlayBackSequence");
        StopCoroutine("CheckSequence");
        StopCoroutine("PerformMiniGame");
        StopCoroutine("PerformFinale");
        StopCoroutine("PerformRandomMiniGame");
        StopCoroutine("PerformBreak");
        StopCoroutine("PlayGame");
        StopAttract();
        game = null;
        currentLeg = 0;
        legsWon = 0;
        notesTotal = 0;
        mixEmsTotal = 0;
        reversalsTotal = 0;
        finaleMemorizedTotal = 0;
        currentNote = 0;
        awaitingInput = false;
        fireworksContainer.SendMessage("Toggle",false);
        FadeToDay();
        AudioManager.instance.PlayGameMusic(5.0f);
        {           
            newGameEffect.BroadcastMessage("Toggle",true);
            yield return new WaitForSeconds(0.75f);
            newGameEffectOverlay.BroadcastMessage("SetVisible",true);
            yield return new WaitForSeconds(0.05f);
            newGameEffectOverlay.BroadcastMessage("SetVisible",false);
            newGameZap.Play();
            newGameEffect.BroadcastMessage("Toggle",false);
            yield return new WaitForSeconds(1.0f);
        }
    }

    IEnumerator DoneNewGame() {
        // The only shown place that starts PlayGame. Started by name so InitiateNewGame and
        // NewGameConfirmPressed can stop it.
        StartCoroutine("PlayGame");
        yield return 0;
    }





    /// <summary>
    /// Scramble used in a MixEm round: waits for the character's hint to finish, starts every
    /// button's own MixEm coroutine, then after 0.1s refreshes each button's string and holds 0.5s
    /// before the round's sequence is played.
    /// </summary>
    IEnumerator MixEm() {
        CharacterManager.instance.PlayRandomHint();
        while(CharacterManager.instance.State == CharacterManager.States.hint) {
            yield return 0;
        }
        for(int i=0,iLen=buttons.Length;i<iLen;i++) {
            buttons[i].StartCoroutine("MixEm");
        }
        yield return new WaitForSeconds(0.1f);
        for(int i=0,iLen=buttons.Length;i<iLen;i++) {
            buttons[i].UpdateButtonString();
        }
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Same scramble without the hint and with shorter waits, used by Attract.
    /// </summary>
    IEnumerator MixEmQuietly() {
        for(int i=0,iLen=buttons.Length;i<iLen;i++) {
            buttons[i].StartCoroutine("MixEm");
        }
        yield return new WaitForSeconds(0.11415525f);
        for(int i=0,iLen=buttons.Length;i<iLen;i++) {
            buttons[i].UpdateButtonString();
        }
        yield return new WaitForSeconds(0.11415525f);
    }

    void OnDisable() {
			s_Instance = null;
	}

	void OnEnable()
	{
		s_Instance = this;
	}



    
    /// <summary>
    /// Waits until delay seconds have passed or any key or mouse button 0, 1 or 2 is pressed,
    /// checking once per frame, so message screens can be skipped.
    /// </summary>
    IEnumerator DelayIntervalOrClick(float delay) {
        float timeCounted = 0;
        while(timeCounted < delay && !Input.anyKeyDown && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2)) {
            timeCounted += Time.deltaTime;
            {yield return 0;}
        }
    
    }

    IEnumerator PlayBackSequence() {
        // Each note blinks and is followed by game.sequenceDelay seconds, including the last one,
        // before input checking begins.
        foreach(int noteID in game.Sequence) {
            PlayNoteEffect(noteID);
            yield return new WaitForSeconds(game.sequenceDelay);
        }
    }
    /// <summary>
    /// Opens input for one round: resets the result and note index, then waits each frame until
    /// Note sets Success or Wrong.
    /// </summary>
    IEnumerator CheckSequence() {
        awaitingInput = true;
        inputResult = PlayerInputResult.Incomplete;
        currentNote = 0;
        while(inputResult == PlayerInputResult.Incomplete) {
            yield return 0;
        }
        awaitingInput = false;
    }
    /// <summary>
    /// Plays rounds of the current game until a wrong answer or until game.NextRound returns false.
    /// goodMoveDelay is how many successes pass before MadeGoodMove is called: with 2 it counts 1,
    /// 0, -1 over three successes, and only the third and later ones call MadeGoodMove.
    /// </summary>
    IEnumerator PerformMiniGame(int goodMoveDelay) {
        bool firstRound = true;
        bool wantsToKeepGoing = true;
        finaleMemorizedTotal = 0;
        while(wantsToKeepGoing) {
          if(!firstRound) {
            switch(inputResult) {
                case PlayerInputResult.Success:
                    goodMoveDelay--;
                    if(goodMoveDelay < 0) {
                        CharacterManager.instance.MadeGoodMove();
                    }
                    // If the good-move reaction never ran, a fixed pause of at least 0.3s replaces
                    // it: a sequenceDelay of 0.1 gives 0.3s and 0.5 gives 1.0s.
                    bool waitedForBlips = false;
                    while(CharacterManager.instance.State == CharacterManager.States.goodMove) {
                        waitedForBlips = true;
                        yield return 0;
                    }
                    if(!waitedForBlips) {
                        yield return new WaitForSeconds(Mathf.Max(game.sequenceDelay*2.0f, 0.3f));
                    }
                    break;
                case PlayerInputResult.Wrong:
                    break;
            }
          }
          firstRound = false;
          switch(game.CurrentRoundDescription) {
                case EchoGame.RoundType.Normal:
                default:
                    break;
                case EchoGame.RoundType.MixEm:
                    mixEmsTotal++;
                    yield return StartCoroutine("MixEm");
                    break;
                case EchoGame.RoundType.Reversal:
                    reversalsTotal++;
                    // A reversal round only plays the "Reverse" character animation here before
                    // the sequence is played back.
                    yield return StartCoroutine("PlayCustom", "Reverse");
                    break;
            }

            yield return StartCoroutine("PlayBackSequence");
            yield return StartCoroutine("CheckSequence");

            switch(inputResult) {
                case PlayerInputResult.Success:
                    finaleMemorizedTotal++;
                break;
                case PlayerInputResult.Wrong:
                default:
                    wantsToKeepGoing = false;
                break;
            }

            if(wantsToKeepGoing) {
                // Asked only after a success. Its false return ends the mini-game with inputResult
                // still Success, which PerformRandomMiniGame counts as a won leg.
                wantsToKeepGoing = game.NextRound();
            }
        }
    }
    IEnumerator PerformFinale() {
        // The finale uses the same difficulty value as the other mini-games, 10 plus Skill, with
        // the finale formulas.
        game = new EchoGame(finaleGameplay, 10f+Skill);
        congratulationsText.gameObject.active = true;
        congratulationsText.text = "Final Round!\nMemorize as much as you can!";
        congratulationsText.gameObject.SendMessage("Fly",true);
        yield return new WaitForSeconds(1.2f);
        GUITextHighlight.Highlight(congratulationsText, 1.5f);
        yield return new WaitForSeconds(0.4f);
        yield return StartCoroutine("DelayIntervalOrClick", 3.0f);
        congratulationsText.gameObject.SendMessage("Fly",false);
        // A goodMoveDelay of 4 holds back the good-move reaction for the first four successes of
        // the finale.
        yield return StartCoroutine("PerformMiniGame", 4);
    }
    IEnumerator PerformRandomMiniGame() {
        // Drawn even when the debug override is on, where it goes unused.
        int gameTypeIndex = Random.Range(0,gameTypes.Length); 
        if(debug.gameTypeOverride.on) {
            if(debug.gameTypeOverride.gameTypeToOverrideWith >= gameTypes.Length) {
                game = new EchoGame(finaleGameplay, 10f+Skill);
            }
            else {
                game = new EchoGame(gameTypes[debug.gameTypeOverride.gameTypeToOverrideWith], 10f+Skill);
            }
        }
        else {
            game = new EchoGame(gameTypes[gameTypeIndex], 10f+Skill);
        }
        congratulationsText.gameObject.active = true;
        // Builds the round summary from the new game's fields, with singular or plural words and
        // zero counts left out: 5 notes, 1 MixEm and no reversals give "New Round!\n5 Notes, 1
        // Mix'Em".
        congratulationsText.text = "New Round!\n"+(game.notesToAdd+game.startingNotes).ToString("N0")+((game.notesToAdd+game.startingNotes == 1) ? " Note" : " Notes")+((game.mixEms <= 0) ? "" : (", "+game.mixEms.ToString("N0")+((game.mixEms == 1) ? " Mix'Em" : " Mix'Ems")))+((game.reversals <= 0) ? "" : (", "+game.reversals.ToString("N0")+((game.reversals == 1) ? " Reversal" : " Reversals")));
        congratulationsText.gameObject.SendMessage("Fly",true);
        yield return new WaitForSeconds(1.2f);
        GUITextHighlight.Highlight(congratulationsText, 1.5f);
        yield return new WaitForSeconds(0.4f);
        yield return StartCoroutine("DelayIntervalOrClick", 3.0f);
        congratulationsText.gameObject.SendMessage("Fly",false);
        yield return StartCoroutine("PerformMiniGame", 2);

        switch(inputResult) {
            case PlayerInputResult.Success:
                legsWon++;
                winningStreak++;
                losingStreak = 0;
                // Gain grows with the streak counted after the increment: the first win adds 1,
                // the second adds 10, the third adds 15.
                Skill += (winningStreak <= 1) ? winningStreak : winningStreak*5;
                UpdateSkillPreference();
                break;
            case PlayerInputResult.Wrong:
            default:
                winningStreak = 0;
                // The loss penalty uses the streak before it is incremented: the first loss takes
                // 0, the second 1, the third 2, and Skill never drops below 1.
                Skill -= losingStreak;
                if(Skill < 1) {
                    Skill = 1;
                }
                losingStreak++;
                UpdateSkillPreference();
                break;
        }
        GUITextHighlight.Highlight(skillTextObject, 3.0f);
    }

    IEnumerator PerformBreak() {
        yield return StartCoroutine("PlayCustom", "Break");
        yield return new WaitForSeconds(5.0f);
        yield return StartCoroutine("PlayCustom", "End Break");
    }

    IEnumerator WaitUntilDoneCustom() {
        while(CharacterManager.instance.State == CharacterManager.States.custom) {
            yield return 0;
        }
    }

    IEnumerator PlayCustom(string name) {
        CharacterManager.instance.PlayRandomAnimationUsingContainer(name);
        yield return StartCoroutine("WaitUntilDoneCustom");
    }

    /// <summary>
    /// Match flow: reset the counters, play the instruction animation once per install (the
    /// PlayedBefore flag) or else the start animation, run the first half of the mini-games, a
    /// break, the second half, then the finale and the end-of-game sequence.
    /// </summary>
    IEnumerator PlayGame() {
        ScoreManager.instance.Score = 0;
        currentLeg = 1;
        legsWon = 0;
        notesTotal = 0;
        mixEmsTotal = 0;
        reversalsTotal = 0;
        StateManager.instance.State = States.Playing;
        CharacterManager.instance.silliesOn = false;
        yield return new WaitForSeconds(0.1f);
        
        bool hasPlayedBefore = PlayerPrefs.GetInt(GameNameManager.instance.gameName+"PlayedBefore",0) == 1;
        if(!hasPlayedBefore) {
            yield return StartCoroutine("PlayCustom", "Instruction");
            PlayerPrefs.SetInt(GameNameManager.instance.gameName+"PlayedBefore",1);
        }
        else {
            yield return StartCoroutine("PlayCustom", "Start");
        }
 
        bool firstIteration = true;
        while(currentLeg <= totalNumberOfMiniGames/2) {
            if(!firstIteration) {
                switch(inputResult) {
                    case PlayerInputResult.Success:
                        PlayCheer();
                        // Not yielded, so the reaction animation runs while the next mini-game's
                        // intro text is already showing.
                        StartCoroutine("PlayCustom", "New Harder Clump");
                        break;
                    case PlayerInputResult.Wrong:
                    default:
                        PlayAww();
                        StartCoroutine("PlayCustom", "Screw Up");
                        break;
                }   
            }
            firstIteration = false; 
            yield return StartCoroutine("PerformRandomMiniGame");
            currentLeg++;
        }
        yield return StartCoroutine("PerformBreak");
        firstIteration = true;
        // Continues from the currentLeg left by the first loop, so with 6 mini-games it plays legs
        // 4 and 5 here.
        while(currentLeg < totalNumberOfMiniGames) {
            if(!firstIteration) {
                switch(inputResult) {
                    case PlayerInputResult.Success:
                        PlayCheer();
                        StartCoroutine("PlayCustom", "New Harder Clump");
                        break;
                    case PlayerInputResult.Wrong:
                    default:
                        PlayAww();
                        StartCoroutine("PlayCustom", "Screw Up");
                        break;
                }   
            }
            firstIteration = false; 
            yield return StartCoroutine("PerformRandomMiniGame");
            currentLeg++;
        }
        yield return StartCoroutine("PlayCustom", "Finale");
        yield return StartCoroutine("PerformFinale");
        StateManager.instance.State = States.Won;
        EchoUIManager.instance.CloseDialogsForEndGame();
        UpdateSkillPreference();
        CharacterManager.instance.silliesOn = true;

        AudioManager.instance.PlayTitleMusic(0.1f);
        fireworksContainer.SendMessage("Toggle",true);
        FadeToNight();

        // Bonus is (Score/50000)^0.8 clamped to 0.1..0.15. A score of 1000 gives about 0.044,
        // raised to 0.1; 5000 gives about 0.158, cut to 0.15. Only scores between roughly 2800 and
        // 4700 land inside the range.
        lastBrainBonus = Mathf.Clamp(Mathf.Pow(((float)ScoreManager.instance.Score)/50000.0f,0.8f), 0.1f, 0.15f);
        BrainManager.instance.BrainUsage += lastBrainBonus;
        // legsWon counts only the regular mini-games, five with the default total. Any result can
        // still get the good ending through the 35 percent roll.
        if(legsWon > 3 || Random.value < 0.35f) {
            yield return StartCoroutine("PlayCustom", "End Game - Good");
        }
        else if(legsWon==3||legsWon==2) {
            yield return StartCoroutine("PlayCustom", "End Game - Indifferent");
        }
        else {
            yield return StartCoroutine("PlayCustom", "End Game - Bad");
        }
        congratulationsText.gameObject.active = true;
        // More than four finale notes gives the congratulations line and a cheer: 5 gives
        // "Congratulations!\n5 notes memorized.", while 1 gives "1 note memorized." and an aww.
        congratulationsText.text = ((finaleMemorizedTotal>4) ? "Congratulations!\n" : "")+finaleMemorizedTotal.ToString("N0")+" note"+((finaleMemorizedTotal==1) ? "" : "s")+" memorized.";
        congratulationsText.gameObject.SendMessage("Fly",true);
        if(finaleMemorizedTotal > 4) {
            PlayCheer();
        }
        else {
            PlayAww();
        }
        yield return new WaitForSeconds(1.2f);
        GUITextHighlight.Highlight(congratulationsText, 1.5f);
        yield return new WaitForSeconds(0.4f);
        yield return StartCoroutine("DelayIntervalOrClick", 4.0f);
        congratulationsText.gameObject.SendMessage("Fly",false);
        yield return new WaitForSeconds(0.5f);
        congratulationsText.gameObject.active = false;
        // The score is added to the high scores only after the end message closes or is skipped,
        // then the state returns to BetweenGames for the end dialog.
        HighscoreManager.instance.AddScore();
        StateManager.instance.State = States.BetweenGames;
        EchoUIManager.instance.StartEndGameDialog();
    }
}
