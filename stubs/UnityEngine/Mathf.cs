// Stand-in for Unity's Mathf, Color and Random.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0f; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public static Color operator *(Color x, Color y) { return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }
		/// <summary>
		/// Components are compared exactly in this stub; Unity's Color equality allows a tiny
		/// tolerance.
		/// </summary>
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }

		public override bool Equals(object other) { return other is Color && this == (Color)other; }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Random
	{
		/// <summary>
		/// Numbers come from System.Random, so a given seed yields a different sequence than in
		/// Unity.
		/// </summary>
		static System.Random rng = new System.Random(0);
		static int _seed;

		// Setting the seed restarts the sequence; Engine.Reset sets it back to 0.
		public static int seed
		{
			get { return _seed; }
			set { _seed = value; rng = new System.Random(value); }
		}

		// Upper bound excluded; an empty range gives min.
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }

		// Both bounds included.
		public static float Range(float min, float max)
		{
			double t = rng.Next(0, (1 << 24) + 1) / (double)(1 << 24);
			return (float)(min + (max - min) * t);
		}
	}
}
