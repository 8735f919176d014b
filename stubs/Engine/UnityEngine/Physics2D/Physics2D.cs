// Stand-in for UnityEngine.Physics2D: ray, circle and box casts and point overlap against the live 2D colliders,
// filtered by layer mask (the collider object's layer) and depth (its z), nearest hits first; and the layer collision
// matrix used by the contact pass. A cast with a zero direction is an overlap test at its origin.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		static readonly int[] s_LayerCollisionMasks = NewMatrix();

		static int[] NewMatrix()
		{
			int[] m = new int[32];
			for (int i = 0; i < 32; i++)
				m[i] = AllLayers;
			return m;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore)
			{
				s_LayerCollisionMasks[layer1] &= ~(1 << layer2);
				s_LayerCollisionMasks[layer2] &= ~(1 << layer1);
			}
			else
			{
				s_LayerCollisionMasks[layer1] |= 1 << layer2;
				s_LayerCollisionMasks[layer2] |= 1 << layer1;
			}
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (s_LayerCollisionMasks[layer1] & (1 << layer2)) == 0; }

		// ---- queries ----

		// A cast of shape (at origin) along direction: every live collider it touches within distance, nearest first.
		static List<RaycastHit2D> Cast(Shape2D shape, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector2 origin = shape.center;
			Vector2 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f)
				distance = 0f;
			// The swept shape is taken as a circle (the circle of a box's mean half size) when the direction is not zero.
			float sweepRadius = shape.isBox ? (shape.half.x + shape.half.y) * 0.5f : shape.radius;
			foreach (Collider2D c in Collider2D.Live())
			{
				GameObject go = c.gameObject;
				if ((layerMask & (1 << go.layer)) == 0)
					continue;
				float z = c.transform.position.z;
				if (z < minDepth || z > maxDepth)
					continue;
				Shape2D target = c.GetShape();
				RaycastHit2D hit = new RaycastHit2D();
				hit.m_Collider = c;
				if (Shape2D.Overlap(shape, target))
				{
					Vector2 p = target.ClosestPoint(origin);
					hit.m_Point = p;
					hit.m_Normal = (origin - p).sqrMagnitude > 0f ? (origin - p).normalized : -dir;
					hit.m_Distance = 0f;
				}
				else
				{
					float t;
					Vector2 n;
					// The grown box keeps square corners, so a circle or box sweep passing near a
					// box corner reports a hit that Unity's rounded sweep would miss or place
					// later.
					if (distance <= 0f || !target.Grown(sweepRadius).Raycast(origin, dir, distance, out t, out n))
						continue;
					Vector2 centroid = origin + dir * t;
					hit.m_Point = sweepRadius > 0f ? target.ClosestPoint(centroid) : centroid;
					hit.m_Normal = n;
					hit.m_Distance = t;
				}
				hits.Add(hit);
			}
			// Stable: equal distances keep the collider order.
			List<RaycastHit2D> sorted = new List<RaycastHit2D>(hits.Count);
			foreach (RaycastHit2D h in hits)
			{
				int i = sorted.Count;
				while (i > 0 && sorted[i - 1].m_Distance > h.m_Distance)
					i--;
				sorted.Insert(i, h);
			}
			return sorted;
		}

		static int Fill(List<RaycastHit2D> hits, RaycastHit2D[] results)
		{
			int n = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < n; i++)
				results[i] = hits[i];
			return n;
		}

		static RaycastHit2D First(List<RaycastHit2D> hits) { return hits.Count > 0 ? hits[0] : new RaycastHit2D(); }

		static Shape2D BoxShape(Vector2 origin, Vector2 size, float angle)
		{
			float rad = angle * Mathf.Deg2Rad;
			return Shape2D.Box(origin, new Vector2(Math.Abs(size.x) * 0.5f, Math.Abs(size.y) * 0.5f), new Vector2((float)Math.Cos(rad), (float)Math.Sin(rad)));
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return Cast(Shape2D.Circle(origin, 0f), direction, distance, layerMask, minDepth, maxDepth).ToArray();
		}

		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return Fill(Cast(Shape2D.Circle(origin, 0f), direction, distance, layerMask, minDepth, maxDepth), results);
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return Cast(Shape2D.Circle(origin, radius), direction, distance, layerMask, minDepth, maxDepth).ToArray();
		}

		public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return Fill(Cast(Shape2D.Circle(origin, radius), direction, distance, layerMask, minDepth, maxDepth), results);
		}

		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return Cast(BoxShape(origin, size, angle), direction, distance, layerMask, minDepth, maxDepth).ToArray();
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return First(Cast(Shape2D.Circle(point, 0f), Vector2.zero, 0f, layerMask, minDepth, maxDepth)).collider;
		}
	}
}
