using UnityEngine;

// The Sudoku scene: game and UI managers, the play buttons (undo, redo, hint), the new game and
// options parts, the board prefab (its display makes the cells "Cell row col" and the clock is its
// "Time" text) and the effects the manager sends.
public static class SudokuScene
{
	public static void Build()
	{
		GameObject m = Common.Scene("Sudoku", false);
		SudokuManager g = Common.Add<SudokuManager>(m);
		SudokuUIManager ui = Common.Add<SudokuUIManager>(m);
		Common.Btn<Button>("New Game", "StartNewGameDialog", null, 1, 3);
		Common.Btn<Button>("Scores", "ScoresButtonPressed", null, 1, 3, 5);
		Common.Btn<Button>("Undo", "UndoButtonPressed", null, 3);
		Common.Btn<Button>("Undo All", "UndoAllButtonPressed", null, 3);
		Common.Btn<Button>("Redo", "RedoButtonPressed", null, 3);
		Common.Btn<Button>("Redo All", "RedoAllButtonPressed", null, 3);
		Common.Btn<Button>("Hint", "HintButtonPressed", null, 3);
		Common.Dialogs(ui);
		Transform newGame = ui.newGameDialog.transform;
		ui.difficultyText = Common.Text("Difficulty", "", newGame);
		ui.challengeText = Common.Text("Challenge", "", newGame);
		Common.Btn<Button>("Difficulty -", "NewGameDifficultyDecrease", newGame, 5);
		Common.Btn<Button>("Difficulty +", "NewGameDifficultyIncrease", newGame, 5);
		ui.allowHintsButton = Common.Btn<ToggleButton>("Allow Hints", "NewGameAllowHintsPressed", newGame, 5);
		ui.showErrorsButton = Common.Btn<ToggleButton>("Show Errors", "NewGameShowErrorsPressed", newGame, 5);
		ui.autoMarkButton = Common.Btn<ToggleButton>("Auto Mark", "NewGameAutoMarkPressed", newGame, 5);
		ui.savedGamePresentSet = Common.Obj("Saved Game", newGame);
		Common.Btn<Button>("Continue", "NewGameContinueLastGame", ui.savedGamePresentSet.transform, 5);
		ui.savedGameNotPresentSet = Common.Text("No Saved Game", "No saved game", newGame).gameObject;
		Transform options = ui.optionsDialogBox.transform;
		ui.highlightGuidesCheckbox = Common.Btn<ToggleButton>("Highlight Guides", "OptionsHighlightGuidesPressed", options, 4);
		ui.eraseMarksButton = Common.Btn<Button>("Erase Marks", "OptionsEraseMarksPressed", options, 4);
		Button scores = (Button)Engine.Find("End Game Dialog/Cancel").GetComponent(typeof(Button));
		scores.name = "Scores";
		scores.message = "EndGameDialogScoresPressed";
		Character((CharacterManager)m.GetComponent(typeof(CharacterManager)));

		g.brainUsageObject = (GUIText)Engine.Find("Brain Usage").GetComponent(typeof(GUIText));
		g.undoCrumb = Common.Crumb(); g.redoCrumb = Common.Crumb(); g.hintCrumb = Common.Crumb();
		g.sunFlareCrumb = Common.Crumb(); g.floatAwayCrumb = Common.Crumb(); g.floatInCrumb = Common.Crumb();
		g.sunFly = Common.Fly(Common.Obj("Sun"), Vector3.zero, new Vector3(0, 20, 0), false);
		g.congratsObject = Common.Obj("Congratulations", null, typeof(GUITexture));
		Common.Fly(g.congratsObject, new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, 2, 0), false);
		g.congratsObject.active = false;
		GameObject poof = Effect("Poof");
		FireworksShooter fireworks = Common.Add<FireworksShooter>(Common.Obj("Fireworks"));
		Common.Obj("Gun", fireworks.transform);
		fireworks.prefabs = new GameObject[] { poof };
		fireworks.delayBetweenBurst = new Range(0.5f, 1); fireworks.amountPerBurst = new Range(1, 3);
		fireworks.whistleSound = Common.Clip();
		g.fireworksGuns = fireworks.gameObject;
		g.asteroidLightningEmitter = Lightning("Lightning");
		g.hintLightningEmitter = Lightning("Hint Lightning");
		g.hintEffect = Effect("Hint Effect");
		g.historyChangeEffect = Effect("History Change Effect");
		g.asteroidLightningTarget = Common.Obj("Lightning Target").transform;
		g.gameAsteroid = Common.Obj("Game Asteroid").transform;
		g.fullAsteroid = Common.Obj("Full Asteroid").transform;
		g.boardDiscardHalfPrefab = Common.Prefab(Common.Obj("Board Discard Half")).transform;
		BoardMover b = Common.Add<BoardMover>(Common.Obj("Board"));
		b.delayToStart = 0; b.flyLength = 0.5f; b.goalRotation = Quaternion.identity;
		b.board = Common.Add<SudokuBoardDisplay>(Common.Obj("Board Display", b.transform));
		b.board.timeObject = Common.Text("Time", "", b.board.transform);
		g.boardPrefab = (BoardMover)Common.Prefab(b.gameObject).GetComponent(typeof(BoardMover));
	}

	// The host's animations, with the messages Sudoku's steps follow.
	static void Character(CharacterManager c)
	{
		c.character = Common.Add<Animation>(Common.Obj("Character"));
		c.containers = new CharacterManager.Container[] {
			Box("Welcome Late", 2), Box("Welcome Morning", 2), Box("Welcome Afternoon", 2), Box("Welcome Evening", 2),
			Box("New Game", 4, "DoneNewGame", 0, "InitiateNewGame", 3.5f), Box("Hint", 2, "PerformHintEffect", 0.5f),
			Box("Win", 3, "SunFlare", 0.5f) };
	}

	static CharacterManager.Container Box(string name, float length, params object[] messages)
	{
		CharacterManager.Container c = new CharacterManager.Container();
		c.name = name;
		c.clips = new AnimationClip[] { Common.Anim(name, length) };
		c.messages = new string[messages.Length / 2]; c.times = new float[messages.Length / 2];
		for (int i = 0; i < c.messages.Length; i++) { c.messages[i] = (string)messages[i * 2]; c.times[i] = System.Convert.ToSingle(messages[i * 2 + 1]); }
		return c;
	}

	// An emitter aimed by SetTarget, with a child that answers the Toggle broadcast.
	static GameObject Lightning(string name)
	{
		GameObject go = Common.Obj(name, null, typeof(LightningEmitter));
		Common.Obj("Particles", go.transform, typeof(ParticleEmitter), typeof(EffectToggleActiveParticleReceiver));
		return go;
	}

	static GameObject Effect(string name)
	{
		GameObject go = Common.Obj(name, null, typeof(ParticleRenderer));
		Common.Add<DestroyAfterDelay>(go).delay = 1;
		return Common.Prefab(go);
	}
}
