using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene as the player does, with a fresh PlayerPrefs file, and runs player commands.
public static class Play
{
	public static Player player;
	public static string output;	// all that the commands printed since Start
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "player-prefs-" + System.Environment.ProcessId + ".txt");

	// Loads Startup for that game (Nag at once), with empty PlayerPrefs unless keepPrefs.
	public static string Start(string game, bool keepPrefs = false)
	{
		Player.SetUp();
		System.Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
		if (!keepPrefs) File.Delete(prefs);
		Engine.Reset();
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

	public static GameObject Find(string nameOrPath) { return Engine.Find(nameOrPath); }
	public static T Get<T>(string nameOrPath) where T : Component { return (T)Find(nameOrPath).GetComponent(typeof(T)); }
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
