// Stand-in geometry for Unity's physics queries: a world-space box or capsule (a sphere is a capsule of no length).
using System;

namespace UnityEngine
{
	struct Shape
	{
		public bool box;
		public Vector3 min, max;   // box corners
		public Vector3 a, b;       // capsule segment
		public float r;            // capsule radius
		public Vector3 boundsMin, boundsMax;

		public static Shape Box(Vector3 min, Vector3 max)
		{
			Shape s = new Shape();
			s.box = true;
			s.min = s.boundsMin = min;
			s.max = s.boundsMax = max;
			return s;
		}

		public static Shape Capsule(Vector3 a, Vector3 b, float r)
		{
			Shape s = new Shape();
			s.a = a;
			s.b = b;
			s.r = r;
			s.boundsMin = new Vector3(Math.Min(a.x, b.x) - r, Math.Min(a.y, b.y) - r, Math.Min(a.z, b.z) - r);
			s.boundsMax = new Vector3(Math.Max(a.x, b.x) + r, Math.Max(a.y, b.y) + r, Math.Max(a.z, b.z) + r);
			return s;
		}

		public Vector3 centre { get { return box ? (min + max) * 0.5f : (a + b) * 0.5f; } }

		public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len = ab.sqrMagnitude;
			if (len < 1e-12f) return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
		}

		// Nearest point of the shape to p (p itself when inside).
		public Vector3 Closest(Vector3 p)
		{
			if (box) return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
			Vector3 c = ClosestOnSegment(a, b, p);
			Vector3 d = p - c;
			float m = d.magnitude;
			return m <= r ? p : c + d / m * r;
		}

		// Distance from p to the shape, 0 inside it.
		public float Distance(Vector3 p) { return (p - Closest(p)).magnitude; }

		// Distance from the segment pq to the shape, 0 when they meet. Off a box, the nearest point is at an end of
		// the segment or on one of the box's edges.
		public float Distance(Vector3 p, Vector3 q)
		{
			if (!box) return Math.Max(0f, SegmentDistance(p, q, a, b) - r);
			float t;
			if (Distance(p) <= 0f || Clip(p, q - p, 1f, out t)) return 0f;
			float best = Math.Min(Distance(p), Distance(q));
			for (int axis = 0; axis < 3; axis++)
			{
				for (int k = 0; k < 4; k++)
				{
					Vector3 e0, e1;
					Edge(axis, k, out e0, out e1);
					best = Math.Min(best, SegmentDistance(p, q, e0, e1));
				}
			}
			return best;
		}

		// One of the four edges of the box that run along axis.
		void Edge(int axis, int k, out Vector3 e0, out Vector3 e1)
		{
			int i = (axis + 1) % 3, j = (axis + 2) % 3;
			e0 = min;
			e0[i] = (k & 1) == 0 ? min[i] : max[i];
			e0[j] = (k & 2) == 0 ? min[j] : max[j];
			e1 = e0;
			e1[axis] = max[axis];
		}

		public static float SegmentDistance(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, w = p1 - p2;
			float aa = Vector3.Dot(d1, d1), ee = Vector3.Dot(d2, d2), ff = Vector3.Dot(d2, w);
			float s, t;
			if (aa < 1e-12f && ee < 1e-12f) return w.magnitude;
			if (aa < 1e-12f)
			{
				s = 0f;
				t = Mathf.Clamp01(ff / ee);
			}
			else
			{
				float cc = Vector3.Dot(d1, w);
				if (ee < 1e-12f)
				{
					t = 0f;
					s = Mathf.Clamp01(-cc / aa);
				}
				else
				{
					float bb = Vector3.Dot(d1, d2);
					float denom = aa * ee - bb * bb;
					s = denom > 1e-12f ? Mathf.Clamp01((bb * ff - cc * ee) / denom) : 0f;
					t = (bb * s + ff) / ee;
					if (t < 0f)
					{
						t = 0f;
						s = Mathf.Clamp01(-cc / aa);
					}
					else if (t > 1f)
					{
						t = 1f;
						s = Mathf.Clamp01((bb - cc) / aa);
					}
				}
			}
			return ((p1 + d1 * s) - (p2 + d2 * t)).magnitude;
		}

		public static bool Overlap(Shape x, Shape y)
		{
			if (x.box && y.box)
				return x.min.x <= y.max.x && y.min.x <= x.max.x && x.min.y <= y.max.y && y.min.y <= x.max.y && x.min.z <= y.max.z && y.min.z <= x.max.z;
			if (x.box) return x.Distance(y.a, y.b) <= y.r;
			return y.Distance(x.a, x.b) <= x.r;
		}

		public static bool BoundsOverlap(Vector3 min1, Vector3 max1, Vector3 min2, Vector3 max2)
		{
			return min1.x <= max2.x && min2.x <= max1.x && min1.y <= max2.y && min2.y <= max1.y && min1.z <= max2.z && min2.z <= max1.z;
		}

		// First hit of the ray o + t d (d of length 1) within maxDistance; a ray starting inside misses.
		public bool Ray(Vector3 o, Vector3 d, float maxDistance, out float hitT)
		{
			hitT = 0f;
			if (Distance(o) <= 0f) return false;
			float best = float.PositiveInfinity;
			if (box)
			{
				if (Clip(o, d, float.PositiveInfinity, out best)) best = Math.Max(0f, best);
				else best = float.PositiveInfinity;
			}
			else CapsuleEntry(o, d, a, b, r, ref best);
			if (best > maxDistance) return false;
			hitT = best;
			return true;
		}

		// First t in [0, end] where o + t d is in the box.
		bool Clip(Vector3 o, Vector3 d, float end, out float entry)
		{
			float tNear = 0f, tFar = end;
			entry = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				tNear = Math.Max(tNear, t1);
				tFar = Math.Min(tFar, t2);
				if (tNear > tFar) return false;
			}
			entry = tNear;
			return true;
		}

		// First point where a sphere of radius sr moving from o along d (length 1) touches the shape, within
		// maxDistance; a sphere touching it at the start misses.
		public bool SphereSweep(Vector3 o, Vector3 d, float sr, float maxDistance, out float hitT)
		{
			hitT = 0f;
			if (Distance(o) <= sr) return false;
			float best = float.PositiveInfinity;
			if (!box) CapsuleEntry(o, d, a, b, r + sr, ref best);
			else
			{
				// The box grown by sr: three slabs for the faces, capsules round the edges.
				for (int axis = 0; axis < 3; axis++)
				{
					Shape slab = Box(min, max);
					slab.min[axis] -= sr;
					slab.max[axis] += sr;
					float t;
					if (slab.Clip(o, d, float.PositiveInfinity, out t) && t < best) best = t;
					for (int k = 0; k < 4; k++)
					{
						Vector3 e0, e1;
						Edge(axis, k, out e0, out e1);
						CapsuleEntry(o, d, e0, e1, sr, ref best);
					}
				}
			}
			if (best > maxDistance) return false;
			hitT = best;
			return true;
		}

		static void CapsuleEntry(Vector3 o, Vector3 d, Vector3 ca, Vector3 cb, float cr, ref float best)
		{
			SphereEntry(o, d, ca, cr, ref best);
			SphereEntry(o, d, cb, cr, ref best);
			Vector3 axis = cb - ca;
			float len = axis.magnitude;
			if (len <= 1e-6f) return;
			Vector3 u = axis / len, oc = o - ca;
			Vector3 dp = d - u * Vector3.Dot(d, u), op = oc - u * Vector3.Dot(oc, u);
			float qa = Vector3.Dot(dp, dp), qb = 2f * Vector3.Dot(op, dp), qc = Vector3.Dot(op, op) - cr * cr;
			float disc = qb * qb - 4f * qa * qc;
			if (qa <= 1e-12f || disc < 0f) return;
			float t = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
			float along = Vector3.Dot(oc + d * t, u);
			if (t >= 0f && along >= 0f && along <= len && t < best) best = t;
		}

		static void SphereEntry(Vector3 o, Vector3 d, Vector3 c, float cr, ref float best)
		{
			Vector3 oc = o - c;
			float qb = Vector3.Dot(oc, d), qc = Vector3.Dot(oc, oc) - cr * cr;
			float disc = qb * qb - qc;
			if (disc < 0f) return;
			float t = -qb - (float)Math.Sqrt(disc);
			if (t >= 0f && t < best) best = t;
		}
	}
}
