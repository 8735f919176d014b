// Stand-in for UnityEngine.BoxCollider2D: a box collider, scaled by the object's scale and turned with its rotation.
using System;

namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		Vector2 m_Size = new Vector2(1f, 1f);

		public Vector2 size { get { return m_Size; } set { m_Size = value; } }

		internal override Shape2D GetShape()
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Vector2 half = new Vector2(m_Size.x * Math.Abs(scale.x) * 0.5f, m_Size.y * Math.Abs(scale.y) * 0.5f);
			Vector2 axisX = (Vector2)(t.rotation * Vector3.right);
			if (axisX.sqrMagnitude < 1e-12f)
				axisX = Vector2.right;
			axisX.Normalize();
			return Shape2D.Box(WorldCenter(), half, axisX);
		}
	}
}
