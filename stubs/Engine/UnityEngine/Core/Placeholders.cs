// Stand-in for what the missing scenes and prefabs held: before Awake of a behaviour on a placeholder
// object, each unset serialized reference is filled as Unity's serializer would have left it: a component
// of the game's with a live one of exactly that type (else, and for the engine's own components such as
// Text or Image, a placeholder child named after the field carrying one), a
// GameObject with a placeholder child, an asset with a blank one, arrays and lists with empty ones and
// [Serializable] plain classes with new instances.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly s_Engine = typeof(Object).Assembly;

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static void Fill(MonoBehaviour mb)
		{
			for (Type t = mb.GetType(); t != null && t.Assembly != s_Engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), false))
						continue;
					if (f.GetValue(mb) != null)
						continue;
					object v = typeof(Object).IsAssignableFrom(f.FieldType) ? MakeReference(mb, f.Name, f.FieldType) : MakePlain(f.FieldType, 0);
					if (v != null)
						f.SetValue(mb, v);
				}
		}

		static object MakeReference(MonoBehaviour mb, string name, Type ft)
		{
			// A child of that name that a prefab file or the scene table laid out is the one meant.
			Transform laid = mb.transform.m_Children.Find(c => c.m_GameObject.name == name && !c.m_Destroyed);
			if (laid != null && ft == typeof(GameObject))
				return laid.gameObject;
			if (laid != null && (ft == typeof(Transform) || (typeof(Component).IsAssignableFrom(ft) && EngineLoop.CanCreate(ft))))
				return laid.GetComponent(ft);
			if (ft == typeof(GameObject))
				return EngineLoop.CreatePlaceholder(name, mb.transform);
			if (ft == typeof(Transform) || ft == typeof(RectTransform))
			{
				GameObject child = EngineLoop.CreatePlaceholder(name, mb.transform);
				return ft == typeof(RectTransform) ? EngineLoop.ReplaceTransform(child) : child.transform;
			}
			if (typeof(Component).IsAssignableFrom(ft))
			{
				if (!EngineLoop.CanCreate(ft))
					return null;
				// A game component (a manager, a panel) is the live one; an engine part (a Text, an Image) is the
				// object's own, never a stranger's.
				if (ft.Assembly != s_Engine)
					foreach (Object o in EngineLoop.FindLive(ft, true))
						if (o.GetType() == ft)
							return o;
				GameObject child = EngineLoop.CreatePlaceholder(name, mb.transform);
				return child.GetComponent(ft);
			}
			if (ft == typeof(Object) || ft.IsAbstract)
				return null;
			return Assets.CreateBlank(ft, name);
		}

		static object MakePlain(Type ft, int depth)
		{
			if (ft.IsArray)
				return ft.GetArrayRank() == 1 ? Array.CreateInstance(ft.GetElementType(), 0) : null;
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(ft);
			if (depth >= 7 || !ft.IsClass || ft.IsAbstract || ft == typeof(string) || typeof(Delegate).IsAssignableFrom(ft)
				|| !ft.IsDefined(typeof(SerializableAttribute), false) || ft.Assembly == typeof(object).Assembly
				|| ft.GetConstructor(Type.EmptyTypes) == null)
				return null;
			object o = Activator.CreateInstance(ft);
			for (Type t = ft; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (!IsSerialized(f) || typeof(Object).IsAssignableFrom(f.FieldType) || f.GetValue(o) != null)
						continue;
					object v = MakePlain(f.FieldType, depth + 1);
					if (v != null)
						f.SetValue(o, v);
				}
			return o;
		}
	}
}
