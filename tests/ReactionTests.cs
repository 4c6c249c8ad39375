/*
 * Plays the Reaction scene through the scripted player and checks courses, board layouts, shots
 * and scoring. The helpers share one flow. Begin reaches the first board, after Lay has optionally
 * rewritten the first level's pieces. Cell finds a ball's object by its grid position, and Shoot
 * clicks balls and waits for each chain to settle. Balls reads the board back from the Row texts
 * as one string that can be compared whole.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Reaction through its scene: choosing and playing courses, each piece kind's chain, retry, scores.
public class ReactionTests
{
	static ReactionManager Game { get { return ReactionManager.instance; } }

	// The splash and code dialog, then the course after `next` Next Course clicks, up to its first board.
	static void Begin(int next = 0, string layout = null)
	{
		Play.ToGame("Reaction");
		if (layout != null) Lay(layout);
		for (int i = 0; i < next; i++) Play.Run("click Next Course");
		Play.Run("click New Game Dialog/Confirm\nwait 15");
	}

	// Puts a layout (rows split by '|', missing rows empty) in the first course's first level.
	static void Lay(string rows)
	{
		ReactionLevelManager m = ReactionLevelManager.instance;
		// The table order matches the key string below: '.' is emptyCell, '1' to '3' are the three
		// ball sizes, and so on up to '*' for exploder, fifteen kinds in all.
		GameObject[] kinds = { m.emptyCell, m.smallBall, m.mediumBall, m.largeBall, m.arrowUp, m.arrowDown, m.arrowLeft, m.arrowRight,
			m.mirror, m.diagonalMirrorUpFacesRight, m.diagonalMirrorUpFacesLeft, m.wormholeA, m.wormholeB, m.antiParticle, m.exploder };
		string[] r = rows.Split('|');
		// Cell i sits at row i / 8, column i % 8, and each row string is padded with eight dots,
		// so short or missing rows read as empty; for rows "3..v|.2" and i = 10, row 1 becomes
		// ".2........" and column 2 is '.'.
		for (int i = 0; i < 64; i++)
			m.GetLevelOfCourse(0, 0).pieces[i / 8, i % 8] = kinds[".123^v<>#/\\ABx*".IndexOf(((i / 8 < r.Length ? r[i / 8] : "") + "........")[i % 8])];
	}

	static GameObject Cell(int row, int col)
	{
		// A ball is matched by its local position, with column c at x = c * 0.44 and row r at y =
		// -r * 0.44, within 0.1; if no ball is there, the result is null.
		foreach (Transform t in GameObject.FindWithTag("Ball Sack").transform)
			if (t.GetComponent(typeof(ReactionBall)) != null && Mathf.Abs(t.localPosition.x - col * 0.44f) < 0.1f && Mathf.Abs(t.localPosition.y + row * 0.44f) < 0.1f)
				return t.gameObject;
		return null;
	}

	// Clicks the balls at each row, col pair, letting each chain settle.
	static void Shoot(params int[] cells)
	{
		for (int i = 0; i < cells.Length; i += 2) { Engine.Click(Cell(cells[i], cells[i + 1])); Play.Run("wait 2.5"); }
	}

	// The balls on the board by size (1 small, 2 medium, 3 large), from its Row texts split by '|'.
	static string Balls()
	{
		string b = "";
		for (int r = 0; r < 8; r++)
			foreach (char c in (r == 0 ? "" : "|") + Play.Text("Row " + r)) b += ".|123"["|SML".IndexOf(c) + 1];
		return b;
	}

	[Fact]
	public void CoursesHaveLevelsOfEveryPieceKindAndTheirParsAddUp()
	{
		Play.ToGame("Reaction");
		ReactionLevelManager m = ReactionLevelManager.instance;
		HashSet<GameObject> used = new HashSet<GameObject>();
		Assert.True(m.NumberOfCourses >= 2);
		for (int c = 0; c < m.NumberOfCourses; c++)
		{
			int par = 0;
			Assert.True(m.NumberOfLevelsInCourse(c) >= 3);
			for (int l = 0; l < m.NumberOfLevelsInCourse(c); l++)
			{
				par += m.GetLevelOfCourse(c, l).par;
				// IsType fails on a null piece as well as on a non-GameObject, so every cell of
				// every level must be filled; the set keeps each distinct kind once, and fifteen
				// matches the size of Lay's table.
				foreach (GameObject p in m.GetLevelOfCourse(c, l).pieces) used.Add(Assert.IsType<GameObject>(p));
			}
			Assert.Equal(par, m.GetCourse(c).coursePar);
			Assert.Null(m.GetLevelOfCourse(c, m.NumberOfLevelsInCourse(c)));
		}
		Assert.Equal(15, used.Count);
	}

	[Fact]
	public void ChoosingACourseShowsItsDescriptionStatsAndPersonalBest()
	{
		Play.ToGame("Reaction");
		Assert.True(Play.Open("New Game Dialog"));
		Assert.Equal("Starter Course\nLevels: 4\nCourse Par: 18\nDifficulty: 75%\nPersonal Best: N/A", Play.Text("Course Stats"));
		PlayerPrefs.SetInt("ReactionPersonalBestFar Side", 12);
		Play.Run("click Next Course");
		Assert.Equal("Far Side\nLevels: 3\nCourse Par: 16\nDifficulty: 125%\nPersonal Best: 12 Shots", Play.Text("Course Stats"));
		Assert.StartsWith("Wormholes carry drops", Play.Text("Course Description"));
		Play.Run("click Next Course");
		Assert.StartsWith("Starter Course", Play.Text("Course Stats"));
		Play.Run("click Previous Course");
		Assert.StartsWith("Far Side", Play.Text("Course Stats"));
	}

	[Fact]
	public void StartingACourseLoadsItsFirstBoard()
	{
		Begin(1);
		Assert.Equal(States.Playing, Play.State);
		Assert.Equal(1, PlayerPrefs.GetInt("ReactionCourseSelection"));
		Assert.Equal("Level: 1 / 3", Play.Text("Level"));
		Assert.Equal("Par: 3", Play.Text("Par"));
		Assert.Equal("Shots: 0", Play.Text("Shots"));
		Assert.Equal("........|.3......|........|........|........|......2.|........|.2....3.", Balls());
	}

	[Fact]
	public void ClickingABallIsAShotAndALevelCompleteGivesTheNextLevel()
	{
		Begin();
		Engine.Click(Cell(1, 1));
		Assert.Equal("Shots: 1", Play.Text("Shots"));
		Assert.Equal("Total Shots: 1", Play.Text("Total Shots"));
		Play.Run("wait 2");
		Assert.Equal("........|........|........|........|........|........|........|........", Balls());
		Play.Run("wait 3");
		Assert.Equal(1, Game.eagles);
		Assert.Equal("Level: 2 / 4", Play.Text("Level"));
		Assert.Equal("Par: 4", Play.Text("Par"));
		Assert.Equal("Shots: 0", Play.Text("Shots"));
	}

	// Clicking the one large ball: what its drops do through each piece kind.
	[Theory]
	[InlineData("3..v....|........|........|........|...2", "........|........|........|........|...3....|........|........|........")]
	[InlineData("2..3..#.", "........|........|........|........|........|........|........|........")]
	[InlineData("........|........|........|...2....|3../", "........|........|........|...3....|........|........|........|........")]
	[InlineData("3..\\....|........|...2", "........|........|...3....|........|........|........|........|........")]
	[InlineData("3..A....|........|........|........|........|.A....2.", "........|........|........|........|........|......3.|........|........")]
	[InlineData("3..x..2.", "......2.|........|........|........|........|........|........|........")]
	[InlineData("3..*..2.|........|........|...2", "......3.|........|........|...3....|........|........|........|........")]
	public void DropsChainThroughEachPieceKind(string layout, string after)
	{
		// In the first case the large ball is at (0, 0), a down arrow at (0, 3) and a medium ball
		// at (4, 3); afterwards only a large ball at (4, 3) is left.
		Begin(0, layout);
		string board = Balls();
		// With its separator, each row of Balls() takes nine characters, so index / 9 and index %
		// 9 give the large ball's row and column; a '3' at index 10 is row 1, column 1.
		Shoot(board.IndexOf('3') / 9, board.IndexOf('3') % 9);
		Assert.Equal(after, Balls());
	}

	// The player prints each board row as it changes, and any ball is clicked by its cell.
	[Fact]
	public void TheBoardsRowsPrintAndABallIsClickedByItsCell()
	{
		Begin(0, "........|........|........|..>.2..2");
		Assert.Contains("Row 3: ..>.M..M\n", Play.output);
		Assert.Contains("Row 3: ..>.L..M\n", Play.Run("click Medium Ball 3 4"));
		Assert.Contains("Row 3: ..>....M\n", Play.Run("click Large Ball 3 4"));
	}

	[Fact]
	public void RetryingALevelCostsAShotAndRebuildsItsBoard()
	{
		Begin();
		Shoot(1, 1);
		Play.Run("wait 3");
		Shoot(1, 1);
		// Retry leaves Shots at 1, not 0, and Total Shots at 2, the first level's shot plus this
		// one; three more shots then make 4, which is level 2's par, so pars becomes 1.
		Play.Run("click Retry Level\nwait 2");
		Assert.Equal("Shots: 1", Play.Text("Shots"));
		Assert.Equal("Total Shots: 2", Play.Text("Total Shots"));
		Assert.Equal("........|.3..2...|........|........|.2..2...|........|........|........", Balls());
		Shoot(1, 1, 1, 4, 4, 1);
		Play.Run("wait 3");
		Assert.Equal(1, Game.pars);
		Assert.Equal("Level: 3 / 4", Play.Text("Level"));
	}

	[Fact]
	public void FinishingTheCourseScoresAndSavesIt()
	{
		Begin();
		Shoot(1, 1);
		Play.Run("wait 3");
		Shoot(1, 1, 1, 4, 4, 1);
		Play.Run("wait 3");
		Shoot(0, 0, 3, 4, 6, 6);
		Play.Run("wait 3");
		// Shots per level are 1, 3, 3 and 6, which give the 13 total against a course par of 18.
		Shoot(0, 2, 2, 2, 6, 1, 6, 1, 6, 1, 6, 4);
		Play.Run("wait 14");
		Assert.True(Play.Open("End Game Dialog"));
		Assert.Equal("Course Played: Starter Course\n Total Shots: 13\n  Pars: 0, Birdies: 3, Eagles: 1\n Course Par: 18\n Course Difficulty: 75%", Play.Text("Stats"));
		Assert.Equal("Final Score: 40,500", Play.Text("Final Score"));
		Assert.Equal("Brain Usage: +0.4%", Play.Text("Brain Bonus"));
		Assert.Equal("New Personal Best!", Play.Text("Personal Best"));
		Assert.Equal(13, PlayerPrefs.GetInt("ReactionPersonalBestStarter Course"));
		Assert.Equal(40500, PlayerPrefs.GetInt("ReactionScore0"));
		Assert.Equal(1, PlayerPrefs.GetInt("ReactionCourseSelection"));
		ReactionUIManager.instance.CloseDialogsForEndGame();
		Play.Run("wait 1");
		Assert.False(Play.Open("End Game Dialog"));
		Assert.Equal(States.BetweenGames, Play.State);
	}
}
