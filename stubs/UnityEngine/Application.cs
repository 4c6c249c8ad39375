// Part of the stand-in for the engine: Application (quit, level loading, platform).
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2 }

	public static class Application
	{
		public static string dataPath { get { return Directory.GetCurrentDirectory(); } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return Engine.platform; } }
		public static void Quit() { Engine.Quit(); }
		public static void LoadLevel(string name) { if (Engine.inFrame) Engine.pendingLevel = name; else Engine.LoadScene(name); }
	}
}
