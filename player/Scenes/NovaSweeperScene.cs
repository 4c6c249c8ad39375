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
		Common.Btn<Button>("Reveal", "TurnOffCursors", null, 3);
		Common.Btn<Button>("Flag", "FlagButtonPressed", null, 3);
		Common.Btn<Button>("Unsure", "UnsureButtonPressed", null, 3);
		Common.Dialogs(ui);
		Transform newGame = ui.newGameDialog.transform;
		ui.challengeText = Common.Text("Challenge", "", newGame);
		Common.Btn<Button>("Harder", "NewGameDifficultyIncrease", newGame, 5);
		Common.Btn<Button>("Easier", "NewGameDifficultyDecrease", newGame, 5);
		Common.Character(new string[] { "Good Move", "Bad Move" }, Common.Group("New Game", 3, "InitiateNewGame", 0, "StartGame", 2),
			Common.Group("Win", 3, "MoonFlare", 0.5f));
		Common.Add<WaverCamera>(Common.camera);

		g.SupernovasTextObject = Common.Text("Supernovas");
		g.GameTimeTextObject = Common.Text("Time");
		g.TotalClicksTextObject = Common.Text("Total Clicks");
		g.lunaFly = Common.Flier("Luna", 20);
		g.moonRise = Common.Flier("Moon", -20);
		g.moonGlobe = Common.Add<ConstantRotation>(Common.Obj("Moon Globe", g.moonRise.transform));
		g.moonGlobe.rotVector = Vector3.up; g.moonGlobe.magnitude = 10;
		g.falloutSound = Common.Clip(1.5f);
		g.winSound = Common.Crumb(2);
		g.flagCursor = Cursor("Flag Cursor");
		g.unsureCursor = Cursor("Unsure Cursor");
		g.fireworksGuns = Common.Fireworks(Common.Effect("Poof"));
		g.congratsObject = Common.Congrats(Common.Text("Congratulations", "Congratulations!")).gameObject;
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
}
