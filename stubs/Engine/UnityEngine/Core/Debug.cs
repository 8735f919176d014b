// Stand-in for UnityEngine.Debug: log lines go to standard output as they come ("Warning: "/"Error: "
// prefixes) and to Application.logMessageReceived; drawing calls do nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		internal static void Write(LogType type, string message, string stackTrace)
		{
			string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
			Console.Out.WriteLine(prefix + message);
			if (type == LogType.Exception && stackTrace.Length > 0)
				Console.Out.WriteLine(stackTrace);
			Console.Out.Flush();
			Application.RaiseLog(message, stackTrace, type);
		}

		static string Str(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(LogType.Log, Str(message), ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, Str(message), ""); }
		public static void LogError(object message) { Write(LogType.Error, Str(message), ""); }

		public static void LogException(Exception exception)
		{
			// The game's frames only: the stand-in's reflection calls below them are left out.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (string line in (exception.StackTrace ?? "").Split('\n'))
			{
				if (line.TrimStart().StartsWith("at System.Reflection."))
					break;
				sb.Append(sb.Length > 0 ? "\n" : "").Append(line.TrimEnd('\r'));
			}
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, sb.ToString());
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}
}
