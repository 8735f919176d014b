// Stand-in for Unity's message dispatch by name: engine callbacks (Awake, Start, Update...) and
// SendMessage/BroadcastMessage, found by reflection on any visibility and in base classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo> s_NoArg = new Dictionary<(Type, string), MethodInfo>();

		// The parameterless method of that name, most-derived first (engine callbacks, Invoke).
		internal static MethodInfo FindNoArg(Type type, string name)
		{
			MethodInfo m;
			if (s_NoArg.TryGetValue((type, name), out m))
				return m;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(Flags))
					if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition)
					{
						m = mi;
						break;
					}
				if (m != null)
					break;
			}
			s_NoArg[(type, name)] = m;
			return m;
		}

		// The method SendMessage(name, value) calls: one parameter taking value, else none.
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo none = null;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(Flags))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] ps = mi.GetParameters();
					if (ps.Length == 1 && (value != null ? ps[0].ParameterType.IsInstanceOfType(value) : !ps[0].ParameterType.IsValueType))
						return mi;
					if (ps.Length == 0 && none == null)
						none = mi;
				}
			}
			return none;
		}

		internal static object Call(Object target, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// An engine callback; a Start that is a coroutine is started as one.
		internal static void Callback(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindNoArg(mb.GetType(), name);
			if (m == null)
				return;
			object r;
			try
			{
				r = m.Invoke(mb, null);
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException ?? ex);
				return;
			}
			IEnumerator e = r as IEnumerator;
			if (e != null && mb.isActiveAndEnabled)
				mb.StartCoroutine(e);
		}

		internal static bool SendToObject(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				MethodInfo m = FindMethod(mb.GetType(), name, value);
				if (m == null)
					continue;
				any = true;
				Call(mb, m, value);
			}
			return any;
		}

		internal static bool Broadcast(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy)
				return false;
			bool any = SendToObject(go, name, value);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				any |= Broadcast(child.m_GameObject, name, value);
			return any;
		}
	}
}
