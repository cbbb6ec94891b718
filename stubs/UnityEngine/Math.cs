// Stand-in for UnityEngine's math types (vectors, quaternion, Mathf, Random, Rect, Color, Matrix4x4, AnimationCurve): real arithmetic.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }

		public Vector2 normalized {
			get {
				Vector2 v = this;
				v.Normalize();
				return v;
			}
		}

		public void Normalize() {
			float m = magnitude;
			if (m > 1e-5f) {
				x /= m;
				y /= m;
			} else {
				x = 0f;
				y = 0f;
			}
		}

		public static float Dot(Vector2 a, Vector2 b) {
			return a.x * b.x + a.y * b.y;
		}

		public static float Distance(Vector2 a, Vector2 b) {
			return (a - b).magnitude;
		}

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) {
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

		/// <summary>
		/// Equals here goes through the tolerant == operator, so two vectors whose difference has a
		/// squared length under 1e-10 count as equal. Unity's Equals compares each component
		/// exactly, and only its == is tolerant.
		/// </summary>
		public override bool Equals(object other) { return other is Vector2 && this == (Vector2)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0f) {
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public Vector3 normalized {
			get {
				float m = magnitude;
				if (m > 1e-5f) {
					return this / m;
				}
				return zero;
			}
		}

		public void Normalize() {
			this = normalized;
		}

		public static float Dot(Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		internal static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		/// <summary>
		/// As with Vector2, Equals reuses the tolerant == here, unlike Unity's exact comparison of
		/// each component.
		/// </summary>
		public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector4 {
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Vector4 one { get { return new Vector4(1f, 1f, 1f, 1f); } }

		public static Vector4 operator -(Vector4 a, Vector4 b) { return new Vector4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w); }
		public static Vector4 operator *(Vector4 a, float d) { return new Vector4(a.x * d, a.y * d, a.z * d, a.w * d); }

		public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0f); }

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		// Rotation about z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Inverse(Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		static float Dot(Quaternion a, Quaternion b) {
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public Vector3 eulerAngles {
			get {
				// Matrix entries of this rotation, read back for the z-x-y order of Euler.
				float r00 = 1f - 2f * (y * y + z * z);
				float r01 = 2f * (x * y - w * z);
				float r02 = 2f * (x * z + w * y);
				float r10 = 2f * (x * y + w * z);
				float r11 = 1f - 2f * (x * x + z * z);
				float r12 = 2f * (y * z - w * x);
				float r22 = 1f - 2f * (x * x + y * y);
				float sx = Mathf.Clamp(-r12, -1f, 1f);
				float ax = (float)Math.Asin(sx);
				float ay, az;
				if (Math.Abs(sx) < 0.99999f) {
					ay = (float)Math.Atan2(r02, r22);
					az = (float)Math.Atan2(r10, r11);
				} else if (sx > 0f) {
					ay = (float)Math.Atan2(r01, r00);
					az = 0f;
				} else {
					ay = (float)Math.Atan2(-r01, r00);
					az = 0f;
				}
				return new Vector3(Wrap(ax * Mathf.Rad2Deg), Wrap(ay * Mathf.Rad2Deg), Wrap(az * Mathf.Rad2Deg));
			}
		}

		static float Wrap(float degrees) {
			degrees %= 360f;
			if (degrees < 0f) {
				degrees += 360f;
			}
			return degrees;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			// v' = v + 2w(u x v) + 2u x (u x v), u the vector part of q.
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		/// <summary>
		/// This stub compares the absolute value of the dot product, so q and -q (the same
		/// rotation) compare equal. Unity's == uses the signed dot product, so there a quaternion
		/// and its negation are not equal.
		/// </summary>
		public static bool operator ==(Quaternion a, Quaternion b) { return Math.Abs(Dot(a, b)) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		/// <summary>
		/// Equals uses the same tolerant test here, where Unity's Equals compares the four
		/// components exactly.
		/// </summary>
		public override bool Equals(object other) { return other is Quaternion && this == (Quaternion)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	// Column-major 4x4 matrix; only built from a position, rotation and scale.
	public struct Matrix4x4 {
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			Vector3 cx = q * new Vector3(s.x, 0f, 0f);
			Vector3 cy = q * new Vector3(0f, s.y, 0f);
			Vector3 cz = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = cx.x; m.m01 = cy.x; m.m02 = cz.x; m.m03 = pos.x;
			m.m10 = cx.y; m.m11 = cy.y; m.m12 = cz.y; m.m13 = pos.y;
			m.m20 = cx.z; m.m21 = cy.z; m.m22 = cz.z; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Log10(float f) { return (float)Math.Log10(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static float Max(float a, float b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max) {
			if (value < min) {
				return min;
			}
			if (value > max) {
				return max;
			}
			return value;
		}

		internal static float Clamp01(float value) {
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp01(t);
		}

		public static float InverseLerp(float a, float b, float value) {
			if (a == b) {
				return 0f;
			}
			return Clamp01((value - a) / (b - a));
		}

		public static float SmoothStep(float from, float to, float t) {
			t = Clamp01(t);
			t = t * t * (3f - 2f * t);
			return from + (to - from) * t;
		}

		public static bool Approximately(float a, float b) {
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
		}

		// Shortest signed difference from current to target, in degrees (-180..180].
		public static float DeltaAngle(float current, float target) {
			float d = (target - current) % 360f;
			if (d < 0f) {
				d += 360f;
			}
			if (d > 180f) {
				d -= 360f;
			}
			return d;
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();

		/// <summary>
		/// NextDouble never returns 1, so value lies in [0, 1) and the float Range below never
		/// returns max. Unity documents both of them as able to return the upper end.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }

		public static float Range(float min, float max) {
			return min + (float)rng.NextDouble() * (max - min);
		}

		// max is excluded.
		public static int Range(int min, int max) {
			if (max <= min) {
				return min;
			}
			return rng.Next(min, max);
		}
	}

	public struct Rect {
		float mX;
		float mY;
		float mWidth;
		float mHeight;

		public Rect(float x, float y, float width, float height) {
			mX = x;
			mY = y;
			mWidth = width;
			mHeight = height;
		}

		public float x { get { return mX; } set { mX = value; } }
		public float y { get { return mY; } set { mY = value; } }
		public float width { get { return mWidth; } set { mWidth = value; } }
		public float height { get { return mHeight; } set { mHeight = value; } }

		// Moving an edge keeps the opposite edge in place.
		public float xMin { get { return mX; } set { float xMax = this.xMax; mX = value; mWidth = xMax - mX; } }
		public float yMin { get { return mY; } set { float yMax = this.yMax; mY = value; mHeight = yMax - mY; } }
		public float xMax { get { return mX + mWidth; } set { mWidth = value - mX; } }
		public float yMax { get { return mY + mHeight; } set { mHeight = value - mY; } }

		public Vector2 center {
			get { return new Vector2(mX + mWidth / 2f, mY + mHeight / 2f); }
			set { mX = value.x - mWidth / 2f; mY = value.y - mHeight / 2f; }
		}

		public static bool operator ==(Rect a, Rect b) { return a.mX == b.mX && a.mY == b.mY && a.mWidth == b.mWidth && a.mHeight == b.mHeight; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }

		public override bool Equals(object other) { return other is Rect && this == (Rect)other; }
		public override int GetHashCode() { return mX.GetHashCode() ^ (mWidth.GetHashCode() << 2) ^ (mY.GetHashCode() >> 2) ^ (mHeight.GetHashCode() >> 1); }

		public bool Contains(Vector2 point) {
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mX, mY, mWidth, mHeight); }
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f) {
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Keyframe {
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) {
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent) {
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	// Hermite curve through its keys; clamped to the first and last key outside them.
	[System.Serializable]
	public class AnimationCurve {
		Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = keys;
		}

		public float Evaluate(float time) {
			if (keys == null || keys.Length == 0) {
				return 0f;
			}
			if (time <= keys[0].time) {
				return keys[0].value;
			}
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time) {
				return last.value;
			}
			int i = 1;
			while (keys[i].time < time) {
				i++;
			}
			Keyframe k0 = keys[i - 1];
			Keyframe k1 = keys[i];
			float dt = k1.time - k0.time;
			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
