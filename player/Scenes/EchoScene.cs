using UnityEngine;

// The Echo scene: game and UI managers, the four note buttons (labels show their position, in
// brackets while lit), the banner and skill texts, the mini-game kinds, the new-game effect,
// fireworks, a night light and the host's Echo animations.
public static class EchoScene
{
	public static void Build()
	{
		GameObject m = Common.Scene("Echo");
		EchoManager g = Common.Add<EchoManager>(m);
		EchoUIManager ui = Common.Add<EchoUIManager>(m);
		Common.Btn<Button>("New Game", "StartNewGameDialog", null, 1, 3);
		Common.Dialogs(ui);
		Character((CharacterManager)m.GetComponent(typeof(CharacterManager)), "Hint", "Good Move", "Reverse", "Break", "End Break", "Instruction", "Start",
			"New Harder Clump", "Screw Up", "Finale", "End Game - Good", "End Game - Indifferent", "End Game - Bad");
		g.wizFly = Common.Fly(Common.Obj("Wiz"), Vector3.zero, new Vector3(0, 10, 0), false);
		g.congratulationsText = Common.Text("Congratulations");
		Common.Fly(g.congratulationsText.gameObject, new Vector3(0.5f, 0.6f, 0), new Vector3(0.5f, 2, 0), false);
		g.congratulationsText.gameObject.active = false;
		g.skillTextObject = Common.Text("Skill");
		g.buttons = new EchoButton[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject b = Common.Obj("Note " + (i + 1), null, typeof(MeshRenderer), typeof(AudioSource));
			b.transform.position = new Vector3(i % 2 * 2 - 1, 1 - i / 2 * 2, 0);
			b.audio.clip = Common.Clip(0.3f);
			g.buttons[i] = Common.Add<EchoButton>(b);
			g.buttons[i].index = i;
			g.buttons[i].label = Common.Add<TextMesh>(Common.Obj("Note " + (i + 1) + " Label", b.transform));
		}
		g.newGameEffect = Common.Obj("New Game Effect");
		Common.Obj("Particles", g.newGameEffect.transform, typeof(ParticleEmitter), typeof(EffectToggleActiveParticleReceiver));
		g.newGameEffectOverlay = Common.Obj("New Game Overlay", null, typeof(GUITexture), typeof(GUITextureFader));
		g.newGameZap = Common.Crumb();
		g.crowdCheerClips = new AudioClip[] { Common.Clip(), Common.Clip() };
		g.crowdAwwClips = new AudioClip[] { Common.Clip(), Common.Clip() };
		g.nightObjects = new GameObject[] { Common.Obj("Sky", null, typeof(Light), typeof(NightMaterialFader)) };
		g.fireworksContainer = Fireworks();
		// Difficulty is 10 + Skill (20 for a new player): polynomials from the highest power down.
		g.gameType0 = Kind(P(0.05f, 2), P(0.05f, 1), P(0), P(0));
		g.gameType1 = Kind(P(0.05f, 2), P(0.05f, 1), P(0.02f, 1), P(0));
		g.gameType2 = Kind(P(0.05f, 2), P(0.05f, 1), P(0), P(0.02f, 1));
		g.gameType3 = Kind(P(0.05f, 1), P(0.05f, 2), P(0.02f, 1), P(0.02f, 1));
		g.finaleGameplay = Kind(P(0.05f, 2), P(100), P(0), P(0));
		g.roundTypeScoreWeights = new EchoManager.RoundTypeScoreWeights();
		g.debug = new EchoManager.EchoDebug();
		g.debug.skillOverride = new EchoManager.EchoDebug.Skill();
		g.debug.gameTypeOverride = new EchoManager.EchoDebug.GameType();
	}

	static PolynomialEquation P(params float[] coefficients)
	{
		PolynomialEquation p = new PolynomialEquation();
		p.coefficients = coefficients;
		return p;
	}

	// One note added a round; the delay between notes shortens as the difficulty rises.
	static EchoManager.GameDescription Kind(PolynomialEquation start, PolynomialEquation add, PolynomialEquation mixEms, PolynomialEquation reversals)
	{
		EchoManager.GameDescription d = new EchoManager.GameDescription();
		d.startingNotesFormula = start; d.notesToAddFormula = add; d.rateOfAdditionFormula = P(1);
		d.mixEmsFormula = mixEms; d.reversalsFormula = reversals; d.sequenceDelayFormula = P(-0.002f, 0.6f);
		return d;
	}

	public static GameObject Fireworks()
	{
		GameObject poof = Common.Prefab(Common.Obj("Poof", null, typeof(ParticleRenderer)));
		Common.Add<DestroyAfterDelay>(poof).delay = 1;
		FireworksShooter f = Common.Add<FireworksShooter>(Common.Obj("Fireworks"));
		Common.Obj("Gun", f.transform);
		f.prefabs = new GameObject[] { poof };
		f.delayBetweenBurst = new Range(0.5f, 1); f.amountPerBurst = new Range(1, 3);
		f.whistleSound = Common.Clip();
		return f.gameObject;
	}

	// The host: welcomes, New Game (InitiateNewGame at 0, DoneNewGame at 2) and the game's own groups.
	public static void Character(CharacterManager c, params string[] groups)
	{
		c.character = Common.Add<Animation>(Common.Obj("Character"));
		string[] welcomes = { "Welcome Late", "Welcome Morning", "Welcome Afternoon", "Welcome Evening" };
		c.containers = new CharacterManager.Container[welcomes.Length + groups.Length + 1];
		for (int i = 0; i < welcomes.Length; i++) c.containers[i] = Box(welcomes[i]);
		for (int i = 0; i < groups.Length; i++) c.containers[welcomes.Length + i] = Box(groups[i]);
		CharacterManager.Container newGame = Box("New Game");
		newGame.messages = new string[] { "InitiateNewGame", "DoneNewGame" };
		newGame.times = new float[] { 0, 2 };
		c.containers[c.containers.Length - 1] = newGame;
	}

	static CharacterManager.Container Box(string name)
	{
		CharacterManager.Container c = new CharacterManager.Container();
		c.name = name;
		c.clips = new AnimationClip[] { Common.Anim(name, 2) };
		return c;
	}
}
