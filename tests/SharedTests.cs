/*
 * Starts each scene through the scripted player and checks the behaviour the game scenes share,
 * mostly inside Reaction. This covers the splash, the trial code dialog, the Nag scene, buttons
 * and dialogs, pause and options, help links, high scores, labels and audio. Where a path is not
 * under test, tests set engine state directly, for example by forcing States.Playing. Several
 * tests put the platform or full screen back at the end, so later tests start from the same point.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The start of each scene, and the jobs every game scene shares (shown through Reaction).
public class SharedTests
{
	const string G = "Reaction";

	[Theory]
	[InlineData("Sudoku")] [InlineData("Reaction")] [InlineData("Remembrance")]
	[InlineData("Echo")] [InlineData("Fallacy")] [InlineData("NovaSweeper")]
	public void GameStartsThroughSplashCodeDialogAndNewGameDialog(string game)
	{
		Play.Start(game);
		Play.Run("wait 1");
		Assert.Equal(game, GameNameManager.instance.gameName);
		Assert.True(SplashManager.instance.performing);
		Play.Run("wait 8");
		Assert.Equal(States.CodeBox, Play.State);
		// Cancel on the code dialog, then a wait and a plain click, lead to the new game dialog,
		// with the Later label still showing.
		Play.Run("click Code Dialog/Cancel\nwait 5\nclick\nwait 1");
		Assert.Equal("Later", Play.Text("Later"));
		Assert.True(Play.Open("New Game Dialog"));
		Assert.Equal(States.NewGameDialog, Play.State);
		Assert.DoesNotContain("Exception", Play.output);
	}

	[Theory]
	[InlineData(RuntimePlatform.OSXPlayer)] [InlineData(RuntimePlatform.WindowsPlayer)]
	public void NagQuitsOnCmdQAfterTwoSecondsOrOpensThePageAfterItsCountdown(RuntimePlatform platform)
	{
		Engine.platform = platform;
		// Windows uses Ctrl+Q and macOS Cmd+Q; the key at 1 s is ignored and the same key at 2.1 s
		// quits.
		string quit = platform == RuntimePlatform.WindowsPlayer ? "key left ctrl+q" : "key left cmd+q";
		Play.Start("Nag");
		Play.Run("wait 1\n" + quit);
		Assert.False(Engine.hasQuit);
		Play.Run("wait 1.1\n" + quit);
		Assert.True(Engine.hasQuit);
		Play.Start("Nag");
		// With no key pressed, quitting comes between 16.9 s and 17.1 s after the Nag scene
		// starts.
		Play.Run("wait 16.9");
		Assert.False(Engine.hasQuit);
		Play.Run("wait 0.2");
		Engine.platform = RuntimePlatform.OSXPlayer;
		Assert.True(Engine.hasQuit);
		Assert.DoesNotContain("Exception", Play.output);
	}

	[Fact]
	public void SplashMovesLogosAndTitlesAndAClickShortensIt()
	{
		Play.Start(G);
		Play.Run("wait 0.7");
		InterpolatedMovement logo = Play.Get<InterpolatedMovement>("Logo 1");
		Assert.True(logo.gameObject.active && logo.Moving);
		Play.Run("wait 0.6");
		// At 1.3 s the first logo has reached y = 0.5 to three decimal places; by 4 s it is
		// inactive and the title is either flying or zooming.
		Assert.Equal(0.5f, logo.transform.position.y, 3);
		Play.Run("wait 2.7");
		Assert.False(logo.gameObject.active);
		Assert.True(Play.Get<FlyInAndOut>("Title R").m_IsFlying || Play.Get<ZoomInOut>("Title R").m_IsZooming);
		Assert.True(SplashManager.instance.performing);
		Play.Start(G);
		Play.Run("wait 0.7");
		// Sixteen clicks a tenth of a second apart end the splash early and deactivate the titles.
		for (int i = 0; i < 16; i++) Play.Run("click\nwait 0.1");
		Assert.False(SplashManager.instance.performing);
		Assert.False(Play.Find("Titles").active);
	}

	[Fact]
	public void ButtonsFollowStatesShowTheirLookAndSendOnARelease()
	{
		Play.ToGame(G);
		GUITexture look = Play.Get<GUITexture>("New Game Dialog/Confirm");
		Assert.Equal("inactive", Play.Get<GUITexture>("Exit").texture.name);
		Assert.Equal("disabled", Play.Get<GUIText>("Retry Level").material.name);
		Play.Run("click Exit");
		Assert.False(Play.Open("Exit Dialog"));
		Play.Run("enter New Game Dialog/Confirm");
		Assert.Equal("hover", look.texture.name);
		// The texture goes to hover, then to armed on mouse-down, and back to inactive once the
		// mouse-up has closed the dialog, so the action runs on release.
		look.SendMessage("OnMouseDown");
		Assert.Equal("armed", look.texture.name);
		look.SendMessage("OnMouseUp");
		Assert.False(Play.Open("New Game Dialog"));
		Assert.Equal("inactive", look.texture.name);
		StateManager.instance.State = States.Playing;
		Assert.Equal("normal", Play.Get<GUITexture>("Exit").texture.name);
		Play.Run("click Options\nwait 1");
		ToggleButton full = Play.Get<ToggleButton>("Full Screen");
		bool was = full.selected;
		Play.Run("click Full Screen");
		Assert.NotEqual(was, full.selected);
		Assert.Equal(full.selected ? "selected normal" : "normal", Play.Get<GUITexture>("Full Screen").texture.name);
		// Unity logs a SendMessage that has no receiver, so this check catches any button whose
		// message went nowhere.
		Assert.DoesNotContain("has no receiver", Play.output);
	}

	[Fact]
	public void ADialogClosedOnceOpensAgainWhole()
	{
		Play.ToGame(G);
		StateManager.instance.State = States.Playing;
		Play.Run("click Exit\nwait 1\nclick Exit Dialog/Cancel\nwait 1");
		// After Cancel the dialog's Confirm is inactive; reopening the dialog must make it active
		// again and restore the full scale.
		Assert.False(Play.Find("Exit Dialog/Confirm").active);
		Play.Run("click Exit\nwait 1");
		Assert.True(Play.Find("Exit Dialog/Confirm").active);
		Assert.Equal(Vector3.one, Play.Find("Exit Dialog").transform.localScale);
		Play.Run("click Exit Dialog/Cancel\nwait 1\nclick Options\nclick Options Dialog/Cancel\nwait 1\nclick Options\nwait 1");
		Assert.Equal(Vector3.one, Play.Find("Options Dialog").transform.localScale);
		Play.Run("click Options Dialog/Cancel\nwait 1\nclick Exit\nwait 1\nclick Exit Dialog/Confirm");
		Assert.True(Engine.hasQuit);
	}

	[Fact]
	public void CodeDialogCountsDownTakesSegmentsRefusesAndQuitsOnceTheTrialEnds()
	{
		Play.Start(G);
		// The trial time is set after Start but before the code dialog appears, so the dialog
		// counts down from 120 s and reads 01:5x.
		PlayerPrefs.SetInt("TrialTimeLeft", 120);
		Play.Run("wait 9");
		Assert.StartsWith("01:5", Play.Text("Time Left"));
		// Segments take four characters each; the two \b sequences erase "ef", which leaves "xyz"
		// in the third segment, with its trailing underscores trimmed.
		Play.Run("type abcd1234\ntype ef\\b\\bxyz");
		Assert.Equal(new[] { "abcd", "1234", "xyz" }, new[] { Play.Text("Segment 1"), Play.Text("Segment 2"), Play.Text("Segment 3").TrimEnd('_') });
		Play.Run("type 0zzzzzzzzz");
		Assert.Equal(States.CodeBox, Play.State);
		Play.Run("wait 21");
		// About 21 s of countdown has been saved, leaving between 100 and 110 of the 120 s.
		Assert.InRange(PlayerPrefs.GetInt("TrialTimeLeft"), 100, 110);
		// Once the remaining time runs out, Cancel reads Quit, quits the program and saves zero.
		Play.Run("wait 100\nclick Code Dialog/Cancel");
		Assert.Equal("Quit", Play.Text("Later"));
		Assert.True(Engine.hasQuit);
		Assert.Equal(0, PlayerPrefs.GetInt("TrialTimeLeft"));
		Assert.Equal("02:00", GUIBase.FormatTime(120));
	}

	[Fact]
	public void TheProgramQuitsWhenItsInputEndsAndKeepsTheTrialTime()
	{
		Play.Reset();
		TextReader stdin = System.Console.In; TextWriter stdout = System.Console.Out;
		StringWriter printed = new StringWriter();
		System.Console.SetIn(new StringReader("wait 12\n")); System.Console.SetOut(printed);
		// The entry point runs with the game name as its argument and reads commands from the
		// replaced standard input; the finally block restores the console even if the call throws.
		try { typeof(Player).Assembly.EntryPoint.Invoke(null, new object[] { new[] { G } }); }
		finally { System.Console.SetIn(stdin); System.Console.SetOut(stdout); }
		// Once its single "wait 12" line is used up, the program ends by printing quit.
		Assert.EndsWith("quit\n", printed.ToString());
		Assert.InRange(PlayerPrefs.GetInt("TrialTimeLeft"), 1780, 1799);
	}

	[Fact]
	public void PauseOptionsAndExit()
	{
		Play.ToGame(G);
		StateManager.instance.State = States.Playing;
		AudioSource music = Play.Get<AudioSource>("Speaker 1");
		music.clip = Common.Clip(60); music.Play();
		Assert.DoesNotContain("Really quit?", Play.output);
		Assert.Contains("Exit Question: Really quit?", Play.Run("click Exit\nwait 1"));
		Assert.True(music.isPlaying);
		// The exit dialog stops time through timeScale 0 while the music keeps playing; only Pause
		// stops the music.
		Assert.Equal(0, Time.timeScale);
		Play.Run("click Exit Dialog/Cancel\nclick Pause");
		Assert.Equal(States.Paused, Play.State);
		Assert.False(music.isPlaying);
		Play.Run("click Paused/Resume");
		Assert.True(music.isPlaying);
		Assert.Equal(States.Playing, Play.State);
		bool full = Screen.fullScreen;
		// Cancel keeps the volume changes but not the full-screen toggle, which takes effect only
		// on Confirm.
		Play.Run("click Options\nwait 1\nclick Music +\nclick Sound -\nclick Full Screen\nclick Options Dialog/Cancel\nwait 1");
		Assert.Equal("Music Volume: 60%", Play.Text("Music Volume"));
		Assert.Equal(9, PlayerPrefs.GetInt(G + "SoundVolume"));
		Assert.Equal(full, Screen.fullScreen);
		Play.Run("click Options\nwait 1\nclick Full Screen\nclick Options Dialog/Confirm\nwait 1");
		Assert.NotEqual(full, Screen.fullScreen);
		Screen.fullScreen = full;
	}

	[Theory]
	[InlineData(RuntimePlatform.OSXPlayer)] [InlineData(RuntimePlatform.WindowsPlayer)]
	public void HelpAndTheCodeDialogLinkOpenTheirPages(RuntimePlatform platform)
	{
		Engine.platform = platform;
		Play.Start(G);
		Play.Run("wait 9\nclick Code Dialog/Visit");
		// Each link leaves full screen; after Engine.Pause(false) and 0.2 s, full screen is back.
		Assert.False(Screen.fullScreen);
		Engine.Pause(false);
		Play.Run("wait 0.2\nclick Code Dialog/Cancel");
		Assert.True(Screen.fullScreen);
		StateManager.instance.State = States.Playing;
		Play.Run("click Help");
		Assert.False(Screen.fullScreen);
		Engine.Pause(false);
		Play.Run("wait 0.2");
		Engine.platform = RuntimePlatform.OSXPlayer;
		Assert.True(Screen.fullScreen);
		Assert.DoesNotContain("Exception", Play.output);
	}

	[Fact]
	public void HighScoresKeepTwentyAndTheGraphShowsThem()
	{
		Play.ToGame(G);
		// Twenty-three scores go in and twenty are kept. The newest score, 5, sits at index 19
		// even though it is the lowest, while the best stays at 220.
		for (int i = 1; i <= 22; i++) HighscoreManager.instance.AddScore(i * 10);
		HighscoreManager.instance.AddScore(5);
		Assert.Equal(220, PlayerPrefs.GetInt(G + "BestScore"));
		Assert.Equal(5, PlayerPrefs.GetInt(G + "LastScore"));
		Assert.Equal(20, HighscoreManager.instance.NumberOfScores(G));
		Assert.Equal(5, PlayerPrefs.GetInt(G + "Score19"));
		Assert.DoesNotContain("No Scores Yet", Play.Run("click Scores\nwait 1"));
		Assert.True(Play.Open("Scores Dialog"));
		Assert.False(Play.Open("New Game Dialog"));
		Assert.Equal(1, Play.Find("Scores Dialog/Graph Container").transform.childCount);
		Graph graph = (Graph)Object.FindObjectOfType(typeof(Graph));
		// The graph's private fields are read by reflection to check its twenty points and whether
		// it has drawn.
		float[] points = (float[])typeof(Graph).GetField("percentages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graph);
		Assert.Equal(20, points.Length);
		Assert.Equal(1f, points[19]);
		Assert.True((bool)typeof(Graph).GetField("rendered", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graph));
		Play.Run("click Scores Dialog/New Game\nwait 1");
		Assert.True(Play.Open("New Game Dialog"));
		Assert.DoesNotContain("Exception", Play.output);
	}

	[Fact]
	public void BrainScoreAndLevelLabels()
	{
		Play.ToGame(G);
		Assert.Equal("Brain Usage: 1%", Play.Text("Brain Usage"));
		ScoreManager.instance.Score = 1234;
		LevelManager.instance.increaseSound = Common.Clip(); LevelManager.instance.decreaseSound = Common.Clip();
		LevelManager.instance.Level = 3;
		Assert.Same(LevelManager.instance.increaseSound, Play.Get<AudioSource>("One shot audio").clip);
		BrainManager.instance.BrainUsage = 42.9f;
		// 42.9 shows as 42%, so brain usage is cut down rather than rounded; the score uses a
		// thousands separator.
		Assert.Equal("Reaction Score: 1,234", Play.Text("Score"));
		Assert.Equal("Level: 3", Play.Text("Level"));
		Assert.Equal("Brain Usage: 42%", Play.Text("Brain Usage"));
	}

	[Fact]
	public void LiteCmdQLoadsNagAndLoadSceneAfterPauseOrClick()
	{
		Play.ToGame(G);
		Play.Run("key left cmd+q\nwait 0.1");
		Assert.NotNull(Object.FindObjectOfType(typeof(NagManager)));
		Play.ToGame(G);
		Fx.Add<LoadSceneAfterPauseOrClick>().levelToLoad = "Nag";
		Play.Run("wait 1");
		// After 1 s with no click the Nag scene is still not loaded; the click then loads it.
		Assert.Null(Object.FindObjectOfType(typeof(NagManager)));
		Play.Run("click");
		Assert.NotNull(Object.FindObjectOfType(typeof(NagManager)));
	}

	[Fact]
	public void HoverOverButtonActivatesAfterItsDelayAndTakesClicks()
	{
		Play.ToGame(G);
		HoverOverButton hover = Common.Add<HoverOverButton>(Common.Obj("Hover", null, typeof(GUITexture)));
		hover.messagee = Play.Find("Managers");
		hover.message = "OptionsButtonPressed";
		// After 1.2 s of hover the button turns white; once its message has opened the Options
		// dialog, it is no longer white.
		Play.Run("enter Hover\nwait 1.2");
		Assert.Equal(Color.white, Play.Get<GUITexture>("Hover").color);
		Play.Run("click Hover\nwait 1");
		Assert.True(Play.Open("Options Dialog"));
		Assert.NotEqual(Color.white, Play.Get<GUITexture>("Hover").color);
	}

	[Fact]
	public void MusicCrossFadesAndMouseAndDialogSoundsPlay()
	{
		Play.ToGame(G);
		AudioSource a = Play.Get<AudioSource>("Speaker 1"), b = Play.Get<AudioSource>("Speaker 2");
		AudioManager.instance.PlayMusic(Common.Clip(60), 1);
		Play.Run("wait 1.2");
		// At 1.2 s into a one-second fade, exactly one speaker is playing, at volume 0.5.
		Assert.True(a.isPlaying ^ b.isPlaying);
		Assert.Equal(0.5f, (a.isPlaying ? a : b).volume, 3);
		Play.Run("enter New Game Dialog/Confirm");
		Play.Find("New Game Dialog/Confirm").SendMessage("OnMouseDown");
		Assert.NotNull(Play.Find("One shot audio"));
		Assert.Equal(3, QualityManager.instance.Quality);
	}
}
