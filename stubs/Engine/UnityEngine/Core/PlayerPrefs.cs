// Stand-in for UnityEngine.PlayerPrefs: kept in the file PlayerPrefs.txt in Application.persistentDataPath,
// read on first use, written by Save (and by Application.Quit). One entry a line: kind, key, value
// (tab-separated, backslash-escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string s_LoadedFrom;

		// Forgets the values read, so that the next use reads the file again (EngineLoop.Reset).
		internal static void Forget()
		{
			s_Values = null;
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				// The table is read again whenever Application.persistentDataPath changes,
				// dropping values set but not saved; in Unity, PlayerPrefs do not depend on that
				// path.
				if (s_Values == null || s_LoadedFrom != path)
				{
					s_Values = new Dictionary<string, object>();
					s_LoadedFrom = path;
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							string[] p = line.Split('\t');
							if (p.Length != 3)
								continue;
							string key = Unescape(p[1]), v = Unescape(p[2]);
							if (p[0] == "i")
								s_Values[key] = int.Parse(v, CultureInfo.InvariantCulture);
							else if (p[0] == "f")
								s_Values[key] = float.Parse(v, CultureInfo.InvariantCulture);
							else
								s_Values[key] = v;
						}
				}
				return s_Values;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> e in Values)
			{
				string kind = e.Value is int ? "i" : e.Value is float ? "f" : "s";
				string v = e.Value is float ? ((float)e.Value).ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(e.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}
	}
}
