// Stand-in for the Unity engine: vectors, rotations, colours, curves and random numbers.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		/// <summary>
		/// In this stub, any index other than 0 or 1 reads or writes z. Unity throws an
		/// IndexOutOfRangeException for an index outside 0 to 2.
		/// </summary>
		public float this[int i] {
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized {
			get { float m = magnitude; return m > 1e-5f ? this / m : zero; }
		}

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Angle(Vector3 a, Vector3 b)
		{
			float m = a.magnitude * b.magnitude;
			if (m < 1e-10f) return 0;
			return (float)Math.Acos(Mathf.Clamp(Dot(a, b) / m, -1, 1)) * Mathf.Rad2Deg;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		internal N.Vector3 ToNumerics() { return new N.Vector3(x, y, z); }

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		N.Quaternion Q { get { return new N.Quaternion(x, y, z, w); } }
		static Quaternion From(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			if (axis.sqrMagnitude < 1e-10f) return identity;
			return From(N.Quaternion.CreateFromAxisAngle(axis.normalized.ToNumerics(), angle * Mathf.Deg2Rad));
		}

		// Unity turns about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
				float ex, ey, ez;
				if (Math.Abs(f.y) < 0.9999f) {
					ex = (float)Math.Asin(-f.y);
					ey = (float)Math.Atan2(f.x, f.z);
					ez = (float)Math.Atan2(r.y, u.y);
				} else {
					ex = f.y < 0 ? Mathf.PI / 2 : -Mathf.PI / 2;
					ey = (float)Math.Atan2(-r.z, r.x);
					ez = 0;
				}
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
		}

		static float Wrap(float a) { a %= 360; return a < 0 ? a + 360 : a; }

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			if (forward.sqrMagnitude < 1e-10f) return identity;
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(up, f).normalized;
			if (r.sqrMagnitude < 0.5f) r = Vector3.Cross(Vector3.forward, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			var m = new N.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1);
			return From(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
		}

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 axis = Vector3.Cross(from, to);
			float angle = Vector3.Angle(from, to);
			if (axis.sqrMagnitude < 1e-10f) {
				if (angle < 90) return identity;
				axis = Vector3.Cross(from, Vector3.right);
				if (axis.sqrMagnitude < 1e-10f) axis = Vector3.Cross(from, Vector3.up);
			}
			return AngleAxis(angle, axis);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return From(N.Quaternion.Slerp(a.Q, b.Q, Mathf.Clamp01(t)));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			return From(N.Quaternion.Normalize(N.Quaternion.Lerp(a.Q, b.Q, Mathf.Clamp01(t))));
		}

		public static Quaternion Inverse(Quaternion q) { return From(N.Quaternion.Inverse(q.Q)); }

		public static Quaternion operator *(Quaternion a, Quaternion b) { return From(N.Quaternion.Multiply(a.Q, b.Q)); }

		// The rotation matrix times v: its diagonal keeps a turned unit axis within 1.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x = q.x, y = q.y, z = q.z, w = q.w;
			return new Vector3(
				(1 - 2 * (y * y + z * z)) * v.x + 2 * (x * y - w * z) * v.y + 2 * (x * z + w * y) * v.z,
				2 * (x * y + w * z) * v.x + (1 - 2 * (x * x + z * z)) * v.y + 2 * (y * z - w * x) * v.z,
				2 * (x * z - w * y) * v.x + 2 * (y * z + w * x) * v.y + (1 - 2 * (x * x + y * y)) * v.z);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float LerpAngle(float a, float b, float t)
		{
			float d = (b - a) % 360;
			if (d > 180) d -= 360;
			if (d < -180) d += 360;
			return a + d * Clamp01(t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color green { get { return new Color(0, 1, 0); } }

		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>
		/// NextDouble stays below 1, so in this stub the result never reaches max. Unity's float
		/// Range includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

		// The top is left out, as in Unity.
		public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }

		public static Vector3 onUnitSphere {
			get {
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				while (v.sqrMagnitude > 1 || v.sqrMagnitude < 1e-4f);
				return v.normalized;
			}
		}
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Evaluate runs straight between the keys, held flat past either end.
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float t)
		{
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (t <= keys[i].time) {
					Keyframe a = keys[i - 1], b = keys[i];
					// This stub interpolates in straight lines. Unity uses the keys' tangents,
					// which are 0 for Keyframe(time, value). For keys (0,0) and (1,1) at t 0.25,
					// this stub gives 0.25 while Unity gives 0.15625.
					return Mathf.Lerp(a.value, b.value, (t - a.time) / (b.time - a.time));
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	// Colours given as keys evenly spaced from 0 to 1.
	public class Gradient
	{
		public Color[] colors;

		public Gradient(params Color[] colors) { this.colors = colors; }

		public Color Evaluate(float t)
		{
			if (colors.Length == 1) return colors[0];
			float f = Mathf.Clamp01(t) * (colors.Length - 1);
			int i = Math.Min((int)f, colors.Length - 2);
			return Color.Lerp(colors[i], colors[i + 1], f - i);
		}
	}
}
