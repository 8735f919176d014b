// Stand-in for UnityEngine.GameObject: components, activation (Awake/OnEnable/OnDisable on changes),
// polymorphic GetComponent, messages by name, Find by name or path, tags and layers.
// Placeholder objects (see EngineLoop) hand out the concrete components and children asked of them.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsPlaceholder;
		// A prefab file lists the game's components it held: copies of it hand out only the engine's parts.
		internal bool m_ComponentsListed;

		internal bool HandsOut(Type type)
		{
			return m_IsPlaceholder && EngineLoop.CanCreate(type) && (!m_ComponentsListed || type.Assembly == typeof(GameObject).Assembly);
		}

		// A handed-out part; a sprite renderer of the missing scene or prefab showed its art: here a blank sprite
		// named after the object (missing art).
		Component HandOut(Type type)
		{
			Component c = AddComponent(type);
			SpriteRenderer sr = c as SpriteRenderer;
			if (sr != null)
				sr.sprite = (Sprite)Assets.CreateBlank(typeof(Sprite), name);
			return c;
		}
		internal bool m_IsAsset;
		internal bool m_DontDestroyOnLoad;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool asset)
		{
			m_Name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset)
				EngineLoop.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// This stub keeps any int as the layer, unlike Unity, which rejects a value outside 0 to
		/// 31 with an error.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			// This stub takes any string as the tag, unlike Unity, which throws a UnityException
			// for a tag not defined in the project.
			set { m_Tag = value; }
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed)
					return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					GameObject g = t.m_GameObject;
					if (!g.m_ActiveSelf || g.m_IsAsset)
						return false;
				}
				return true;
			}
		}

		[Obsolete("use activeSelf or activeInHierarchy")]
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed)
				return;
			EngineLoop.SetActive(this, value);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return EngineLoop.AddComponent(this, componentType);
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && HandsOut(type))
				c = HandOut(type);
			return c;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c.GetType().Name == type)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components.ToArray())
				if (!c.m_Destroyed && c is T)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
			{
				Component c = FindComponent(type);
				if (c != null)
					return c;
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				Component c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
				if (c != null)
					return c;
			}
			if (HandsOut(type) && (includeInactive || activeInHierarchy))
				return HandOut(type);
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(typeof(T), includeInactive, list);
			return list.ToArray();
		}

		internal void CollectInChildren<T>(Type type, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_Components.ToArray())
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					list.Add((T)(object)c);
			foreach (Transform child in m_Transform.m_Children.ToArray())
				child.m_GameObject.CollectInChildren(type, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				Component c = t.m_GameObject.FindComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		// ---- messages ----
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.SendToObject(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Messages.Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// ---- finding ----
		public static GameObject Find(string name)
		{
			return EngineLoop.FindGameObject(name);
		}
	}
}
