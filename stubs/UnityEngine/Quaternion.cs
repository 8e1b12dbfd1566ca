// Stand-in for Unity's Quaternion: rotations as unit quaternions, angles in degrees, Euler order z, x, y.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			if (axis == Vector3.zero) return identity;
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles
		{
			get
			{
				float m02 = 2f * (x * z + w * y), m12 = 2f * (y * z - w * x), m22 = 1f - 2f * (x * x + y * y);
				float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z);
				float m00 = 1f - 2f * (y * y + z * z), m20 = 2f * (x * z - w * y);
				double ax = Math.Asin(Mathf.Clamp(-m12, -1f, 1f));
				double ay, az;
				if (Math.Abs(m12) < 0.99999f)
				{
					ay = Math.Atan2(m02, m22);
					az = Math.Atan2(m10, m11);
				}
				else
				{
					ay = Math.Atan2(-m20, m00);
					az = 0;
				}
				return new Vector3(Wrap(ax), Wrap(ay), Wrap(az));
			}
		}

		static float Wrap(double radians)
		{
			float d = (float)(radians * Mathf.Rad2Deg) % 360f;
			return d < 0f ? d + 360f : d;
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			if (r == Vector3.zero) r = Vector3.Cross(Math.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			// Columns of the rotation matrix are r, u and f.
			return FromMatrix(r.x, u.x, f.x, r.y, u.y, f.y, r.z, u.z, f.z);
		}

		static Quaternion FromMatrix(float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22)
		{
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q;
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized, b = toDirection.normalized;
			if (a == Vector3.zero || b == Vector3.zero) return identity;
			float d = Vector3.Dot(a, b);
			if (d > 0.999999f) return identity;
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180f, axis);
			}
			return AngleAxis((float)Math.Acos(d) * Mathf.Rad2Deg, Vector3.Cross(a, b));
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n < 1e-12f) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		/// <summary>
		/// Comparing the absolute dot product makes q and -q equal here, while Unity's operator
		/// compares the signed dot product, so in Unity q and -q are not equal.
		/// </summary>
		public static bool operator ==(Quaternion a, Quaternion b) { return Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		/// <summary>
		/// This goes through the tolerant == operator, while Unity's Quaternion.Equals compares the
		/// four components exactly.
		/// </summary>
		public override bool Equals(object other) { return other is Quaternion && this == (Quaternion)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
