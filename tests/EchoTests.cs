/*
 * Drives the Echo memory game through its scene and checks EchoGame's round rules directly. The
 * helpers open the game, force every round to one kind and wait until the manager awaits input.
 * They then click the four buttons in sequence order, or in reverse for a Reversal round, so tests
 * can win or lose legs on purpose. The scene tests check the dialogs, playback, scoring, skill and
 * the end screen, all through the shared manager instance. The last test builds an EchoGame from
 * constant formulas to check how sequences grow and which round kinds occur.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Echo through its scene (new game, playback, repeating, Mix'Em, Reversal, skill, break, finale,
// end) and EchoGame's rules.
public class EchoTests
{
	/// <summary>
	/// Shortcut to the one EchoManager that every test drives.
	/// </summary>
	static EchoManager G { get { return EchoManager.instance; } }

	/// <summary>
	/// A polynomial with a single coefficient, so it is the constant c.
	/// </summary>
	static PolynomialEquation P(float c) { PolynomialEquation p = new PolynomialEquation(); p.coefficients = new float[] { c }; return p; }

	// The splash and code dialog, then a game of `legs` legs of one mini-game kind (0 normal, 1
	// Mix'Em, 2 Reversal; in 1 and 2 every one of the three rounds is of that kind).
	static void Begin(int kind, int legs = 6)
	{
		Play.ToGame("Echo");
		// The override has to be set before Confirm, which starts the game with these settings.
		G.totalNumberOfMiniGames = legs;
		G.debug.gameTypeOverride.on = true; G.debug.gameTypeOverride.gameTypeToOverrideWith = kind;
		G.gameType1.mixEmsFormula = P(3); G.gameType2.reversalsFormula = P(3);
		Play.Run("click New Game Dialog/Confirm");
	}

	/// <summary>
	/// Runs the scene until the game waits for the player's clicks. Returns false if that never
	/// happens.
	/// </summary>
	static bool Await() { return Play.Until(() => G.AwaitingInput); }

	// Awaits input and repeats the sequence (backwards in a Reversal round), wrong at note wrongAt.
	static int Repeat(int wrongAt = -1)
	{
		Assert.True(Await());
		// A copy, so that reversing it leaves the game's sequence untouched.
		List<int> s = new List<int>(G.game.Sequence);
		if (G.game.CurrentRoundDescription == EchoGame.RoundType.Reversal) s.Reverse();
		// The wrong note clicks the next button round, for example (3 + 1) % 4 = 0. The loop stops
		// right after that click.
		for (int i = 0; i < s.Count && (wrongAt < 0 || i <= wrongAt); i++) Engine.Click(G.buttons[i == wrongAt ? (s[i] + 1) % 4 : s[i]].gameObject);
		// Returns the sequence length, not the number of clicks made.
		return s.Count;
	}

	// Plays the current leg to its end, won or lost at its first round.
	static void Leg(bool win)
	{
		Assert.True(Await());
		EchoGame game = G.game;
		// A win repeats every round until a new EchoGame replaces this one, which marks the next
		// leg. A loss clicks one wrong note, once.
		do Repeat(win ? -1 : 0); while (win && Await() && G.game == game);
	}

	[Fact]
	public void EmptyClickOpensTheNewGameDialogAndConfirmStartsAGame()
	{
		// Cancel and a later empty click check that the dialog can be closed and reopened.
		Play.ToGame("Echo");	// ends with a click on empty space
		Assert.True(Play.Open("New Game Dialog"));
		Play.Run("click New Game Dialog/Cancel\nwait 1");
		Assert.False(Play.Open("New Game Dialog"));
		Play.Run("click");
		Assert.True(Play.Open("New Game Dialog"));
		Play.Run("click New Game Dialog/Confirm\nwait 6");
		Assert.Equal(States.Playing, Play.State);
		Assert.StartsWith("New Round!", Play.Text("Congratulations"));
	}

	[Fact]
	public void TheSequenceIsPlayedBackOnTheButtons()
	{
		Begin(0);
		Play.Run("wait 1");
		List<int> lit = new List<int>();
		bool[] was = new bool[4];
		Play.Until(() =>
		{
			for (int b = 0; b < 4; b++)
			{
				// A label that starts with "[" shows a lit button.
				bool on = G.buttons[b].label.text.StartsWith("[");
				// Only changes from off to on are recorded, so a note played twice in a row still
				// counts twice as long as the button goes dark in between.
				if (on && !was[b]) lit.Add(b);
				was[b] = on;
			}
			return G.AwaitingInput;
		});
		Assert.Equal(G.game.Sequence, lit);
	}

	[Fact]
	public void RepeatingScoresEachNoteThenTheNextRoundAddsOne()
	{
		Begin(0);
		int n = Repeat();
		Assert.Equal(n * 1000, ScoreManager.instance.Score);	// 100 a note times Skill 10
		Assert.True(Await());
		// The next round has one more note than the last.
		Assert.Equal(n + 1, G.game.SequenceLength);
	}

	[Fact]
	public void AWrongNoteEndsTheLeg()
	{
		Begin(0);
		Repeat();
		EchoGame game = G.game;
		// Wrong at the second note, after one correct round.
		Repeat(1);
		Play.Run("wait 3");
		// A new EchoGame object shows that the next leg has started.
		Assert.NotSame(game, G.game);
		Assert.StartsWith("New Round!", Play.Text("Congratulations"));
	}

	[Fact]
	public void AMixEmRoundMovesEveryButtonAndScoresDouble()
	{
		Begin(1);
		Assert.True(Await());
		Assert.Equal(EchoGame.RoundType.MixEm, G.game.CurrentRoundDescription);
		HashSet<Vector3> at = new HashSet<Vector3>();
		for (int b = 0; b < 4; b++)
		{
			at.Add(G.buttons[b].transform.position);
			// Each label is the 1-based index of its button's current position in savedPositions.
			Assert.Equal((System.Array.IndexOf(G.savedPositions, G.buttons[b].transform.position) + 1).ToString(), G.buttons[b].label.text);
		}
		// Four distinct positions, so no two buttons share a spot.
		Assert.Equal(4, at.Count);
		// A Mix'Em round scores 2000 a note, double the normal 1000.
		Assert.Equal(Repeat() * 2000, ScoreManager.instance.Score);
	}

	[Fact]
	public void AReversalRoundIsRepeatedBackwardsForTripleScore()
	{
		Begin(2);
		Assert.Equal(Repeat() * 3000, ScoreManager.instance.Score);
		Assert.True(Await());
		Assert.Equal(EchoGame.RoundType.Reversal, G.game.CurrentRoundDescription);
		// The host announces the reversal when the next round begins.
		Assert.Contains("host: Reverse", Play.Run("wait 0.1"));
	}

	[Fact]
	public void SkillRisesWithLegsWonAndFallsWithLegsLostAndIsSaved()
	{
		Begin(0);
		Leg(true);
		// One won leg raises the saved skill from 10 to 11. The two lost legs below bring it back
		// to 10.
		Assert.Equal(11f, PlayerPrefs.GetFloat("EchoSkill"));
		Leg(false);
		Leg(false);
		Play.Run("wait 1");
		Assert.Equal(10f, PlayerPrefs.GetFloat("EchoSkill"));
		Assert.Equal("Skill: 10%", Play.Text("Skill"));
	}

	[Fact]
	public void TheEndAfterTheBreakAndFinaleShowsTheResultAndSavesTheScore()
	{
		Begin(0, 2);
		Leg(true);
		Play.Run("wait 0.1");
		Assert.Contains("Final Round!", Play.output);
		// The final round grows by one note a round, from 1 to 5 notes, and each round is repeated
		// correctly.
		for (int notes = 1; notes <= 5; notes++) Assert.Equal(notes, Repeat());
		// A wrong first note on the sixth round ends the final round at 5 notes memorized.
		Repeat(0);
		for (int s = 0; s < 20; s++) Play.Run("wait 1");	// the result shows for a few seconds
		Assert.Contains("Congratulations! | 5 notes memorized.", Play.output);
		Assert.True(Play.Open("End Game Dialog"));
		int score = ScoreManager.instance.Score;
		Assert.Equal("Final Score: " + score.ToString("N0"), Play.Text("Final Score"));
		Assert.StartsWith("Total Notes Echoed: ", Play.Text("Stats"));
		Assert.Equal("Brain Usage: +" + G.lastBrainBonus.ToString("N1") + "%", Play.Text("Brain Bonus"));
		Assert.Equal(score, PlayerPrefs.GetInt("EchoScore0"));
		// legsWon is private, so it is read by reflection.
		Assert.Equal(1, typeof(EchoManager).GetField("legsWon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(G));
	}

	/// <summary>
	/// A game description with constant formulas: the starting notes, the notes to add and the
	/// counts of Mix'Em and Reversal rounds, with a rate of 1 and a sequence delay of 0.5.
	/// </summary>
	static EchoManager.GameDescription Kind(float start, float add, float mixEms, float reversals)
	{
		EchoManager.GameDescription d = new EchoManager.GameDescription();
		d.startingNotesFormula = P(start); d.notesToAddFormula = P(add); d.rateOfAdditionFormula = P(1);
		d.mixEmsFormula = P(mixEms); d.reversalsFormula = P(reversals); d.sequenceDelayFormula = P(0.5f);
		return d;
	}

	[Fact]
	public void RoundsGrowOneNoteEachUpToStartingPlusAdded()
	{
		// 3 starting notes plus 2 added gives rounds of 3, 4 and 5 notes, with one Mix'Em and one
		// Reversal round among them.
		EchoGame game = new EchoGame(Kind(3, 2, 1, 1), 20);
		Assert.Equal(5, game.startingNotes + game.notesToAdd);
		List<int> first = new List<int>(game.Sequence);
		List<EchoGame.RoundType> kinds = new List<EchoGame.RoundType> { game.CurrentRoundDescription };
		Assert.Equal(3, game.SequenceLength);
		Assert.True(game.NextRound()); kinds.Add(game.CurrentRoundDescription);
		Assert.True(game.NextRound()); kinds.Add(game.CurrentRoundDescription);
		Assert.Equal(5, game.SequenceLength);
		// Growing the sequence keeps the earlier notes and only adds at the end.
		Assert.Equal(first, game.Sequence.GetRange(0, 3));
		// After the 5-note round there is no next round.
		Assert.False(game.NextRound());
		Assert.Contains(EchoGame.RoundType.MixEm, kinds);
		Assert.Contains(EchoGame.RoundType.Reversal, kinds);
		Assert.Contains(EchoGame.RoundType.Normal, kinds);
	}
}
