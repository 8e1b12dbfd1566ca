// Stand-in for Unity's Vector2 and Vector3 value types.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y; } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		/// <summary>
		/// The tolerance on the squared distance is 1e-9 here, which is looser than Unity's (1e-5
		/// squared, 1e-10).
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-9f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		/// <summary>
		/// This goes through the tolerant == operator, while Unity's Vector2.Equals compares the
		/// components exactly.
		/// </summary>
		public override bool Equals(object other) { return other is Vector2 && this == (Vector2)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float this[int i]
		{
			// Any index other than 0 or 1 reads or writes z here, while Unity throws
			// IndexOutOfRangeException for an index outside 0 to 2.
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return Normalize(this); } }
		public void Normalize() { this = Normalize(this); }
		public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }

		public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1e-5f ? v / m : zero; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, float.PositiveInfinity, Time.deltaTime);
		}

		// A critically damped spring towards target, with the velocity carried between calls.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			if (deltaTime <= 0f) return current;
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float k = omega * deltaTime;
			float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			Vector3 offset = current - target;
			float maxOffset = maxSpeed * smoothTime;
			if (offset.magnitude > maxOffset) offset = offset.normalized * maxOffset;
			Vector3 goal = current - offset;
			Vector3 temp = (currentVelocity + offset * omega) * deltaTime;
			currentVelocity = (currentVelocity - temp * omega) * decay;
			Vector3 result = goal + (offset + temp) * decay;
			// No overshoot past the goal.
			if (Dot(target - current, result - target) > 0f)
			{
				result = target;
				currentVelocity = (result - target) / deltaTime;
			}
			return result;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		/// <summary>
		/// As with Vector2, the 1e-9 tolerance is looser than Unity's 1e-10.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-9f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		/// <summary>
		/// This goes through the tolerant == operator, while Unity's Vector3.Equals compares x, y
		/// and z exactly.
		/// </summary>
		public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}
}
