// Stand-in for the Unity engine: vectors, rotations, matrices, rectangles, colours and random numbers.
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		// As in the engine, vectors closer than 1e-5 count as equal.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDelta || m == 0 ? target : current + d / m * maxDelta;
		}
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		static Quaternion Axis(Vector3 a, float deg) {
			float h = deg * Mathf.Deg2Rad / 2, s = (float)Math.Sin(h);
			return new Quaternion(a.x * s, a.y * s, a.z * s, (float)Math.Cos(h));
		}
		// The engine turns about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) {
			return Axis(Vector3.up, y) * Axis(Vector3.right, x) * Axis(Vector3.forward, z);
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
				float ex = (float)Math.Asin(Mathf.Clamp(-f.y, -1, 1)) * Mathf.Rad2Deg, ey, ez;
				if (Math.Abs(f.y) < 0.9999f) {
					ey = (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg;
					ez = (float)Math.Atan2(r.y, u.y) * Mathf.Rad2Deg;
				} else {
					ey = (float)Math.Atan2(-r.z, r.x) * Mathf.Rad2Deg;
					ez = 0;
				}
				return new Vector3(Repeat(ex), Repeat(ey), Repeat(ez));
			}
		}
		static float Repeat(float a) { a %= 360; return a < 0 ? a + 360 : a; }

		public static Quaternion LookRotation(Vector3 forward) {
			Vector3 f = forward.normalized;
			float yaw = (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg;
			float pitch = -(float)Math.Asin(Mathf.Clamp(f.y, -1, 1)) * Mathf.Rad2Deg;
			return Euler(pitch, yaw, 0);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public struct Matrix4x4 {
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23;
		public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); } }
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			Vector3 c0 = q * Vector3.right * s.x, c1 = q * Vector3.up * s.y, c2 = q * Vector3.forward * s.z;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = c0.x; m.m10 = c0.y; m.m20 = c0.z;
			m.m01 = c1.x; m.m11 = c1.y; m.m21 = c1.z;
			m.m02 = c2.x; m.m12 = c2.y; m.m22 = c2.z;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
			return m;
		}
		public Vector3 MultiplyPoint(Vector3 p) {
			return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", x, y, width, height); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color cyan { get { return new Color(0, 1, 1); } }
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct Plane {
		Vector3 normal; float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
		public bool Raycast(Ray ray, out float enter) {
			float d = Vector3.Dot(ray.direction, normal);
			if (Math.Abs(d) < 1e-6f) { enter = 0; return false; }
			enter = -(Vector3.Dot(ray.origin, normal) + distance) / d;
			return enter > 0;
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		public static float MoveTowards(float current, float target, float maxDelta) {
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	}

	public static class Random {
		static System.Random rng = new System.Random();
		public static int seed { set { rng = new System.Random(value); } }
		public static float value { get { return (float)rng.NextDouble(); } }
		// The upper bound is excluded; an empty range gives min.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
