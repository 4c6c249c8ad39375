// Part of the stand-in for the engine: Application (quit, level loading, platform).
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, LinuxPlayer = 13 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string dataPath { get { return Directory.GetCurrentDirectory(); } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return Engine.platform; } }
		public static void Quit() { Engine.Quit(); }
		public static void LoadLevel(string name) { if (Engine.inFrame) Engine.pendingLevel = name; else Engine.LoadScene(name); }
	}
}
