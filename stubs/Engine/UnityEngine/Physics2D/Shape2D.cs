// Part of the Physics2D stand-in: the world-space shape of a 2D collider (a circle or a turned box) and its tests.
using System;

namespace UnityEngine
{
	internal struct Shape2D
	{
		public bool isBox;
		public Vector2 center;
		public float radius;   // circle
		public Vector2 half;   // box half size along its axes
		public Vector2 axisX;  // box axes (unit length)
		public Vector2 axisY;

		public static Shape2D Circle(Vector2 center, float radius)
		{
			Shape2D s = new Shape2D();
			s.center = center;
			s.radius = radius;
			return s;
		}

		public static Shape2D Box(Vector2 center, Vector2 half, Vector2 axisX)
		{
			Shape2D s = new Shape2D();
			s.isBox = true;
			s.center = center;
			s.half = half;
			s.axisX = axisX;
			s.axisY = new Vector2(-axisX.y, axisX.x);
			return s;
		}

		// Half size of the axis-aligned box around the shape.
		public Vector2 Extents()
		{
			if (!isBox)
				return new Vector2(radius, radius);
			return new Vector2(half.x * Math.Abs(axisX.x) + half.y * Math.Abs(axisY.x), half.x * Math.Abs(axisX.y) + half.y * Math.Abs(axisY.y));
		}

		public bool Contains(Vector2 p)
		{
			Vector2 d = p - center;
			if (!isBox)
				return d.sqrMagnitude <= radius * radius;
			return Math.Abs(Vector2.Dot(d, axisX)) <= half.x && Math.Abs(Vector2.Dot(d, axisY)) <= half.y;
		}

		// The point of the shape nearest to p (p itself when inside).
		public Vector2 ClosestPoint(Vector2 p)
		{
			Vector2 d = p - center;
			if (!isBox)
			{
				float mag = d.magnitude;
				if (mag <= radius)
					return p;
				return center + d * (radius / mag);
			}
			float lx = Mathf.Clamp(Vector2.Dot(d, axisX), -half.x, half.x);
			float ly = Mathf.Clamp(Vector2.Dot(d, axisY), -half.y, half.y);
			return center + axisX * lx + axisY * ly;
		}

		// Half length of the shape projected on a unit axis.
		float ProjectedRadius(Vector2 n)
		{
			if (!isBox)
				return radius;
			return half.x * Math.Abs(Vector2.Dot(axisX, n)) + half.y * Math.Abs(Vector2.Dot(axisY, n));
		}

		public static bool Overlap(Shape2D a, Shape2D b)
		{
			if (!a.isBox && !b.isBox)
			{
				float r = a.radius + b.radius;
				return (a.center - b.center).sqrMagnitude <= r * r;
			}
			if (!a.isBox)
				return (b.ClosestPoint(a.center) - a.center).sqrMagnitude <= a.radius * a.radius;
			if (!b.isBox)
				return (a.ClosestPoint(b.center) - b.center).sqrMagnitude <= b.radius * b.radius;
			Vector2 d = b.center - a.center;
			foreach (Vector2 n in new Vector2[] { a.axisX, a.axisY, b.axisX, b.axisY })
				if (Math.Abs(Vector2.Dot(d, n)) > a.ProjectedRadius(n) + b.ProjectedRadius(n))
					return false;
			return true;
		}

		// The shape grown by r on every side (a box keeps square corners).
		public Shape2D Grown(float r)
		{
			Shape2D s = this;
			if (isBox)
				s.half = new Vector2(half.x + r, half.y + r);
			else
				s.radius = radius + r;
			return s;
		}

		// Ray from origin along the unit direction dir, up to maxDistance: the entry distance and the surface normal there.
		// A ray starting inside hits at distance 0 with the normal against the ray.
		public bool Raycast(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
		{
			distance = 0f;
			normal = -dir;
			if (Contains(origin))
				return true;
			if (dir.sqrMagnitude == 0f)
				return false;
			Vector2 m = origin - center;
			if (!isBox)
			{
				float b = Vector2.Dot(m, dir);
				float c = m.sqrMagnitude - radius * radius;
				if (b > 0f)
					return false;
				float disc = b * b - c;
				if (disc < 0f)
					return false;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0f)
					t = 0f;
				if (t > maxDistance)
					return false;
				distance = t;
				normal = (origin + dir * t - center).normalized;
				return true;
			}
			Vector2 o = new Vector2(Vector2.Dot(m, axisX), Vector2.Dot(m, axisY));
			Vector2 d = new Vector2(Vector2.Dot(dir, axisX), Vector2.Dot(dir, axisY));
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector2 n = Vector2.zero;
			for (int i = 0; i < 2; i++)
			{
				float oi = o[i], di = d[i], hi = half[i];
				if (Math.Abs(di) < 1e-12f)
				{
					if (Math.Abs(oi) > hi)
						return false;
					continue;
				}
				float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
				float sign = -1f;
				if (t1 > t2)
				{
					float tmp = t1; t1 = t2; t2 = tmp;
					sign = 1f;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					n = (i == 0 ? axisX : axisY) * sign;
				}
				if (t2 < tMax)
					tMax = t2;
				if (tMin > tMax)
					return false;
			}
			if (tMax < 0f || tMin > maxDistance)
				return false;
			distance = Math.Max(tMin, 0f);
			normal = n;
			return true;
		}
	}
}
