// Stand-in for UnityEngine.Rigidbody2D and RigidbodyType2D: state only; a body makes its colliders (on its object
// and children) report OnCollisionEnter2D. Physics does not move it.
namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2,
	}

	public sealed class Rigidbody2D : Component
	{
		RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;

		public RigidbodyType2D bodyType { get { return m_BodyType; } set { m_BodyType = value; } }

		public bool simulated { get; set; } = true;
	}
}
