// Stand-in for UnityEngine.Collision2D, ContactPoint2D and RaycastHit2D: the data handed to OnCollisionEnter2D
// and returned by Physics2D queries.
namespace UnityEngine
{
	public class Collision2D
	{
		internal Collider2D m_Collider;
		internal ContactPoint2D[] m_Contacts;

		// The incoming collider (the other object's).
		public Collider2D collider { get { return m_Collider; } }
		public ContactPoint2D[] contacts { get { return m_Contacts; } }
	}

	public struct ContactPoint2D
	{
		internal Vector2 m_Point;
		internal Vector2 m_Normal;

		public Vector2 point { get { return m_Point; } }
		public Vector2 normal { get { return m_Normal; } }
	}

	public struct RaycastHit2D
	{
		internal Vector2 m_Point;
		internal Vector2 m_Normal;
		internal float m_Distance;
		internal Collider2D m_Collider;

		public Vector2 point { get { return m_Point; } set { m_Point = value; } }
		public Vector2 normal { get { return m_Normal; } set { m_Normal = value; } }
		public Collider2D collider { get { return m_Collider; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}
}
