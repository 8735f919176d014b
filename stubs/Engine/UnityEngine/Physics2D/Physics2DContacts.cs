// Part of the Physics2D stand-in: the contact pass. A hidden behaviour on a kept (DontDestroyOnLoad) object checks the
// live colliders each physics step and sends OnCollisionEnter2D once when two of them start to touch: not triggers,
// at least one side with a Rigidbody2D, not the same body, and layers that collide in the Physics2D matrix.
using System.Collections.Generic;

namespace UnityEngine
{
	internal sealed class Physics2DContacts : MonoBehaviour
	{
		static Physics2DContacts s_Instance;
		static bool s_Creating;

		// Pairs touching at the last step, by instance ids (lower id first).
		readonly HashSet<long> m_Touching = new HashSet<long>();

		internal static void Ensure()
		{
			if (s_Instance != null || s_Creating)
				return;
			s_Creating = true;
			try
			{
				GameObject go = new GameObject("Physics2D");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<Physics2DContacts>();
			}
			finally
			{
				s_Creating = false;
			}
		}

		static long Key(Collider2D a, Collider2D b)
		{
			int ia = a.GetInstanceID(), ib = b.GetInstanceID();
			if (ia > ib)
			{
				int t = ia; ia = ib; ib = t;
			}
			return ((long)ia << 32) | (uint)ib;
		}

		struct Entry
		{
			public Collider2D collider;
			public Rigidbody2D body;
			public Shape2D shape;
			public Vector2 min, max;
			public int layer;
		}

		void FixedUpdate()
		{
			List<Collider2D> live = Collider2D.Live();
			List<Entry> entries = new List<Entry>(live.Count);
			foreach (Collider2D c in live)
			{
				if (c.isTrigger)
					continue;
				Entry e = new Entry();
				e.collider = c;
				e.body = c.attachedRigidbody;
				if (e.body != null && !e.body.simulated)
					continue;
				e.shape = c.GetShape();
				Vector2 ext = e.shape.Extents();
				e.min = e.shape.center - ext;
				e.max = e.shape.center + ext;
				e.layer = c.gameObject.layer;
				entries.Add(e);
			}

			HashSet<long> touching = new HashSet<long>();
			List<KeyValuePair<Entry, Entry>> began = new List<KeyValuePair<Entry, Entry>>();
			for (int i = 0; i < entries.Count; i++)
			{
				Entry a = entries[i];
				for (int j = i + 1; j < entries.Count; j++)
				{
					Entry b = entries[j];
					if (a.body == null && b.body == null)
						continue;
					if (a.body != null && a.body == b.body)
						continue;
					if (Physics2D.GetIgnoreLayerCollision(a.layer, b.layer))
						continue;
					if (a.max.x < b.min.x || b.max.x < a.min.x || a.max.y < b.min.y || b.max.y < a.min.y)
						continue;
					if (!Shape2D.Overlap(a.shape, b.shape))
						continue;
					long key = Key(a.collider, b.collider);
					touching.Add(key);
					if (!m_Touching.Contains(key))
						began.Add(new KeyValuePair<Entry, Entry>(a, b));
				}
			}
			m_Touching.Clear();
			m_Touching.UnionWith(touching);

			foreach (KeyValuePair<Entry, Entry> pair in began)
			{
				Collision2D toA = MakeCollision(pair.Key, pair.Value);
				Collision2D toB = MakeCollision(pair.Value, pair.Key);
				Send(pair.Key, toA);
				Send(pair.Value, toB);
			}
		}

		// The collision as self sees it: the other collider, one contact on the other's surface, normal toward self.
		static Collision2D MakeCollision(Entry self, Entry other)
		{
			Vector2 p = other.shape.ClosestPoint(self.shape.center);
			Vector2 n = self.shape.center - p;
			if (n.sqrMagnitude < 1e-12f)
				n = self.shape.center - other.shape.center;
			ContactPoint2D cp = new ContactPoint2D();
			cp.m_Point = p;
			cp.m_Normal = n.normalized;
			Collision2D coll = new Collision2D();
			coll.m_Collider = other.collider;
			coll.m_Contacts = new ContactPoint2D[] { cp };
			return coll;
		}

		// To the collider's object, and to its body's object when that is another one.
		static void Send(Entry self, Collision2D coll)
		{
			if (self.collider == null || coll.m_Collider == null)
				return;
			GameObject go = self.collider.gameObject;
			go.SendMessage("OnCollisionEnter2D", coll, SendMessageOptions.DontRequireReceiver);
			if (self.body != null && self.body.gameObject != go && self.body.gameObject != null)
				self.body.gameObject.SendMessage("OnCollisionEnter2D", coll, SendMessageOptions.DontRequireReceiver);
		}
	}
}
