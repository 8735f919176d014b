// Stand-in for UnityEngine.Application: persistentDataPath from the environment variable
// UNITY_PERSISTENT_DATA_PATH (default: a PersistentData folder beside the program), Quit (asks the frame
// loop to stop), platform and version facts, and the log event.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public const string PersistentDataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback cb = logMessageReceived;
			if (cb != null)
				cb(condition, stackTrace, type);
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineLoop.quitRequested = true;
		}
	}
}
