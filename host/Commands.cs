// The input lines that stand in for the touch screen:
//   Type.Method [args]  calls that method (a button's handler) on the first live active component of that type;
//                       a component argument is the path of the object that carries it, a pointer event "touch";
//                       Type[N], Type[PATH] or Type[PATH#N]: the Nth (from 0) of them, or of those on the objects
//                       at that path as "texts" prints it (list items cloned from one prefab share a path)
//   wait SECONDS        plays on that many game seconds (unscaled)
//   texts               prints the active UI texts (the screen)
//   quit                stops
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Commands
{
	// Runs one line; false to stop.
	public static bool Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return true;
		string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		switch (parts[0])
		{
			case "quit":
				return false;
			case "wait":
				float seconds;
				if (parts.Length < 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					Console.WriteLine("> wait SECONDS");
				else
					EngineLoop.Run(seconds);
				return true;
			case "texts":
				PrintTexts();
				return true;
		}
		Call(parts);
		return true;
	}

	static void PrintTexts()
	{
		foreach (GameObject g in EngineLoop.LiveObjects())
		{
			if (!g.activeInHierarchy)
				continue;
			foreach (Component c in g.GetComponents<Component>())
			{
				string n = c.GetType().Name;
				if (n != "Text" && n != "TextMesh")
					continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.enabled)
					continue;
				PropertyInfo p = c.GetType().GetProperty("text");
				string text = p != null ? p.GetValue(c) as string : null;
				if (!string.IsNullOrEmpty(text))
					Console.WriteLine("[" + PathOf(g.transform) + "] " + text.Replace("\n", "\\n"));
			}
		}
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static void Call(string[] parts)
	{
		int dot = parts[0].LastIndexOf('.');
		if (dot <= 0)
		{
			Console.WriteLine("> unknown command: " + parts[0]);
			return;
		}
		string typeName = parts[0].Substring(0, dot), methodName = parts[0].Substring(dot + 1), path = null;
		int index = 0, open = typeName.IndexOf('[');
		if (open > 0 && typeName.EndsWith("]"))
		{
			string[] sel = typeName.Substring(open + 1, typeName.Length - open - 2).Split('#');
			typeName = typeName.Substring(0, open);
			if (sel.Length > 1 || !int.TryParse(sel[0], out index))
				path = sel[0];
			if (sel.Length > 1 && !int.TryParse(sel[1], out index))
				index = -1;
		}
		Type type = Resources.FindType(typeName);
		if (type == null)
		{
			Console.WriteLine("> no component type " + typeName);
			return;
		}
		Component target = null;
		foreach (UnityEngine.Object o in EngineLoop.FindLive(type, false))
		{
			Behaviour b = o as Behaviour;
			if ((b == null || b.enabled) && (path == null || PathOf(((Component)o).transform) == path) && index-- == 0)
			{
				target = (Component)o;
				break;
			}
		}
		if (target == null)
		{
			Console.WriteLine("> no active " + typeName);
			return;
		}
		int argc = parts.Length - 1;
		MethodInfo method = null;
		for (Type t = type; t != null && method == null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == methodName && m.GetParameters().Length == argc)
				{
					method = m;
					break;
				}
		if (method == null)
		{
			Console.WriteLine("> " + typeName + " has no method " + methodName + " taking " + argc + " arguments");
			return;
		}
		ParameterInfo[] ps = method.GetParameters();
		object[] args = new object[argc];
		try
		{
			for (int i = 0; i < argc; i++)
				args[i] = Convert(parts[i + 1], ps[i].ParameterType);
		}
		catch (Exception e)
		{
			Console.WriteLine("> bad argument: " + e.Message);
			return;
		}
		try
		{
			object r = method.Invoke(target, args);
			System.Collections.IEnumerator co = r as System.Collections.IEnumerator;
			if (co != null && target is MonoBehaviour)
				((MonoBehaviour)target).StartCoroutine(co);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException ?? e);
		}
	}

	static object Convert(string s, Type t)
	{
		if (t == typeof(string))
			return s;
		if (t == typeof(int))
			return int.Parse(s, CultureInfo.InvariantCulture);
		if (t == typeof(float))
			return float.Parse(s, CultureInfo.InvariantCulture);
		if (t == typeof(bool))
			return bool.Parse(s);
		if (t.IsEnum)
			return Enum.Parse(t, s);
		// A pointer event argument (written "touch"): a touch on the object, as the event system hands one over.
		if (t.IsAssignableFrom(typeof(UnityEngine.EventSystems.PointerEventData)))
			return new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
		// A component argument, as a button's inspector binds one: the one on the object at that path.
		if (typeof(Component).IsAssignableFrom(t))
			return GameObject.Find(s).GetComponent(t);
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}
}
