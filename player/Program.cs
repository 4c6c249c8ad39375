using System;
using UnityEngine;

// The start: loads Startup for the game named on the command line, then runs commands from stdin.
static class Program
{
	static void Main(string[] args)
	{
		Player.SetUp();
		if (args.Length > 0) Scenes.game = args[0];
		Player player = new Player();
		Engine.LoadScene("Startup");
		Console.Write(player.Changes());
		string line;
		while (!Engine.hasQuit && (line = Console.ReadLine()) != null) Console.Write(player.Do(line.Trim()));
		// the input's end is the window closing: the game quits as on `quit`
		if (!Engine.hasQuit) Console.Write(player.Do("quit"));
	}
}
