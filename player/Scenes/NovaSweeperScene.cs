using UnityEngine;

// The NovaSweeper scene: game and UI managers, the difficulty and cursor buttons, the counters, Luna and
// the moon, the cursors, and the board prefab (the magic sparkle) with its nova prefab and "Fallout" marker.
public static class NovaSweeperScene
{
	public static void Build()
	{
		GameObject m = Common.Scene("NovaSweeper");
		NovaSweeperManager g = Common.Add<NovaSweeperManager>(m);
		NovaSweeperUIManager ui = Common.Add<NovaSweeperUIManager>(m);
		Common.Btn<Button>("New Game", "StartNewGameDialog", null, 1, 3);
		Common.Btn<Button>("Reveal", "TurnOffCursors", null, 3);
		Common.Btn<Button>("Flag", "FlagButtonPressed", null, 3);
		Common.Btn<Button>("Unsure", "UnsureButtonPressed", null, 3);
		Common.Dialogs(ui);
		Transform newGame = ui.newGameDialog.transform;
		ui.challengeText = Common.Text("Challenge", "", newGame);
		Common.Btn<Button>("Harder", "NewGameDifficultyIncrease", newGame, 5);
		Common.Btn<Button>("Easier", "NewGameDifficultyDecrease", newGame, 5);
		Character((CharacterManager)m.GetComponent(typeof(CharacterManager)));
		Common.Add<WaverCamera>(Common.camera);

		g.SupernovasTextObject = Common.Text("Supernovas");
		g.GameTimeTextObject = Common.Text("Time");
		g.TotalClicksTextObject = Common.Text("Total Clicks");
		g.lunaFly = Common.Fly(Common.Obj("Luna"), Vector3.zero, new Vector3(0, 20, 0), false);
		g.moonRise = Common.Fly(Common.Obj("Moon"), Vector3.zero, new Vector3(0, -20, 0), false);
		g.moonGlobe = Common.Add<ConstantRotation>(Common.Obj("Moon Globe", g.moonRise.transform));
		g.moonGlobe.rotVector = Vector3.up; g.moonGlobe.magnitude = 10;
		g.falloutSound = Common.Clip(1.5f);
		g.winSound = Common.Crumb(2);
		g.flagCursor = Cursor("Flag Cursor");
		g.unsureCursor = Cursor("Unsure Cursor");
		GameObject poof = Common.Prefab(Common.Obj("Poof", null, typeof(ParticleRenderer)));
		Common.Add<DestroyAfterDelay>(poof).delay = 1;
		FireworksShooter fireworks = Common.Add<FireworksShooter>(Common.Obj("Fireworks"));
		Common.Obj("Gun", fireworks.transform);
		fireworks.prefabs = new GameObject[] { poof };
		fireworks.delayBetweenBurst = new Range(0.5f, 1); fireworks.amountPerBurst = new Range(1, 3);
		fireworks.whistleSound = Common.Clip();
		g.fireworksGuns = fireworks.gameObject;
		g.congratsObject = Common.Text("Congratulations", "Congratulations!").gameObject;
		Common.Fly(g.congratsObject, new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, 2, 0), false);
		g.congratsObject.active = false;
		g.magicSparklePrefab = Board();
	}

	static GUITextureFader Cursor(string name)
	{
		GUITextureFader f = Common.Add<GUITextureFader>(Common.Obj(name, null, typeof(GUITexture)));
		f.opaqueColor = Color.white; f.translucentColor = new Color(1, 1, 1, 0);
		return f;
	}

	// The board that comes with the magic sparkle: NovaSweeperBoard lays out its cells on Awake; its
	// InterpolatedMovement finds the "Fallout" marker among its own markers.
	static GameObject Board()
	{
		GameObject board = Common.Obj("Board", null, typeof(ParticleEmitter), typeof(NovaSweeperBoard));
		InterpolatedMovement mover = Common.Add<InterpolatedMovement>(board);
		mover.sourceTransform = Common.Obj("Board Markers", board.transform).transform;
		Common.Obj("Fallout", mover.sourceTransform, typeof(MovementMarker)).transform.localPosition = new Vector3(0, -30, 0);
		NovaSweeperNova nova = Common.Add<NovaSweeperNova>(Common.Obj("Nova"));
		nova.scales = new Vector3[] { Vector3.one * 2, Vector3.one };
		nova.delays = new float[] { 0.3f, 0.5f };
		nova.lerpTypes = new int[] { 0, 1 };
		((NovaSweeperBoard)board.GetComponent(typeof(NovaSweeperBoard))).novaPrefab = Common.Prefab(nova.gameObject);
		return Common.Prefab(board);
	}

	// The host's animations with NovaSweeper's messages.
	static void Character(CharacterManager c)
	{
		c.character = Common.Add<Animation>(Common.Obj("Character"));
		string[] plain = { "Welcome Late", "Welcome Morning", "Welcome Afternoon", "Welcome Evening", "Good Move", "Bad Move" };
		c.containers = new CharacterManager.Container[plain.Length + 2];
		for (int i = 0; i < plain.Length; i++) c.containers[i] = Box(plain[i], 2);
		c.containers[plain.Length] = Box("New Game", 3, "InitiateNewGame", 0, "StartGame", 2);
		c.containers[plain.Length + 1] = Box("Win", 3, "MoonFlare", 0.5f);
	}

	public static CharacterManager.Container Box(string name, float length, params object[] messages)
	{
		CharacterManager.Container c = new CharacterManager.Container();
		c.name = name;
		c.clips = new AnimationClip[] { Common.Anim(name, length) };
		c.messages = new string[messages.Length / 2]; c.times = new float[messages.Length / 2];
		for (int i = 0; i < c.messages.Length; i++) { c.messages[i] = (string)messages[i * 2]; c.times[i] = System.Convert.ToSingle(messages[i * 2 + 1]); }
		return c;
	}
}
