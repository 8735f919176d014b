// Stand-in for UnityEngine.CircleCollider2D: a circle collider; its world radius is the radius scaled by the larger
// absolute x/y scale of the object.
using System;

namespace UnityEngine
{
	public class CircleCollider2D : Collider2D
	{
		float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal override Shape2D GetShape()
		{
			Vector3 scale = transform.lossyScale;
			float s = Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
			return Shape2D.Circle(WorldCenter(), m_Radius * s);
		}
	}
}
