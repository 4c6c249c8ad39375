using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

// The command interpreter that the program and the tests share. Each command runs its frames on
// the virtual clock; then the texts that changed, the state, the open dialogs, the host's clips and
// the log lines show.
public class Player
{
	readonly Dictionary<Component, string> texts = new Dictionary<Component, string>();
	readonly List<string> log = new List<string>();	// lines as printed: "host: <clip>", "log: <line>"
	string state = "", open = "";
	static bool setUp;

	// stubs/bin first on PATH (found from the program's folder) and every scene registered, once.
	public static void SetUp()
	{
		if (setUp) return;
		setUp = true;
		string dir = AppContext.BaseDirectory;
		while (dir != null && !File.Exists(Path.Combine(dir, "Games.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
		if (dir != null) Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
		Scenes.RegisterAll();
	}

	public Player()
	{
		Engine.logHandler = line => log.Add("log: " + line);
		Engine.animationStarted = a =>
		{
			CharacterManager host = UnityEngine.Object.FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
			if (host != null && host.character == a) log.Add("host: " + a.clip.name);
		};
	}

	// Runs one command a line; returns what they printed.
	public string Run(string commands)
	{
		StringBuilder o = new StringBuilder();
		foreach (string line in commands.Split('\n'))
			if (line.Trim() != "" && !Engine.hasQuit) o.Append(Do(line.Trim()));
		return o.ToString();
	}

	public string Do(string line)
	{
		if (line == "") return Changes();
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		GameObject go = arg == "" ? null : Engine.Find(arg);
		if (go == null && arg != "" && (cmd == "click" || cmd == "enter" || cmd == "exit")) log.Add("log: no object: " + arg);
		else if (cmd == "wait") { float s; if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) Engine.Run(s); else log.Add("log: bad wait: " + arg); }
		else if (cmd == "click") Engine.Click(go);
		else if (cmd == "enter") Engine.MouseEnter(go);
		else if (cmd == "exit") Engine.MouseExit(go);
		else if (cmd == "type") Engine.Type(arg.Replace("\\b", "\b"));
		else if (cmd == "key") Engine.Keys(arg.Split('+'));
		else if (cmd == "quit") Application.Quit();
		else log.Add("log: unknown command: " + line);
		return Changes();
	}

	// Texts (GUIText, TextMesh) changed since the last call as "name: text", the state and open
	// dialogs when they changed, the host's clips and log lines, and "quit" once the game has quit.
	// A hidden text (its object inactive, or its GUIText off) doesn't print; it prints once shown.
	public string Changes()
	{
		StringBuilder o = new StringBuilder();
		string dialogs = "";
		foreach (GameObject go in Engine.Objects())
		{
			if (go.GetComponent(typeof(GUITextHighlight)) != null) continue;
			DialogBoxHandler d = go.GetComponent(typeof(DialogBoxHandler)) as DialogBoxHandler;
			if (d != null && d.Active) dialogs += (dialogs == "" ? "" : ", ") + go.name;
			Component c = go.GetComponent(typeof(GUIText));
			string t = c != null ? ((GUIText)c).text : null;
			if (c == null && (c = go.GetComponent(typeof(TextMesh))) != null) t = ((TextMesh)c).text;
			if (c == null) continue;
			if (!go.active || c is Behaviour && !((Behaviour)c).enabled) { texts.Remove(c); continue; }
			string old;
			if ((texts.TryGetValue(c, out old) ? old : "") != t) o.Append(go.name + ": " + t.Replace("\n", " | ") + "\n");
			texts[c] = t;
		}
		StateManager sm = UnityEngine.Object.FindObjectOfType(typeof(StateManager)) as StateManager;
		string s = sm == null ? "" : sm.State.ToString();
		if (s != state && s != "") o.Append("state: " + s + "\n");
		if (dialogs != open) o.Append("open: " + (dialogs == "" ? "none" : dialogs) + "\n");
		state = s; open = dialogs;
		foreach (string l in log) o.Append(l + "\n");
		log.Clear();
		if (Engine.hasQuit) o.Append("quit\n");
		return o.ToString();
	}
}
