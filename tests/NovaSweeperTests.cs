/*
 * Plays NovaSweeper through its scene and checks the shown board against the board's own nova
 * grid. All lists the 81 cells of the 9x9 Satellite board. Around, Count and Safe read
 * NovaSweeperManager's board, so each test can pick cells by what they hide. The text on each
 * "Cell r c" object is then compared with counts worked out here.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// NovaSweeper through its scene: the difficulty, a game's start, reveals, marks, counters, losing and winning.
public class NovaSweeperTests
{
	static NovaSweeperBoard Board { get { return NovaSweeperManager.instance.board; } }
	static string Cell(int r, int c) { return Play.Get<TextMesh>("Cell " + r + " " + c).text; }
	// the 9x9 board's cells, those around (r, c) with itself, and the supernovas among them
	static (int, int)[] All = Enumerable.Range(0, 81).Select(k => (k / 9, k % 9)).ToArray();
	/// <summary>
	/// Built from All, so cells off the board drop out: the corner (0,0) has 4 cells, including
	/// itself.
	/// </summary>
	static (int, int)[] Around(int r, int c) { return All.Where(p => System.Math.Abs(p.Item1 - r) <= 1 && System.Math.Abs(p.Item2 - c) <= 1).ToArray(); }
	/// <summary>
	/// Includes the cell itself, so for a safe cell this equals its neighbour count.
	/// </summary>
	static int Count(int r, int c) { return Around(r, c).Count(p => Board.novas[p.Item1, p.Item2]); }
	static (int, int)[] Safe { get { return All.Where(p => !Board.novas[p.Item1, p.Item2]).ToArray(); } }

	// Splash, code Cancel, Satellite (fresh prefs start on Moon), Confirm, the host's new game animation.
	static void NewGame()
	{
		Play.ToGame("NovaSweeper");
		Play.Run("click New Game Dialog/Easier\nclick New Game Dialog/Confirm\nwait 3");
	}

	[Fact]
	public void ChoosingTheDifficulty()
	{
		Play.ToGame("NovaSweeper");
		Assert.Equal("Moon (14x14 and 35 supernovas)", Play.Text("Challenge"));
		// Harder steps Moon to Lunatic, then wraps round to Satellite. Easier from there goes back
		// to Lunatic, so the game that starts is 20x20 with 85 novas.
		Play.Run("click New Game Dialog/Harder");
		Assert.Equal("Lunatic (20x20 and 85 supernovas)", Play.Text("Challenge"));
		Play.Run("click New Game Dialog/Harder");
		Assert.Equal("Satellite (9x9 and 10 supernovas)", Play.Text("Challenge"));
		Play.Run("click New Game Dialog/Easier\nclick New Game Dialog/Confirm\nwait 3");
		Assert.Equal(20, Board.rows);
		Assert.Equal(85, Board.novas.Cast<bool>().Count(b => b));
		Assert.NotNull(Play.Find("Cell 19 19"));
	}

	[Fact]
	public void StartingAGame()
	{
		NewGame();
		Assert.Equal(States.Playing, Play.State);
		Assert.Equal(81, Engine.Objects().Count(g => g.name.StartsWith("Cell ")));
		Assert.Equal(10, Board.novas.Cast<bool>().Count(b => b));
		Assert.Equal("Supernovas: 10", Play.Text("Supernovas"));
	}

	[Fact]
	public void RevealingCellsAndOpeningEmptyAreas()
	{
		NewGame();
		(int r, int c) = Safe.First(p => Count(p.Item1, p.Item2) > 0);
		Play.Run("click Cell " + r + " " + c);
		Assert.Equal(Count(r, c).ToString(), Cell(r, c));
		(r, c) = Safe.First(p => Count(p.Item1, p.Item2) == 0 && Cell(p.Item1, p.Item2) == "");
		Play.Run("click Cell " + r + " " + c);
		Assert.Equal("0", Cell(r, c));
		foreach ((int i, int j) in Around(r, c)) Assert.Equal(Count(i, j).ToString(), Cell(i, j));
		Assert.Equal(States.Playing, Play.State);
	}

	[Fact]
	public void FlagsAndUnsureMarks()
	{
		NewGame();
		(int r, int c) = Safe[0];
		// Flagging drops the counter from 10 to 9 and blocks a reveal. Unsure turns the flag into
		// "?" and restores 10, and a second Unsure click clears the mark.
		Play.Run("click Flag\nclick Cell " + r + " " + c);
		Assert.Equal("F", Cell(r, c));
		Assert.Equal("Supernovas: 9", Play.Text("Supernovas"));
		Play.Run("click Reveal\nclick Cell " + r + " " + c);
		Assert.Equal("F", Cell(r, c));
		Play.Run("click Unsure\nclick Cell " + r + " " + c);
		Assert.Equal("?", Cell(r, c));
		Assert.Equal("Supernovas: 10", Play.Text("Supernovas"));
		Play.Run("click Cell " + r + " " + c);
		Assert.Equal("", Cell(r, c));
	}

	[Fact]
	public void TheClockAndTheClicks()
	{
		NewGame();
		// The clock must read 5 or 6 s after this wait. Choosing the Flag tool is not counted;
		// only the three cell clicks are.
		Play.Run("wait 5");
		Assert.Matches("Time: 00:00:0[56]", Play.Text("Time"));
		Play.Run("click Flag\nclick Cell 0 0\nclick Cell 0 0\nclick Cell 0 1");
		Assert.Equal("Total Clicks: 3", Play.Text("Total Clicks"));
	}

	[Fact]
	public void LosingOnANova()
	{
		NewGame();
		(int r, int c) = Safe.First(p => Count(p.Item1, p.Item2) > 0);
		(int nr, int nc) = All.First(p => Board.novas[p.Item1, p.Item2]);
		// Revealing one numbered cell and then a nova ends the game. 1 of the 71 safe cells (81 −
		// 10) is 1/71, shown as 1%.
		Play.Run("click Cell " + r + " " + c + "\nclick Cell " + nr + " " + nc);
		Assert.Equal(States.GameOver, Play.State);
		Assert.Equal("*", Cell(nr, nc));
		float cleared = Board.PercentageRevealed();
		Assert.Equal(1f / 71, cleared, 4);
		// After the waits and a click, the cells must be gone, the end dialog open and the last
		// score saved to prefs.
		Play.Run("wait 3\nclick\nwait 3");
		Assert.Null(Play.Find("Cell 0 0"));
		Assert.True(Play.Open("End Game Dialog"));
		Assert.Equal("Try Again!", Play.Text("End Title"));
		Assert.StartsWith("Percentage Cleared: 1%", Play.Text("Final Score"));
		Assert.Equal(NovaSweeperManager.instance.lastScore, PlayerPrefs.GetInt("NovaSweeperLastScore"));
	}

	[Fact]
	public void WinningOnTime()
	{
		NewGame();
		// Cells opened by earlier clicks no longer read "", so each safe cell is clicked at most
		// once, and clicking every unrevealed one must win the game.
		foreach ((int r, int c) in Safe) if (Cell(r, c) == "") Play.Run("click Cell " + r + " " + c);
		Assert.Equal(States.Won, Play.State);
		Assert.Equal(1f, Board.PercentageRevealed());
		Play.Run("wait 12");
		Assert.True(Play.Open("End Game Dialog"));
		Assert.Equal("You Won!", Play.Text("End Title"));
		int score = NovaSweeperManager.instance.lastScore;
		// 2 × (50000 − 600 × 10) is 88,000, a floor the score must exceed. The score must also be
		// saved as the best and shown with thousands separators.
		Assert.True(score > 2 * (50000 - 600 * 10));
		Assert.EndsWith("= " + score.ToString("N0"), Play.Text("Final Score"));
		Assert.Equal(score, PlayerPrefs.GetInt("NovaSweeperBestScore"));
		Assert.Equal("New Personal Best!", Play.Text("Personal Best"));
	}
}
