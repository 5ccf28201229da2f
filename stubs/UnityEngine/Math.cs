// A plain stand-in for the Unity engine, so that the scripts run here: its math, handed on to System.Numerics.
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	/// <summary>
	/// There is no == operator here, unlike Unity's Vector3, whose == allows a small tolerance;
	/// values here compare by exact fields.
	/// </summary>
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) {}
		internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.n + b.n); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.n - b.n); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.n * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.n / d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(N.Vector3.Lerp(a.n, b.n, Mathf.Clamp01(t))); }
		public static float Distance(Vector3 a, Vector3 b) { return N.Vector3.Distance(a.n, b.n); }

		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		internal N.Quaternion q;

		public static Quaternion identity { get { return new Quaternion { q = N.Quaternion.Identity }; } }

		// Degrees, applied about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point) { return new Vector3(N.Vector3.Transform(point.n, rotation.q)); }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { q = a.q * b.q }; }
	}

	public struct Matrix4x4 {
		internal N.Matrix4x4 m;

		public static Matrix4x4 identity { get { return new Matrix4x4 { m = N.Matrix4x4.Identity }; } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			return new Matrix4x4 { m = N.Matrix4x4.CreateScale(s.n) * N.Matrix4x4.CreateFromQuaternion(q.q) * N.Matrix4x4.CreateTranslation(pos.n) };
		}

		public Vector3 MultiplyPoint(Vector3 point) { return new Vector3(N.Vector3.Transform(point.n, m)); }
	}

	public static class Mathf {
		internal const float Deg2Rad = System.MathF.PI / 180;

		public static float Clamp01(float value) { return System.Math.Clamp(value, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Repeat(float t, float length) { return t - System.MathF.Floor(t / length) * length; }
	}

	public struct Color {
		public float r, g, b, a;
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
}
