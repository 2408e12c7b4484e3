// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
// Messages go to EngineHost.Log (standard error by default).
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		/// <summary>
		/// Always true here, whereas Unity answers true only in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { EngineHost.WriteLog("Log", Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { EngineHost.WriteLog("Warning", Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.WriteLog("Error", Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { EngineHost.WriteLog("Exception", exception == null ? "null" : exception.ToString()); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
