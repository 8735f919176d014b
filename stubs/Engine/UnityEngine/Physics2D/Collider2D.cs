// Stand-in for UnityEngine.Collider2D: the base 2D collider. Every collider is listed from its creation (the player
// loop sends OnEnable to MonoBehaviours only); Physics2D queries and the contact pass (Physics2DContacts) use those
// enabled on an active object. A bare Collider2D has no area (a point at its offset).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		internal static readonly List<Collider2D> s_All = new List<Collider2D>();

		Vector2 m_Offset;

		public Collider2D()
		{
			s_All.Add(this);
			Physics2DContacts.Ensure();
		}

		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
		public bool isTrigger { get; set; }

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				if (m_GameObject == null)
					return null;
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Shape2D s = GetShape();
				Vector2 ext = s.Extents();
				float z = transform.position.z;
				return new Bounds(new Vector3(s.center.x, s.center.y, z), new Vector3(ext.x * 2f, ext.y * 2f, 0f));
			}
		}

		// World center of the collider: the offset is in the object's local space.
		internal Vector2 WorldCenter() { return transform.TransformPoint(new Vector3(m_Offset.x, m_Offset.y, 0f)); }

		internal virtual Shape2D GetShape() { return Shape2D.Circle(WorldCenter(), 0f); }

		// Counted by queries and contacts only while enabled on an active object.
		internal bool IsLive() { return !m_Destroyed && m_GameObject != null && isActiveAndEnabled; }

		// The listed colliders that are live now; destroyed ones leave the list.
		internal static List<Collider2D> Live()
		{
			s_All.RemoveAll(c => c.m_Destroyed);
			List<Collider2D> list = new List<Collider2D>(s_All.Count);
			foreach (Collider2D c in s_All)
				if (c.IsLive())
					list.Add(c);
			return list;
		}
	}
}
