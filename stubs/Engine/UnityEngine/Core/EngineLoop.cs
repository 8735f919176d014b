// Stand-in for Unity's player loop and object bookkeeping: the live scene objects, adding components
// (Awake/OnEnable), activation changes, deferred destruction, GameObject.Find, and the frame step
// (Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, scene loads).
// Step() plays one frame of Time.frameStep seconds; hosts and tests drive the game with it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested { get; internal set; }

		// ---- registry ----
		internal static void Register(GameObject g)
		{
			s_Objects.Add(g);
		}

		static bool InAsset(GameObject g)
		{
			for (Transform t = g.m_Transform; t != null; t = t.m_Parent)
				if (t.m_GameObject.m_IsAsset)
					return true;
			return false;
		}

		/// <summary>The live scene GameObjects (active or not), in creation order.</summary>
		public static List<GameObject> LiveObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in s_Objects)
				if (!g.m_Destroyed && !InAsset(g))
					list.Add(g);
			return list;
		}

		/// <summary>Live components (or GameObjects) assignable to type; only on active objects unless includeInactive.</summary>
		public static List<Object> FindLive(Type type, bool includeInactive)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject g in LiveObjects())
			{
				if (!includeInactive && !g.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(g))
				{
					list.Add(g);
					continue;
				}
				foreach (Component c in g.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						list.Add(c);
			}
			return list;
		}

		// ---- placeholders ----
		/// <summary>Makes a placeholder GameObject (it hands out the children and concrete components asked of it).</summary>
		public static GameObject CreatePlaceholder(string name, Transform parent = null)
		{
			GameObject g = new GameObject(name);
			g.m_IsPlaceholder = true;
			if (parent != null)
			{
				g.m_Transform.m_Parent = parent;
				parent.m_Children.Add(g.m_Transform);
				if (parent is RectTransform)
					ReplaceTransform(g);
			}
			return g;
		}

		internal static bool CanCreate(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
				&& !type.ContainsGenericParameters && type != typeof(Transform)
				&& type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
		}

		// ---- components ----
		internal static Component Attach(GameObject go, Type type)
		{
			if (type == typeof(RectTransform))
				return ReplaceTransform(go);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (type == typeof(Transform))
				return go.m_Transform;
			if (type == typeof(RectTransform) && go.m_Transform is RectTransform)
				return go.m_Transform;
			if (type.IsDefined(typeof(DisallowMultipleComponent), true))
			{
				Component existing = go.FindComponent(type);
				if (existing != null)
					return existing;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.FindComponent(req) == null && CanCreate(req))
						AddComponent(go, req);
			Component c = Attach(go, type);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && go.activeInHierarchy)
			{
				AwakeOnce(mb);
				if (!mb.m_Destroyed && go.activeInHierarchy)
					EnableOnce(mb);
			}
			return c;
		}

		// Gives go a RectTransform in place of its Transform (as Unity does when a UI component is added).
		internal static RectTransform ReplaceTransform(GameObject go)
		{
			Transform old = go.m_Transform;
			if (old is RectTransform)
				return (RectTransform)old;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = go;
			rt.m_LocalPosition = old.m_LocalPosition;
			rt.m_LocalRotation = old.m_LocalRotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			rt.m_Children = old.m_Children;
			foreach (Transform c in rt.m_Children)
				c.m_Parent = rt;
			if (old.m_Parent != null)
			{
				int i = old.m_Parent.m_Children.IndexOf(old);
				old.m_Parent.m_Children[i] = rt;
			}
			go.m_Components[go.m_Components.IndexOf(old)] = rt;
			go.m_Transform = rt;
			old.m_Children = new List<Transform>();
			old.m_Destroyed = true;
			return rt;
		}

		// ---- lifecycle ----
		internal static void AwakeOnce(MonoBehaviour mb)
		{
			if (mb.m_Awoken)
				return;
			mb.m_Awoken = true;
			if (mb.m_GameObject.m_IsPlaceholder)
				Placeholders.Fill(mb);
			Messages.Callback(mb, "Awake");
		}

		internal static void EnableOnce(MonoBehaviour mb)
		{
			if (!mb.m_Enabled || mb.m_EnabledCalled || mb.m_Destroyed)
				return;
			mb.m_EnabledCalled = true;
			Messages.Callback(mb, "OnEnable");
		}

		internal static void DisableOnce(MonoBehaviour mb)
		{
			if (!mb.m_EnabledCalled)
				return;
			mb.m_EnabledCalled = false;
			Messages.Callback(mb, "OnDisable");
		}

		static void CollectActiveTree(GameObject g, List<GameObject> list)
		{
			if (!g.m_ActiveSelf || g.m_Destroyed)
				return;
			list.Add(g);
			foreach (Transform c in g.m_Transform.m_Children.ToArray())
				CollectActiveTree(c.m_GameObject, list);
		}

		// Called after g (now active in the hierarchy) became active: Awake and OnEnable below it.
		internal static void ActivateTree(GameObject g)
		{
			List<GameObject> list = new List<GameObject>();
			CollectActiveTree(g, list);
			foreach (GameObject o in list)
			{
				foreach (Component c in o.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed || !o.activeInHierarchy)
						continue;
					AwakeOnce(mb);
					if (o.activeInHierarchy)
						EnableOnce(mb);
				}
			}
		}

		// Called after g became inactive in the hierarchy: OnDisable below it, coroutines stop.
		internal static void DeactivateTree(GameObject g)
		{
			List<GameObject> list = new List<GameObject>();
			bool self = g.m_ActiveSelf;
			g.m_ActiveSelf = true;
			CollectActiveTree(g, list);
			g.m_ActiveSelf = self;
			foreach (GameObject o in list)
				foreach (Component c in o.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null)
						continue;
					Scheduler.StopAll(mb);
					DisableOnce(mb);
				}
		}

		internal static void SetActive(GameObject g, bool value)
		{
			bool was = g.activeInHierarchy;
			g.m_ActiveSelf = value;
			bool now = g.activeInHierarchy;
			if (was && !now)
				DeactivateTree(g);
			else if (!was && now)
				ActivateTree(g);
		}

		internal static void ParentChanged(GameObject g, bool wasActive)
		{
			bool now = g.activeInHierarchy;
			if (wasActive && !now)
				DeactivateTree(g);
			else if (!wasActive && now)
				ActivateTree(g);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null)
				return;
			if (value)
			{
				AwakeOnce(mb);
				EnableOnce(mb);
			}
			else
				DisableOnce(mb);
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, t <= 0f ? float.NegativeInfinity : Time.time + t));
		}

		static void ProcessDestroys()
		{
			List<KeyValuePair<Object, float>> due = s_DestroyQueue.FindAll(e => e.Value <= Time.time);
			s_DestroyQueue.RemoveAll(e => e.Value <= Time.time);
			foreach (KeyValuePair<Object, float> e in due)
				DestroyNow(e.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed)
				return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				DestroyGameObject(g);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Scheduler.StopAll(mb);
					Scheduler.CancelInvoke(mb, null);
					DisableOnce(mb);
					if (mb.m_Awoken)
						Messages.Callback(mb, "OnDestroy");
				}
				if (c.m_GameObject != null)
					c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
				return;
			}
			obj.m_Destroyed = true;
		}

		static void CollectTree(GameObject g, List<GameObject> list)
		{
			list.Add(g);
			foreach (Transform c in g.m_Transform.m_Children.ToArray())
				CollectTree(c.m_GameObject, list);
		}

		static void DestroyGameObject(GameObject g)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(g, tree);
			foreach (GameObject o in tree)
				foreach (Component c in o.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null)
						continue;
					Scheduler.StopAll(mb);
					Scheduler.CancelInvoke(mb, null);
					DisableOnce(mb);
				}
			foreach (GameObject o in tree)
				foreach (Component c in o.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
						Messages.Callback(mb, "OnDestroy");
				}
			if (g.m_Transform.m_Parent != null)
				g.m_Transform.m_Parent.m_Children.Remove(g.m_Transform);
			foreach (GameObject o in tree)
			{
				foreach (Component c in o.m_Components)
					c.m_Destroyed = true;
				o.m_Destroyed = true;
			}
			s_Objects.RemoveAll(o => o.m_Destroyed);
		}

		/// <summary>Destroys every scene object not kept by DontDestroyOnLoad (a Single scene load).</summary>
		public static void ClearScene()
		{
			foreach (GameObject g in LiveObjects())
				if (g.m_Transform.m_Parent == null && !g.m_DontDestroyOnLoad && !g.m_Destroyed)
					DestroyGameObject(g);
		}

		// ---- finding ----
		internal static GameObject FindGameObject(string name)
		{
			if (name == null)
				return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject g in LiveObjects())
					if (g.name == name && g.activeInHierarchy)
						return g;
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? "" : path.Substring(slash + 1);
			foreach (bool roots in new bool[] { true, false })
			{
				if (!roots && fromRoot)
					break;
				foreach (GameObject g in LiveObjects())
				{
					if (g.name != first || !g.activeInHierarchy || (g.m_Transform.m_Parent == null) != roots)
						continue;
					Transform t = rest.Length == 0 ? g.m_Transform : g.m_Transform.Find(rest);
					if (t != null && t.m_GameObject.activeInHierarchy)
						return t.m_GameObject;
				}
			}
			return null;
		}

		// ---- the frame ----
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in s_Objects.ToArray())
			{
				if (g.m_Destroyed || !g.activeInHierarchy)
					continue;
				foreach (Component c in g.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_Enabled && !mb.m_Destroyed)
						list.Add(mb);
				}
			}
			return list;
		}

		static void RunMessage(string name)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started && mb.isActiveAndEnabled)
					Messages.Callback(mb, name);
		}

		/// <summary>Plays one frame: Start for new behaviours, FixedUpdate, Update, Invoke calls, coroutines,
		/// LateUpdate, end-of-frame coroutines, deferred destruction and pending scene loads.</summary>
		public static void Step()
		{
			Time.Advance();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.m_Started || !mb.isActiveAndEnabled)
					continue;
				mb.m_Started = true;
				Messages.Callback(mb, "Start");
			}
			// Every fixed step owed since the last frame runs here with no cap. Unity differs: it
			// limits one frame's catch-up by Time.maximumDeltaTime. Here a long frame runs
			// FixedUpdate as many times as whole fixedDeltaTime steps fit.
			while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixedStep = true;
				RunMessage("FixedUpdate");
				Time.s_InFixedStep = false;
			}
			RunMessage("Update");
			Scheduler.TickInvokes();
			Scheduler.TickCoroutines(false);
			RunMessage("LateUpdate");
			Scheduler.TickCoroutines(true);
			ProcessDestroys();
			SceneManager.ProcessLoads();
		}

		/// <summary>Plays frames until that many unscaled seconds have passed.</summary>
		public static void Run(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end - 1e-4f && !quitRequested)
				Step();
		}

		/// <summary>Forgets every object, coroutine, pending load, loaded asset and read PlayerPrefs value and
		/// restarts the clock (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject g in s_Objects.ToArray())
				if (!g.m_Destroyed && g.m_Transform.m_Parent == null)
					DestroyGameObject(g);
			s_Objects.Clear();
			s_DestroyQueue.Clear();
			Scheduler.Clear();
			SceneManager.Reset();
			Time.Reset();
			PlayerPrefs.Forget();
			Resources.ClearCache();
			quitRequested = false;
		}
	}
}
