using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene as the player does, with a fresh PlayerPrefs file, and runs player commands.
public static class Play
{
	public static Player player;
	public static string output;	// all that the commands printed since Start
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "player-prefs-" + System.Environment.ProcessId + ".txt");

	// A fresh engine on the temp PlayerPrefs file, emptied unless keepPrefs.
	public static void Reset(bool keepPrefs = false)
	{
		System.Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
		if (!keepPrefs) File.Delete(prefs);
		Engine.Reset();
	}

	// Loads Startup for that game (Nag at once), with empty PlayerPrefs unless keepPrefs.
	public static string Start(string game, bool keepPrefs = false)
	{
		Player.SetUp();
		Reset(keepPrefs);
		Screen.fullScreen = true;
		player = new Player();
		Scenes.game = game;
		Engine.LoadScene(game == "Nag" ? "Nag" : "Startup");
		return output = player.Changes();
	}

	public static string Run(string commands)
	{
		string o = player.Run(commands);
		output += o;
		return o;
	}

	// Frames until done (3000 at most); says whether it is.
	public static bool Until(System.Func<bool> done)
	{
		for (int i = 0; i < 3000 && !done(); i++) Engine.Frame();
		return done();
	}

	public static GameObject Find(string nameOrPath) { return Engine.Find(nameOrPath); }
	public static T Get<T>(string nameOrPath) where T : Component { return Find(nameOrPath).GetComponent<T>(); }
	public static string Text(string nameOrPath) { return Get<GUIText>(nameOrPath).text; }
	public static bool Open(string dialog) { return Get<DialogBoxHandler>(dialog).Active; }
	public static States State { get { return StateManager.instance.State; } }

	// Runs the splash, the code dialog's Cancel and a click (Echo and Fallacy wait for one): the
	// new game dialog is open.
	public static void ToGame(string game)
	{
		Start(game);
		Run("wait 9\nclick Code Dialog/Cancel\nwait 5\nclick\nwait 1");
	}
}
