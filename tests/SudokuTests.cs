/*
 * Plays Sudoku through the scripted player to check the dialog, the cell display, the buttons,
 * scoring and saving. It then checks SudokuBoard directly for unique puzzles, undo and redo, and
 * hints. The helpers address a cell by an index from 0 to 80, with row i / 9 and column i % 9.
 * Board reads the live board, so tests can look up solutions and fill or break chosen cells.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Sudoku's jobs through its scene, and the board's rules.
public class SudokuTests
{
	static SudokuBoard Board { get { return SudokuBoardDisplay.instance.board; } }

	// To the new game dialog, the clicks given there, Confirm, and on to play.
	static void NewGame(params string[] clicks)
	{
		Play.ToGame("Sudoku");
		Play.Run("wait 6");
		foreach (string c in clicks) Play.Run("click New Game Dialog/" + c);
		Play.Run("click New Game Dialog/Confirm\nwait 10");
		Assert.Equal(States.Playing, Play.State);
	}

	static int Empty(int skip = 0)
	{
		// skip counts the empty cells to pass over: Empty(1) returns the second empty cell,
		// because the first zero only brings skip down from 1 to 0; -1 means there are too few
		// empty cells.
		for (int i = 0; i < 81; i++) if (Board.values[i] == 0 && skip-- == 0) return i;
		return -1;
	}

	static string Cell(int i) { return "Cell " + i / 9 + " " + i % 9; }

	static void Enter(int i, int digit) { Play.Run("click " + Cell(i) + "\ntype " + digit); }

	[Fact]
	public void NewGameTakesTheChosenDifficultyAndAssists()
	{
		NewGame("Difficulty +", "Difficulty +", "Auto Mark");
		Assert.Contains("Challenge: Total Challenge: 70%", Play.output);
		Assert.Equal(SudokuBoard.Difficulty.Hard, SudokuBoardDisplay.Difficulty);
		Assert.Equal(70, SudokuBoardDisplay.TotalDifficulty);
		Assert.False(SudokuBoardDisplay.AutoMark);
		Assert.Equal(29, Board.given.Count(g => g != 0));
		Assert.DoesNotContain("Exception", Play.output);
	}

	[Fact]
	public void DigitsMarksAndErrorsShowInTheCells()
	{
		NewGame("Auto Mark");
		// right % 9 + 1 is always a different digit from 1 to 9: 9 gives 1 and 3 gives 4.
		int i = Empty(), right = Board.solution[i], wrong = right % 9 + 1;
		// Shift with a digit sets a mark, shown in parentheses; a wrong plain digit shows with
		// '!'.
		Play.Run("click " + Cell(i) + "\nkey left shift+" + wrong);
		Assert.Equal("[(" + wrong + ")]", Play.Text(Cell(i)));
		Enter(i, wrong);
		Assert.Equal("[" + wrong + "!]", Play.Text(Cell(i)));
		Enter(i, right);
		Assert.Equal("[" + right + "]", Play.Text(Cell(i)));
		Play.Run("click Options\nwait 1\nclick Erase Marks\nclick Highlight Guides\nclick Options Dialog/Confirm\nwait 1");
		Assert.Equal(0, Board.marks[i]);
		// This is the next cell in the same row, wrapping at the end: for cell 44 it checks cell
		// 36.
		Assert.StartsWith(":", Play.Text(Cell(i / 9 * 9 + (i + 1) % 9)));
	}

	[Fact]
	public void UndoRedoHintAndClockWorkFromTheButtons()
	{
		NewGame();
		int a = Empty(), b = Empty(1);
		Enter(a, Board.solution[a]);
		Enter(b, Board.solution[b]);
		Play.Run("click Undo");
		Assert.Equal(0, Board.values[b]);
		Play.Run("click Undo All");
		Assert.Equal(0, Board.values[a]);
		Play.Run("click Redo");
		Assert.True(Board.values[a] != 0 && Board.values[b] == 0);
		Play.Run("click Redo All\nwait 2");
		Assert.Equal(Board.solution[b], Board.values[b]);
		int empty = Board.values.Count(v => v == 0);
		Play.Run("click Hint\nwait 2");
		Assert.Equal(empty - 1, Board.values.Count(v => v == 0));
		Assert.StartsWith("00:0", Play.Text("Time"));
		Play.Run("wait 60");
		Assert.StartsWith("01:0", Play.Text("Time"));
		Assert.DoesNotContain("Exception", Play.output);
	}

	[Fact]
	public void SolvingShowsTheEndDialogAndSavesTheScore()
	{
		NewGame();
		// Empty() is called again after each entry, so the loop ends when no cell is left empty.
		for (int i = Empty(); i >= 0; i = Empty()) Enter(i, Board.solution[i]);
		Play.Run("wait 1");
		Assert.True(Play.Find("Congratulations").active);
		Play.Run("wait 6");
		Assert.True(Play.Open("End Game Dialog"));
		Assert.Equal("New Personal Best!", Play.Text("Personal Best"));
		Assert.StartsWith("Final Score: ", Play.Text("Final Score"));
		Assert.Contains("Difficulty: 1%", Play.Text("Stats"));
		Assert.StartsWith("Brain Usage: +", Play.Text("Brain Bonus"));
		Assert.True(PlayerPrefs.GetFloat("BrainUsage") > 1);
		Assert.Equal(PlayerPrefs.GetInt("SudokuLastScore"), PlayerPrefs.GetInt("SudokuScore0"));
		Assert.Equal(0, PlayerPrefs.GetInt("SudokuSavedAvailable"));
		Play.Run("click End Game Dialog/Scores\nwait 1");
		Assert.True(Play.Open("Scores Dialog"));
		Assert.DoesNotContain("Exception", Play.output);
	}

	[Fact]
	public void ExitSavesAndTheNextStartContinues()
	{
		NewGame();
		int i = Empty();
		// A wrong digit makes the restored board show an error mark on that cell after the
		// restart.
		Enter(i, Board.solution[i] % 9 + 1);
		string saved = Board.Save();
		Play.Run("click Exit\nwait 1\nclick Exit Dialog/Confirm");
		Assert.True(Engine.hasQuit);
		Play.Start("Sudoku", true);
		Play.Run("wait 8\nclick Code Dialog/Cancel\nwait 6\nclick Continue\nwait 10");
		Assert.Equal(saved, Board.Save());
		Assert.EndsWith("!", Play.Text(Cell(i)));
	}

	// Counts solutions up to 2 by trying each digit in the first empty cell.
	static int Count(int[] g)
	{
		int i = System.Array.IndexOf(g, 0);
		if (i < 0) return 1;
		int n = 0;
		// A digit is tried only if the cell's row, column and box lack it, and the search stops
		// once two solutions are found, which is enough to tell a unique puzzle from one that is
		// not.
		for (int d = 1; d <= 9 && n < 2; d++)
		{
			bool ok = true;
			// The box term starts at the box's top-left cell and walks its 3 by 3 cells: for i =
			// 40, 40 / 27 * 27 + 4 / 3 * 3 is 30, and k gives 30 to 32, 39 to 41 and 48 to 50.
			for (int k = 0; k < 9; k++)
				ok &= g[i / 9 * 9 + k] != d && g[k * 9 + i % 9] != d && g[i / 27 * 27 + i % 9 / 3 * 3 + k / 3 * 9 + k % 3] != d;
			if (!ok) continue;
			g[i] = d;
			n += Count(g);
		}
		// Clearing the cell before returning leaves the array as it was found, so the caller can
		// go on to its next digit.
		g[i] = 0;
		return n;
	}

	[Theory]
	[InlineData(SudokuBoard.Difficulty.Easy)] [InlineData(SudokuBoard.Difficulty.Diabolical)]
	public void EachPuzzleHasOneSolution(SudokuBoard.Difficulty d)
	{
		SudokuBoard b = new SudokuBoard(d);
		for (int i = 0; i < 81; i++) Assert.True(b.given[i] == 0 || b.given[i] == b.solution[i]);
		// Given cells must agree with the stored solution, and the clone keeps Count's trial
		// digits out of the board's own array.
		Assert.Equal(1, Count((int[])b.given.Clone()));
	}

	[Fact]
	public void UndoAndRedoReturnTheChangedCells()
	{
		SudokuBoard b = new SudokuBoard(SudokuBoard.Difficulty.Easy);
		int i = System.Array.IndexOf(b.values, 0);
		Assert.Empty(b.DoUndo());
		b.ToggleMark(i / 9, i % 9, 1);
		b.Enter(i / 9, i % 9, 5);
		ArrayList changed = b.DoUndoAll();
		Assert.True(b.values[i] == 0 && b.marks[i] == 0);
		// Undo All reverts both the mark and the digit but reports the cell only once.
		Assert.Equal(new SudokuBoard.Point(i / 9, i % 9), Assert.Single(changed));
		Assert.Single(b.DoRedo());
		Assert.Single(b.DoRedoAll());
		Assert.Equal(5, b.values[i]);
		Assert.Empty(b.DoRedo());
	}

	[Fact]
	public void HintsFixAWrongEntryFirstAndEndWhenSolved()
	{
		SudokuBoard b = new SudokuBoard(SudokuBoard.Difficulty.Medium);
		int i = System.Array.LastIndexOf(b.values, 0);
		b.Enter(i / 9, i % 9, b.solution[i] % 9 + 1);
		Assert.True(b.IsError(i / 9, i % 9));
		SudokuBoard.Point p = b.GetNextHintLocation();
		Assert.Equal(i, p.row * 9 + p.col);
		// A hint at row -1 means none are left; the first hint goes to the wrong entry, which was
		// placed in the last empty cell.
		for (; p.row != -1; p = b.GetNextHintLocation()) b.PerformHintAtLocation(p);
		Assert.True(b.Solved);
	}
}
