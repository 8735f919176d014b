// Stand-in for UnityEngine.Color: an RGBA float color value type with Unity's named colors and operators.
using System;

namespace UnityEngine
{
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1f; }

		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
		public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color HSVToRGB(float H, float S, float V, bool hdr)
		{
			Color retval = white;
			if (S == 0f)
			{
				retval.r = V; retval.g = V; retval.b = V;
			}
			else if (V == 0f)
			{
				retval.r = 0f; retval.g = 0f; retval.b = 0f;
			}
			else
			{
				float t_S = S, t_V = V, h_to_floor = H * 6.0f;
				int temp = (int)Math.Floor(h_to_floor);
				float t = h_to_floor - temp;
				float var_1 = t_V * (1 - t_S);
				float var_2 = t_V * (1 - t_S * t);
				float var_3 = t_V * (1 - t_S * (1 - t));
				switch (temp)
				{
					case 0: retval.r = t_V; retval.g = var_3; retval.b = var_1; break;
					case 1: retval.r = var_2; retval.g = t_V; retval.b = var_1; break;
					case 2: retval.r = var_1; retval.g = t_V; retval.b = var_3; break;
					case 3: retval.r = var_1; retval.g = var_2; retval.b = t_V; break;
					case 4: retval.r = var_3; retval.g = var_1; retval.b = t_V; break;
					case 5: retval.r = t_V; retval.g = var_1; retval.b = var_2; break;
					case 6: retval.r = t_V; retval.g = var_3; retval.b = var_1; break;
					case -1: retval.r = t_V; retval.g = var_1; retval.b = var_2; break;
				}
				if (!hdr)
				{
					retval.r = Mathf.Clamp01(retval.r);
					retval.g = Mathf.Clamp01(retval.g);
					retval.b = Mathf.Clamp01(retval.b);
				}
			}
			return retval;
		}

		public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
		public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
		public static Color operator *(Color a, float b) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); }
		public static Color operator *(float b, Color a) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); }
		public static Color operator /(Color a, float b) { return new Color(a.r / b, a.g / b, a.b / b, a.a / b); }

		// Unity compares colors as Vector4s: equal when the squared distance is below 1e-10.
		public static bool operator ==(Color lhs, Color rhs)
		{
			float dr = lhs.r - rhs.r, dg = lhs.g - rhs.g, db = lhs.b - rhs.b, da = lhs.a - rhs.a;
			return dr * dr + dg * dg + db * db + da * da < 1e-5f * 1e-5f;
		}

		public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }

		public override bool Equals(object other) { return other is Color && Equals((Color)other); }
		public bool Equals(Color other) { return r == other.r && g == other.g && b == other.b && a == other.a; }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}
}
