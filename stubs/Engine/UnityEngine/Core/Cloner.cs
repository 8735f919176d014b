// Stand-in for Unity's Instantiate: a deep copy of a GameObject hierarchy (children, components and
// their serialized field values; references to objects inside the copied hierarchy point to the copies),
// then Awake/OnEnable on the copy as Unity does. Stand-in (engine) components copy all their state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly s_Engine = typeof(Object).Assembly;

		internal static Transform TransformOf(Object o)
		{
			GameObject g = o as GameObject;
			if (g != null)
				return g.transform;
			Component c = o as Component;
			return c != null ? c.transform : null;
		}

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if ((object)original == null || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject g = original as GameObject;
			Component comp = original as Component;
			if (g == null && comp == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			if (comp != null)
				g = comp.gameObject;

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(g, map);
			root.m_Name = g.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> e in new List<KeyValuePair<Object, Object>>(map))
			{
				Component src = e.Key as Component;
				if (src != null && !(src is Transform))
					CopyFields(src, e.Value, src.GetType(), map);
			}
			if (parent != null)
			{
				Vector3 pos = root.m_Transform.position;
				Quaternion rot = root.m_Transform.rotation;
				root.m_Transform.m_Parent = parent;
				parent.m_Children.Add(root.m_Transform);
				if (worldPositionStays)
				{
					root.m_Transform.position = pos;
					root.m_Transform.rotation = rot;
				}
			}
			if (root.activeInHierarchy)
				EngineLoop.ActivateTree(root);
			return comp != null ? (Object)map[comp] : root;
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			map[src] = dst;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.m_IsPlaceholder = src.m_IsPlaceholder;
			dst.m_ComponentsListed = src.m_ComponentsListed;
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.hideFlags = src.hideFlags;
			Transform st = src.m_Transform;
			Transform dt = dst.m_Transform;
			if (st is RectTransform)
			{
				RectTransform rt = EngineLoop.ReplaceTransform(dst);
				rt.CopyLayoutFrom((RectTransform)st);
				dt = rt;
			}
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			map[st] = dt;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component cc = EngineLoop.Attach(dst, c.GetType());
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)cc).m_Enabled = b.m_Enabled;
				map[c] = cc;
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject cg = CopyTree(child.m_GameObject, map);
				cg.m_Transform.m_Parent = dt;
				dt.m_Children.Add(cg.m_Transform);
			}
			return dst;
		}

		static bool StopType(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform);
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
		{
			CopyFields(src, dst, type, map, 0);
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; !StopType(t); t = t.BaseType)
			{
				bool engine = t.Assembly == s_Engine;
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsStatic || f.IsLiteral)
						continue;
					if (!engine && (!Placeholders.IsSerialized(f) || !Serializable(f.FieldType)))
						continue;
					object v;
					if (Copy(f.GetValue(src), engine, map, depth, out v))
						f.SetValue(dst, v);
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType)
				return t.Assembly == s_Engine || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
				&& !typeof(Delegate).IsAssignableFrom(t);
		}

		// The copy of one field value; false keeps the new component's own value.
		static bool Copy(object v, bool engine, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			// A null field stays null here, where Unity fills a null serializable class with a new
			// instance. A struct is copied whole, so Object references and lists inside it still
			// point at the originals instead of the copies.
			if (v == null || v is string || v is ValueType)
				return true;
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped))
					result = mapped;
				return true;
			}
			if (v is Delegate || depth > 8)
				return false;
			Type t = v.GetType();
			Array arr = v as Array;
			if (arr != null)
			{
				if (t.GetArrayRank() != 1)
					return false;
				Array a = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					object e;
					if (Copy(arr.GetValue(i), engine, map, depth + 1, out e))
						a.SetValue(e, i);
				}
				result = a;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v)
				{
					object e;
					if (Copy(x, engine, map, depth + 1, out e))
						l.Add(e);
				}
				result = l;
				return true;
			}
			if (t.Assembly == typeof(object).Assembly || t.IsAbstract)
				return false;
			if (!engine && !t.IsDefined(typeof(SerializableAttribute), false))
				return false;
			// The copy keeps the value's own runtime type; Unity, without SerializeReference,
			// rebuilds it as the field's declared type.
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, t, map, depth + 1);
			result = copy;
			return true;
		}
	}
}
