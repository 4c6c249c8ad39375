using System.Collections.Generic;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene as the player does, with a fresh PlayerPrefs file, and runs player commands.
public static class Play
{
	public static Player player;
	public static string output;	// all that the commands printed since Start

	// Startup for that game ("Nag" or "Startup" itself load at once). Keeps prefs when keepPrefs.
	public static string Start(string game, bool keepPrefs = false)
	{
		Player.SetUp();
		if (!keepPrefs) System.Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.GetTempFileName());
		Engine.Reset();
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

	// Runs the splash and the code dialog's Cancel: the game's own dialogs follow.
	public static void ToGame(string game)
	{
		Start(game);
		Run("wait 8");
		Run("click Code Dialog/Cancel\nwait 2");
	}
}
