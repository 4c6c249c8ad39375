// Part of the stand-in for the engine: Debug logging to Engine.logHandler (or standard error).
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}
}
