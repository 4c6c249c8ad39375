// Part of the stand-in for the engine: Debug logging to Engine.logHandler (or standard error).
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
	}
}
