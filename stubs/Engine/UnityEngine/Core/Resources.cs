// Stand-in for UnityEngine.Resources, reading the Resources/ folder beside the program
// (AppContext.BaseDirectory/Resources, or the UNITY_RESOURCES_PATH environment variable):
// - a TextAsset is the file at that path with any extension (.xml, .bytes, .txt...);
// - a GameObject is the prefab file <path>.prefab (plain text, one component type name a line) when there is
//   one (see AddComponentLine), else a blank placeholder prefab; prefabs are inactive templates, copied by Instantiate;
// - a Sprite, Texture, AudioClip or other asset is a blank placeholder named after its path (art and sound are missing).
// The same path gives the same asset object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static void ClearCache()
		{
			s_Cache.Clear();
		}

		public static string rootPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
				return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "Resources") : p;
			}
		}

		static string LastPart(string path)
		{
			int i = path.LastIndexOf('/');
			return i < 0 ? path : path.Substring(i + 1);
		}

		// The file at that path under Resources/, with any extension (.prefab and .meta aside).
		static string FindFile(string path)
		{
			string full = Path.Combine(rootPath, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			if (!Directory.Exists(dir) || name.Length == 0)
				return null;
			List<string> found = new List<string>();
			foreach (string f in Directory.GetFiles(dir, name + ".*"))
			{
				string ext = Path.GetExtension(f);
				if (Path.GetFileNameWithoutExtension(f) == name && ext != ".prefab" && ext != ".meta")
					found.Add(f);
			}
			found.Sort(StringComparer.Ordinal);
			return found.Count > 0 ? found[0] : null;
		}

		static TextAsset LoadText(string path)
		{
			string key = "T:" + path;
			Object o;
			if (s_Cache.TryGetValue(key, out o))
				return (TextAsset)o;
			string file = FindFile(path);
			if (file == null)
				return null;
			TextAsset t = new TextAsset(LastPart(path), File.ReadAllBytes(file));
			s_Cache[key] = t;
			return t;
		}

		static GameObject LoadPrefab(string path)
		{
			string key = "G:" + path;
			Object o;
			if (s_Cache.TryGetValue(key, out o))
				return (GameObject)o;
			GameObject g = new GameObject(LastPart(path), true);
			g.m_IsPlaceholder = true;
			string file = Path.Combine(rootPath, path.Replace('/', Path.DirectorySeparatorChar)) + ".prefab";
			if (File.Exists(file))
			{
				g.m_ComponentsListed = true;
				foreach (string raw in File.ReadAllLines(file))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("//"))
						continue;
					AddComponentLine(g, line, path);
				}
			}
			s_Cache[key] = g;
			return g;
		}

		/// <summary>Applies one line of a prefab file (or of the host's scene table) to a placeholder object:
		/// "[child/path:] Type [name=value ...]" adds the component Type to the object, or to the placeholder child at
		/// that path, and sets its fields or properties: a number, a bool, a string, a vector "x,y"; for an array
		/// field, N blank assets (missing art) or N placeholder children named field0.. carrying one each, as the
		/// prefab or scene held them. "GameObject tag=.. layer=.." sets the object's own tag and layer.</summary>
		public static Component AddComponentLine(GameObject g, string line, string path)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			int w = 0;
			if (words[0].EndsWith(":"))
				g = g.transform.Find(words[w++].TrimEnd(':')).gameObject;
			if (w == words.Length)
				return null;
			Type t = words[w] == "GameObject" ? typeof(GameObject) : FindType(words[w]);
			if (t == null)
			{
				Debug.LogError(path + ": no component type " + words[w]);
				return null;
			}
			object target = t == typeof(GameObject) ? (object)g : (g.GetComponent(t) ?? g.AddComponent(t));
			for (w++; w < words.Length; w++)
			{
				string[] kv = words[w].Split('=');
				FieldInfo f = t.GetField(kv[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				PropertyInfo p = f == null ? t.GetProperty(kv[0]) : null;
				Type ft = f != null ? f.FieldType : p.PropertyType;
				object v;
				if (ft.IsArray)
				{
					Type e = ft.GetElementType();
					Array items = Array.CreateInstance(e, int.Parse(kv[1]));
					for (int n = 0; n < items.Length; n++)
						items.SetValue(typeof(Component).IsAssignableFrom(e)
							? EngineLoop.CreatePlaceholder(kv[0] + n, g.transform).GetComponent(e)
							: e.IsValueType ? Activator.CreateInstance(e) : (object)Assets.CreateBlank(e, path + "/" + kv[0] + "/" + n), n);
					v = items;
				}
				else if (ft == typeof(Vector2) || ft == typeof(Vector3))
				{
					string[] xy = kv[1].Split(',');
					Vector3 vec = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
					v = ft == typeof(Vector2) ? (object)(Vector2)vec : vec;
				}
				else
					v = ft.IsEnum ? Enum.Parse(ft, kv[1]) : Convert.ChangeType(kv[1], ft, CultureInfo.InvariantCulture);
				if (f != null)
					f.SetValue(target, v);
				else
					p.SetValue(target, v);
			}
			return target as Component;
		}

		/// <summary>A component type by name (or full name) in the loaded assemblies.</summary>
		public static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t))
					return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t))
						return t;
			}
			return null;
		}

		static Object LoadBlank(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object o;
			if (!s_Cache.TryGetValue(key, out o))
			{
				o = Assets.CreateBlank(type, LastPart(path));
				s_Cache[key] = o;
			}
			return o;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			if (type == typeof(TextAsset))
				return LoadText(path);
			if (type == typeof(GameObject))
				return LoadPrefab(path);
			if (typeof(Component).IsAssignableFrom(type))
				return LoadPrefab(path).GetComponent(type);
			if (type == typeof(Object))
			{
				string prefab = Path.Combine(rootPath, path.Replace('/', Path.DirectorySeparatorChar)) + ".prefab";
				if (!File.Exists(prefab) && FindFile(path) != null)
					return LoadText(path);
				return LoadPrefab(path);
			}
			if (type.IsAbstract)
				return null;
			return LoadBlank(path, type);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		// The assets in that folder (and below), by path; a missing Sprite folder is a sheet of ten blank sprites.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(rootPath, path.Replace('/', Path.DirectorySeparatorChar));
			if (Directory.Exists(dir))
			{
				List<string> names = new List<string>();
				foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
				{
					if (Path.GetExtension(f) == ".meta")
						continue;
					string rel = Path.GetRelativePath(rootPath, f).Replace(Path.DirectorySeparatorChar, '/');
					string noExt = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
					if (!names.Contains(noExt))
						names.Add(noExt);
				}
				names.Sort(StringComparer.Ordinal);
				foreach (string n in names)
				{
					Object o = Load(n, systemTypeInstance);
					if (o != null && systemTypeInstance.IsInstanceOfType(o))
						list.Add(o);
				}
			}
			else if (systemTypeInstance == typeof(Sprite))
			{
				for (int i = 0; i < 10; i++)
					list.Add(LoadBlank(path + "_" + i, typeof(Sprite)));
			}
			else
			{
				Object o = Load(path, systemTypeInstance);
				if (o != null)
					list.Add(o);
			}
			return list.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
				result[i] = (T)all[i];
			return result;
		}
	}
}
