// Part of the stand-in for the engine: the input state of the current frame, set by Engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		internal static readonly bool[] mouse = new bool[7], mouseDown = new bool[7];
		public static string inputString { get; internal set; } = "";
		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// Any string is accepted, and an unknown key name gives false, whereas Unity throws for a
		/// key name it doesn't know.
		/// </summary>
		public static bool GetKey(string key) { return held.Contains(key.ToLowerInvariant()); }
		public static bool GetKeyDown(string key) { return down.Contains(key.ToLowerInvariant()); }
		public static bool GetMouseButton(int b) { return mouse[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool anyKey { get { return held.Count > 0 || mouse[0] || mouse[1] || mouse[2]; } }
		public static bool anyKeyDown { get { return down.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2] || inputString.Length > 0; } }
		internal static void Clear()
		{
			held.Clear(); down.Clear(); inputString = "";
			for (int i = 0; i < 7; i++) mouse[i] = mouseDown[i] = false;
		}
	}
}
