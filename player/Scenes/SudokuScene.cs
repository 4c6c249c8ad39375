/*
 * Builds the Sudoku scene on one managers object, which holds SudokuManager, SudokuUIManager and
 * the host character. Buttons send their messages to the managers, and the new game and options
 * dialog boxes receive their own texts and toggles. Each field the manager reads is filled from
 * objects made here: sounds, the sun flier, fireworks, lightning, the asteroids and effects. The
 * board is assembled as a BoardMover holding a display and its Time text, then saved as a prefab
 * that the manager keeps.
 */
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
		Common.Btn<Button>("Scores", "ScoresButtonPressed", null, 1, 3, 5);
		Common.Btn<Button>("Undo", "UndoButtonPressed", null, 3);
		Common.Btn<Button>("Undo All", "UndoAllButtonPressed", null, 3);
		Common.Btn<Button>("Redo", "RedoButtonPressed", null, 3);
		Common.Btn<Button>("Redo All", "RedoAllButtonPressed", null, 3);
		Common.Btn<Button>("Hint", "HintButtonPressed", null, 3);
		Common.Dialogs(ui, "EndGameDialogScoresPressed");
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
		// In the host's New Game group, DoneNewGame is sent at the clip's start and
		// InitiateNewGame 3.5 s in. Hint sends PerformHintEffect at 0.5 s and Win sends SunFlare
		// at 0.5 s.
		Common.Character(new string[0], Common.Group("New Game", 4, "DoneNewGame", 0, "InitiateNewGame", 3.5f),
			Common.Group("Hint", 2, "PerformHintEffect", 0.5f), Common.Group("Win", 3, "SunFlare", 0.5f));

		// Brain Usage is looked up by name, not made here, so an object with that name and a
		// GUIText must already exist when Build runs.
		g.brainUsageObject = (GUIText)Engine.Find("Brain Usage").GetComponent(typeof(GUIText));
		g.undoCrumb = Common.Crumb(); g.redoCrumb = Common.Crumb(); g.hintCrumb = Common.Crumb();
		g.sunFlareCrumb = Common.Crumb(); g.floatAwayCrumb = Common.Crumb(); g.floatInCrumb = Common.Crumb();
		g.sunFly = Common.Flier("Sun", 20);
		g.congratsObject = Common.Congrats(Common.Add<GUITexture>(Common.Obj("Congratulations"))).gameObject;
		g.fireworksGuns = Common.Fireworks(Common.Effect("Poof"));
		g.asteroidLightningEmitter = Common.Toggled(Common.Obj("Lightning", null, typeof(LightningEmitter)));
		g.hintLightningEmitter = Common.Toggled(Common.Obj("Hint Lightning", null, typeof(LightningEmitter)));
		g.hintEffect = Common.Effect("Hint Effect");
		g.historyChangeEffect = Common.Effect("History Change Effect");
		g.asteroidLightningTarget = Common.Obj("Lightning Target").transform;
		g.gameAsteroid = Common.Obj("Game Asteroid").transform;
		g.fullAsteroid = Common.Obj("Full Asteroid").transform;
		g.boardDiscardHalfPrefab = Common.Prefab(Common.Obj("Board Discard Half")).transform;
		// The display is parented under the mover and the Time text under the display, so all
		// three go into the prefab together.
		BoardMover b = Common.Board();
		b.board = Common.Add<SudokuBoardDisplay>(Common.Obj("Board Display", b.transform));
		b.board.timeObject = Common.Text("Time", "", b.board.transform);
		// Common.Prefab's result is cast back to its BoardMover, which the manager uses as the
		// board it clones.
		g.boardPrefab = (BoardMover)Common.Prefab(b.gameObject).GetComponent(typeof(BoardMover));
	}
}
