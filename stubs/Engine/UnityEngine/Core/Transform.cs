// Stand-in for UnityEngine.Transform: the hierarchy (parent, children by index and name) and the pose
// (local position/rotation/scale; world values through the parent chain). Enumerates its children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		protected internal Transform() { }

		// ---- local pose ----
		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		// ---- world pose ----
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_LocalScale;
				for (Transform p = m_Parent; p != null; p = p.m_Parent)
					s = Vector3.Scale(s, p.m_LocalScale);
				return s;
			}
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		// ---- points and directions ----
		Vector3 LocalToParent(Vector3 p)
		{
			return m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
		}

		Vector3 ParentToLocal(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = LocalToParent(position);
			return m_Parent == null ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
			return ParentToLocal(p);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public Vector3 TransformVector(Vector3 vector) { return TransformPoint(vector) - TransformPoint(Vector3.zero); }

		// ---- moving ----
		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World)
				position += translation;
			else
				position += TransformDirection(translation);
		}

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation;
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
				m_LocalRotation = m_LocalRotation * q;
			else
				rotation = q * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self)
				m_LocalRotation = m_LocalRotation * q;
			else
				rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		// ---- hierarchy ----
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent)
				return;
			for (Transform a = parent; a != null; a = a.m_Parent)
				if (a == this)
					return;
			bool wasActive = m_GameObject.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineLoop.ParentChanged(m_GameObject, wasActive);
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			// On a placeholder object, an index past the end creates children named Child0, Child1
			// and so on up to that index; Unity throws for any index out of range.
			if (index >= m_Children.Count && m_GameObject.m_IsPlaceholder && index >= 0)
			{
				while (m_Children.Count <= index)
					EngineLoop.CreatePlaceholder("Child" + m_Children.Count, this);
			}
			if (index < 0 || index >= m_Children.Count)
				throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				// Destroyed children are skipped at once; in Unity, Destroy takes effect only at
				// the end of the frame, so Find still returns them until then.
				foreach (Transform c in t.m_Children)
					if (c.m_GameObject.name == part && !c.m_Destroyed)
					{
						next = c;
						break;
					}
				if (next == null)
				{
					// On a placeholder, a missing path part becomes a new placeholder child, so
					// Find returns an object there; Unity returns null.
					if (!t.m_GameObject.m_IsPlaceholder)
						return null;
					next = EngineLoop.CreatePlaceholder(part, t).transform;
				}
				t = next;
			}
			return t;
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
				if (t == parent)
					return true;
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform c in m_Children.ToArray())
				c.SetParent(null, true);
		}

		public void SetSiblingIndex(int index)
		{
			// Here a root transform keeps its place; in Unity, it would move among the scene's
			// root objects.
			if (m_Parent == null)
				return;
			List<Transform> l = m_Parent.m_Children;
			l.Remove(this);
			l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public IEnumerator GetEnumerator()
		{
			// Enumeration runs over a copy of the child list, so children added or removed during
			// a foreach don't change that loop.
			return m_Children.ToArray().GetEnumerator();
		}
	}
}
