/*
 * Tests for CharacterManager, the component that plays the character's reaction clips and keeps a
 * state that falls back to ready when a clip ends. Each test builds a fresh manager, calls its
 * public methods or sends it messages by name, and then runs simulated time to check the state,
 * the current clip and what was logged. CharacterSteps records the timed step messages that a
 * new-game clip sends, so their order and timing can be checked.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using CS = CharacterManager.States;

// The game steps a character's container sends to the managers object.
public class CharacterSteps : MonoBehaviour
{
	/// <summary>
	/// Names of the step messages in the order they were received.
	/// </summary>
	public List<string> got = new List<string>();
	void InitiateNewGame() { got.Add("InitiateNewGame"); }
	void DoneNewGame() { got.Add("DoneNewGame"); }
}

// CharacterManager on a managers object set up as the scenes do (player/Scenes/Common.cs).
public class CharacterTests
{
	[Fact]
	public void GreetingPlaysTheHoursWelcomeThenReturnsToReady()
	{
		Fx.Reset();
		CharacterManager cm = Fx.Character();
		cm.PlayRandomWelcomeMorning();
		Assert.Equal(CS.welcome, cm.State);
		Assert.Equal("Welcome Morning", cm.character.clip.name);
		Assert.True(cm.character.isPlaying);
		// 2.1 seconds is enough for the welcome clip to finish, so the state falls back to ready.
		Engine.Run(2.1f);
		Assert.Equal(CS.ready, cm.State);
		Assert.False(cm.character.isPlaying);
	}

	[Fact]
	public void MoveReactionsWaitTheirTurnButTheOverrideCutsIn()
	{
		Fx.Reset();
		CharacterManager cm = Fx.Character();
		cm.MadeGoodMove();
		Assert.Equal(CS.goodMove, cm.State);
		// A normal reaction does not interrupt the good-move clip, so that clip keeps playing.
		cm.MadeBadMove();
		Assert.Equal("Good Move", cm.character.clip.name);
		// The override message replaces the playing clip at once.
		cm.SendMessage("PlayRandomBadMoveOverride");
		Assert.Equal(CS.badMove, cm.State);
		Assert.Equal("Bad Move", cm.character.clip.name);
		Engine.Run(2.1f);
		// Once the clip has ended, the same call that was ignored before now plays.
		cm.MadeBadMove();
		Assert.Equal(CS.badMove, cm.State);
		Engine.Run(2.1f);
		Assert.Equal(CS.ready, cm.State);
	}

	[Fact]
	public void NamedCustomAnimationPlaysThatClip()
	{
		Fx.Reset();
		CharacterManager cm = Fx.Character(Fx.Custom("Wave", "Bow", "Nod"));
		cm.PlayNamedAnimationOfNamedType("Custom", "Bow");
		Assert.Equal(CS.custom, cm.State);
		Assert.Equal("Bow", cm.character.clip.name);
		Engine.Run(2.1f);
		// An unknown animation type logs an error and leaves the state at ready.
		cm.PlayNamedAnimationOfNamedType("Dance", "Bow");
		Assert.Equal(CS.ready, cm.State);
		Assert.Contains("Error: The character has no animations of type Dance.", Fx.log);
	}

	[Fact]
	public void ThreeQuickProdsPlayTheProdUnlessPaused()
	{
		Fx.Reset();
		CharacterManager cm = Fx.Character();
		Fx.Go("StateManager", typeof(StateManager));
		GameObject prop = Fx.Go("Prop", typeof(AudioSource), typeof(ProdHandler));
		StateManager.instance.State = States.Paused;
		// Clicks made while the game is paused are not counted.
		for (int i = 0; i < 3; i++) Engine.Click(prop);
		Engine.Frame();
		Assert.Equal(CS.ready, cm.State);
		StateManager.instance.State = States.Playing;
		// Two clicks are not enough, so the state stays ready.
		Engine.Click(prop); Engine.Click(prop);
		Engine.Frame();
		Assert.Equal(CS.ready, cm.State);
		// The third click starts the prod right away, without another frame.
		Engine.Click(prop);
		Assert.Equal(CS.custom, cm.State);
		Assert.Equal("Prod", cm.character.clip.name);
	}

	[Fact]
	public void NewGameSendsItsStepsInOrderAndHoldsTheStateUntilTheLast()
	{
		Fx.Reset();
		// The steps are listed out of time order: DoneNewGame at 0 and InitiateNewGame at 3.5. The
		// test expects them to arrive in time order.
		CharacterManager cm = Fx.Character(Common.Group("New Game", 2, "DoneNewGame", 0, "InitiateNewGame", 3.5f));
		// The component is put on the manager's own object so that the step messages reach it.
		CharacterSteps s = cm.gameObject.AddComponent<CharacterSteps>();
		cm.SendMessage("PlayRandomNewGame");
		Assert.Equal(CS.newGame, cm.State);
		Engine.Run(3);
		Assert.Equal(new[] { "DoneNewGame" }, s.got);
		Assert.Equal(CS.newGame, cm.State);
		// At 3.6 s the step at 3.5 has fired, and only then does the state return to ready.
		Engine.Run(0.6f);
		Assert.Equal(new[] { "DoneNewGame", "InitiateNewGame" }, s.got);
		Assert.Equal(CS.ready, cm.State);
	}
}
