using System;
using System.Reflection;
using UnityEngine;

// Registers every scene by name: Startup, Nag and each game (its <Game>Scene.Build, where written).
public static class Scenes
{
	public static readonly string[] Games = { "Sudoku", "Reaction", "Remembrance", "Echo", "Fallacy", "NovaSweeper" };
	public static string game = "Sudoku";	// the scene Startup loads

	public static void RegisterAll()
	{
		Engine.RegisterScene("Startup", Startup);
		Engine.RegisterScene("Nag", Nag);
		foreach (string name in Games)
		{
			Type t = typeof(Scenes).Assembly.GetType(name + "Scene");
			MethodInfo build = t == null ? null : t.GetMethod("Build", BindingFlags.Public | BindingFlags.Static);
			if (build == null) continue;
			Action b = (Action)Delegate.CreateDelegate(typeof(Action), build);
			Engine.RegisterScene(name, () => { b(); Common.Finish(); });
		}
	}

	static void Startup()
	{
		StartupManager s = Common.Add<StartupManager>(Common.Obj("StartupManager"));
		s.m_SceneToLoad = game;
		s.expiredObject = Common.Text("Expired");
		s.expiredObject.gameObject.active = false;
	}

	static void Nag()
	{
		Common.Obj("NagManager", null, typeof(NagManager));
	}
}
