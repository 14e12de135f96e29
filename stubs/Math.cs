// Stand-in for the Unity engine (UnityEngine): vectors, rotations, colours, Mathf and Random,
// with only the members the game's scripts use.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		/// <summary>
		/// Normalizes any non-zero length; Unity sets a vector shorter than a tiny epsilon to zero
		/// instead.
		/// </summary>
		public void Normalize () { float m = Mathf.Sqrt (sqrMagnitude); if (m > 0) { x /= m; y /= m; } }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public float magnitude { get { return Mathf.Sqrt (x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m == 0) return target;
			return current + d * (maxDistanceDelta / m);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			float m = axis.magnitude;
			float h = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin (h) / m;
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (h));
		}

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler (float x, float y, float z) {
			return AngleAxis (y, new Vector3 (0, 1, 0)) * AngleAxis (x, new Vector3 (1, 0, 0)) * AngleAxis (z, new Vector3 (0, 0, 1));
		}
		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }

		public Vector3 eulerAngles {
			get {
				float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				float ex = (float)Math.Asin (Math.Clamp (-m12, -1f, 1f));
				return new Vector3 (Wrap (ex), Wrap ((float)Math.Atan2 (m02, m22)), Wrap ((float)Math.Atan2 (m10, m11)));
			}
		}
		static float Wrap (float rad) { float d = rad * Mathf.Rad2Deg; return d < 0 ? d + 360 : d; }

		public Quaternion inverse { get { return new Quaternion (-x, -y, -z, w); } }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * q.inverse;
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color red { get { return new Color (1, 0, 0); } }
		public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f); } }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		/// <summary>
		/// System.Math.Clamp throws when min is above max, unlike Unity's Mathf.Clamp, which does
		/// not check the bounds.
		/// </summary>
		public static float Clamp (float v, float min, float max) { return Math.Clamp (v, min, max); }
		/// <summary>
		/// Same for ints: min above max throws here.
		/// </summary>
		public static int Clamp (int v, int min, int max) { return Math.Clamp (v, min, max); }
		public static int Max (int a, int b) { return Math.Max (a, b); }
		public static int Min (int a, int b) { return Math.Min (a, b); }
		public static int CeilToInt (float f) { return (int)Math.Ceiling (f); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
	}

	public static class Random {
		static System.Random rng = new System.Random ();
		// The upper bound is left out for ints and kept for floats, as in Unity.
		public static int Range (int min, int max) { return max <= min ? min : rng.Next (min, max); }
		public static float Range (float min, float max) { return min + (float)rng.NextDouble () * (max - min); }
		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do v = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f)); while (v.magnitude > 1);
				return v;
			}
		}
	}
}
