// Stand-in for UnityEngine.Collision2D, ContactPoint2D and RaycastHit2D: the data handed to OnCollisionEnter2D
// and returned by Physics2D queries.
namespace UnityEngine
{
	public class Collision2D
	{
		internal Collider2D m_Collider;
		internal Collider2D m_OtherCollider;
		internal ContactPoint2D[] m_Contacts;

		// The incoming collider (the other object's).
		public Collider2D collider { get { return m_Collider; } }
		// This object's collider.
		public Collider2D otherCollider { get { return m_OtherCollider; } }
		public Rigidbody2D rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Rigidbody2D otherRigidbody { get { return m_OtherCollider != null ? m_OtherCollider.attachedRigidbody : null; } }
		public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public ContactPoint2D[] contacts { get { return m_Contacts; } }
		public int contactCount { get { return m_Contacts.Length; } }
		public Vector2 relativeVelocity { get { return Vector2.zero; } }
		public bool enabled { get { return true; } }
	}

	public struct ContactPoint2D
	{
		internal Vector2 m_Point;
		internal Vector2 m_Normal;
		internal Collider2D m_Collider;
		internal Collider2D m_OtherCollider;

		public Vector2 point { get { return m_Point; } }
		public Vector2 normal { get { return m_Normal; } }
		public Collider2D collider { get { return m_Collider; } }
		public Collider2D otherCollider { get { return m_OtherCollider; } }
	}

	public struct RaycastHit2D
	{
		internal Vector2 m_Centroid;
		internal Vector2 m_Point;
		internal Vector2 m_Normal;
		internal float m_Distance;
		internal float m_Fraction;
		internal Collider2D m_Collider;

		public Vector2 centroid { get { return m_Centroid; } set { m_Centroid = value; } }
		public Vector2 point { get { return m_Point; } set { m_Point = value; } }
		public Vector2 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public float fraction { get { return m_Fraction; } set { m_Fraction = value; } }
		public Collider2D collider { get { return m_Collider; } }
		public Rigidbody2D rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}
}
