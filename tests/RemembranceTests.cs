using System.Linq;
using UnityEngine;
using Xunit;

// Remembrance through its scene: the new game dialog, the deal, flips, matches, mismatches, the clock, the end.
public class RemembranceTests
{
	static RemembranceManager Game { get { return RemembranceManager.instance; } }
	static RemembranceCard[] Cards { get { return Engine.Objects().Select(g => g.GetComponent<RemembranceCard>()).Where(c => c != null).ToArray(); } }
	static bool FaceUp(string card) { return Play.Find(card).transform.localRotation.y > 0.9f; }

	// Splash, code Cancel, the new game dialog on Normal (fresh prefs start on Hard), Confirm, deal and flips.
	static void NewGame(bool hard = false)
	{
		Play.ToGame("Remembrance");
		if (!hard) Play.Run("click New Game Dialog/Easier");
		Play.Run("click New Game Dialog/Confirm\nwait 10");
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
		Assert.Equal(36, Cards.Length);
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
		Assert.DoesNotContain(Cards, c => c.locked || c.transform.localRotation.y > 0.1f);
	}

	[Fact]
	public void AMatchLeavesTheBoard()
	{
		NewGame();
		Play.Run("click Card 3a\nclick Card 3b\nwait 1");
		Assert.Equal(14, Game.cardsLeft);
		Assert.Equal("Mismatches: 0", Play.Text("Mismatches"));
		Play.Run("wait 6");
		Assert.Null(Play.Find("Card 3a"));
		Assert.Null(Play.Find("Card 3b"));
	}

	[Fact]
	public void AMismatchFlipsBoth()
	{
		NewGame();
		Play.Run("click Card 1a\nclick Card 2a\nwait 0.5");
		Assert.True(FaceUp("Card 1a") && FaceUp("Card 2a"));
		Assert.Equal("Card 1a", Game.selectedCard1.name);
		Play.Run("wait 1");
		Assert.False(FaceUp("Card 1a") || FaceUp("Card 2a"));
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
		for (int i = 0; i < 8; i++) Play.Run("click Card " + i + "a\nclick Card " + i + "b\nwait 0.3");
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
		Play.Run("click Card 1a\nclick Card 2a\nwait 1.5");
		ClearTheBoard();
		Play.Run("click End Game Dialog/Confirm\nwait 1\nclick New Game\nclick New Game Dialog/Confirm\nwait 4");
		Assert.Equal("Mismatches: 0", Play.Text("Mismatches"));
		Assert.Equal("Time: 00:00:00", Play.Text("Time"));
		Play.Run("wait 6");
		Assert.Equal(States.Playing, Play.State);
		Assert.Equal(16, Cards.Length);
		Assert.Equal(16, Game.cardsLeft);
	}
}
