// Part of the stand-in for the engine: PlayerPrefs kept in a plain text file (env PLAYER_PREFS).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<string, string>> prefs;
		static string Path { get { return Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "player-prefs.txt"; } }
		static Dictionary<string, KeyValuePair<string, string>> All { get { if (prefs == null) Load(); return prefs; } }

		internal static void Load()
		{
			prefs = new Dictionary<string, KeyValuePair<string, string>>();
			if (!File.Exists(Path)) return;
			foreach (string line in File.ReadAllLines(Path))
			{
				string[] p = line.Split('\t');
				if (p.Length == 3) prefs[p[0]] = new KeyValuePair<string, string>(p[1], Unescape(p[2]));
			}
		}
		public static void Save()
		{
			if (prefs == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (var p in prefs) sb.Append(p.Key).Append('\t').Append(p.Value.Key).Append('\t').Append(Escape(p.Value.Value)).Append('\n');
			File.WriteAllText(Path, sb.ToString());
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Each set rewrites the whole file at once, where Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		static void Set(string key, string type, string value) { All[key] = new KeyValuePair<string, string>(type, value); Save(); }
		static string Get(string key, string type) { return All.TryGetValue(key, out var v) && v.Key == type ? v.Value : null; }

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
	}
}
