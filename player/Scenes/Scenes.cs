/*
 * Hands Engine one builder per scene name: Startup and Nag directly, and each game through Game,
 * whose builder also runs Common.Finish once that game's Build has returned.
 */
using System;
using UnityEngine;

// Registers every scene by name: Startup, Nag and each game (its <Game>Scene.Build).
public static class Scenes
{
	public static string game = "Sudoku";	// the scene Startup loads

	public static void RegisterAll()
	{
		Engine.RegisterScene("Startup", Startup);
		Engine.RegisterScene("Nag", Nag);
		Game("Sudoku", SudokuScene.Build);
		Game("Reaction", ReactionScene.Build);
		Game("Remembrance", RemembranceScene.Build);
		Game("Echo", EchoScene.Build);
		Game("Fallacy", FallacyScene.Build);
		Game("NovaSweeper", NovaSweeperScene.Build);
	}

	static void Game(string name, Action build)
	{
		Engine.RegisterScene(name, () => { build(); Common.Finish(); });
	}

	static void Startup()
	{
		StartupManager s = Common.Add<StartupManager>(Common.Obj("StartupManager"));
		// The lambda reads game only when Startup builds, so setting game before then picks the
		// scene that StartupManager loads.
		s.m_SceneToLoad = game;
		s.expiredObject = Common.Text("Expired");
		s.expiredObject.gameObject.active = false;
	}

	static void Nag()
	{
		Common.Obj("NagManager", null, typeof(NagManager));
	}
}
