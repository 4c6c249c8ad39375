using System.Linq;
using UnityEngine;
using Xunit;

// Remembrance through its scene: the new game dialog, the deal, flips, matches, mismatches, the clock, the end.
public class RemembranceTests
{
	static RemembranceManager Game { get { return RemembranceManager.instance; } }
	static RemembranceCard[] Cards { get { return Engine.Objects().Select(g => g.GetComponent<RemembranceCard>()).Where(c => c != null).ToArray(); } }
	static bool FaceUp(string card) { return Play.Find(card).transform.localRotation.y > 0.9f; }
	static string[] Pair(int n) { return Cards.Where(c => c.cardNumber == n).Select(c => c.name).ToArray(); }
	// The names of an n by n deal: "Card <row> <column>", sorted.
	static string[] Grid(int n) { return Enumerable.Range(0, n * n).Select(i => "Card " + i / n + " " + i % n).OrderBy(s => s).ToArray(); }
	static string[] Names { get { return Cards.Select(c => c.name).OrderBy(s => s).ToArray(); } }
	// The card lines ("Card 1 2: 7") of what the player printed, sorted.
	static string[] Faces(string printed) { return printed.Split('\n').Where(l => l.StartsWith("Card ")).OrderBy(l => l).ToArray(); }

	// Splash, code Cancel, the new game dialog on Normal (fresh prefs start on Hard), Confirm, deal and
	// flips (all face up 7 to 9 s after Confirm).
	static void NewGame(bool hard = false)
	{
		Play.ToGame("Remembrance");
		if (!hard) Play.Run("click New Game Dialog/Easier");
		Play.Run("click New Game Dialog/Confirm\nwait 7.5\nwait 2.5");
	}

	[Fact]
	public void ChoosingTheDifficulty()
	{
		Play.ToGame("Remembrance");
		Assert.True(Play.Open("New Game Dialog"));
		Assert.Equal("Challenge: Hard (6x6)", Play.Text("Challenge"));
		Play.Run("click New Game Dialog/Easier");
		Assert.Equal("Challenge: Normal (4x4)", Play.Text("Challenge"));
		Play.Run("click New Game Dialog/Harder\nclick New Game Dialog/Confirm\nwait 10");
		Assert.Equal(RemembranceManager.Difficulty.Hard, Game.m_Difficulty);
		Assert.Equal(Grid(6), Names);
	}

	[Fact]
	public void TheDealIsOfPairs()
	{
		NewGame();
		Assert.Equal(States.Playing, Play.State);
		Assert.Equal(16, Cards.Length);
		Assert.Equal(16, Game.cardsLeft);
		Assert.All(Cards.GroupBy(c => c.cardNumber), p => Assert.Equal(2, p.Count()));
		Assert.Equal(16, Cards.Select(c => c.transform.position).Distinct().Count());
		Assert.DoesNotContain(Cards, c => c.locked || c.transform.localRotation.y > 0.1f || c.GetComponent<TextMesh>().text != "");
		// Named by place, not by number; the show before play printed every face.
		Assert.Equal(Grid(4), Names);
		Assert.All(Cards, c => Assert.Contains(c.name + ": " + c.cardNumber + "\n", Play.output));
	}

	[Fact]
	public void AMatchLeavesTheBoard()
	{
		NewGame();
		string[] p = Pair(3);
		Play.Run("click " + p[0] + "\nclick " + p[1] + "\nwait 1");
		Assert.Equal(14, Game.cardsLeft);
		Assert.Equal("Mismatches: 0", Play.Text("Mismatches"));
		Play.Run("wait 6");
		Assert.Null(Play.Find(p[0]));
		Assert.Null(Play.Find(p[1]));
	}

	// A flip prints the card's face ("Card 1 2: 7"), turning back empties it.
	[Fact]
	public void AMismatchFlipsBoth()
	{
		NewGame();
		string a = Pair(1)[0], b = Pair(2)[0];
		string shown = Play.Run("click " + a + "\nclick " + b + "\nwait 0.5");
		Assert.True(FaceUp(a) && FaceUp(b));
		Assert.Equal(a, Game.selectedCard1.name);
		Assert.Equal(new[] { a + ": 1", b + ": 2" }.OrderBy(l => l), Faces(shown));
		string hidden = Play.Run("wait 1");
		Assert.False(FaceUp(a) || FaceUp(b));
		Assert.Equal(new[] { a + ": ", b + ": " }.OrderBy(l => l), Faces(hidden));
		Assert.Equal("Mismatches: 1", Play.Text("Mismatches"));
		Assert.Equal(16, Game.cardsLeft);
	}

	[Fact]
	public void TheClockRunsWhilePlaying()
	{
		Play.ToGame("Remembrance");
		Play.Run("click New Game Dialog/Confirm\nwait 4");
		Assert.Equal("Time: 00:00:00", Play.Text("Time"));
		Play.Run("wait 9");
		Assert.Equal(States.Playing, Play.State);
		Assert.NotEqual("Time: 00:00:00", Play.Text("Time"));
	}

	// Matches every pair; returns when the end dialog is open.
	static void ClearTheBoard()
	{
		for (int i = 0; i < 8; i++) Play.Run("click " + Pair(i)[0] + "\nclick " + Pair(i)[1] + "\nwait 0.3");
		Assert.Equal(States.Won, Play.State);
		Play.Run("wait 6");
	}

	[Fact]
	public void ClearingTheBoardEndsTheGame()
	{
		NewGame();
		ClearTheBoard();
		Assert.True(Play.Open("End Game Dialog"));
		Assert.Equal("New Personal Best!", Play.Text("Personal Best"));
		Assert.Equal(Game.lastScore, PlayerPrefs.GetInt("RemembranceBestScore"));
		Assert.True(Game.lastScore > 20000);
		Assert.StartsWith("Final Time: 00:00:0", Play.Text("Final Score"));
		Assert.StartsWith("Brain Usage: +", Play.Text("Brain Bonus"));
		Assert.Contains("Mismatches: 0", Play.Text("Stats"));
	}

	[Fact]
	public void ASecondGameStartsFresh()
	{
		NewGame();
		Play.Run("click " + Pair(1)[0] + "\nclick " + Pair(2)[0] + "\nwait 1.5");
		ClearTheBoard();
		Play.Run("click End Game Dialog/Confirm\nwait 1\nclick New Game\nclick New Game Dialog/Confirm\nwait 4");
		Assert.Equal("Mismatches: 0", Play.Text("Mismatches"));
		Assert.Equal("Time: 00:00:00", Play.Text("Time"));
		Play.Run("wait 6");
		Assert.Equal(States.Playing, Play.State);
		Assert.Null(Play.Find("Poof(Clone)"));	// the last win's fireworks are off
		Assert.Equal(Grid(4), Names);
		Assert.Equal(16, Game.cardsLeft);
	}
}
