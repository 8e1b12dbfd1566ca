// Stand-in for Unity's Physics queries and step: ray, capsule and sphere queries, trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 o, d;

		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }

		public Vector3 origin { get { return o; } }
		public Vector3 direction { get { return d; } }
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;
		internal Vector3 hitPoint;
		internal float hitDistance;

		public Collider collider { get { return hitCollider; } }
		public Vector3 point { get { return hitPoint; } set { hitPoint = value; } }
		public float distance { get { return hitDistance; } set { hitDistance = value; } }
	}

	public struct ContactPoint
	{
		internal Collider other;

		public Collider otherCollider { get { return other; } }
	}

	// What OnCollisionEnter gets: contacts[0].otherCollider is the collider touched.
	public class Collision
	{
		internal ContactPoint[] points;

		public ContactPoint[] contacts { get { return points; } }
	}

	public static class Physics
	{
		static HashSet<long> triggerPairs = new HashSet<long>();
		static HashSet<long> touchPairs = new HashSet<long>();

		internal static void ResetContacts()
		{
			triggerPairs.Clear();
			touchPairs.Clear();
		}

		static List<Collider> Active()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Engine.colliders)
				if (c.inWorld) list.Add(c);
			return list;
		}

		// ---- queries: nearest first among active, enabled colliders (triggers included) ----

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }
		// A collider the ray starts inside is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			List<RaycastHit> all = Hits(origin, direction, distance);
			hitInfo = all.Count > 0 ? all[0] : new RaycastHit();
			return all.Count > 0;
		}

		static List<RaycastHit> Hits(Vector3 origin, Vector3 direction, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return hits;
			foreach (Collider c in Active())
			{
				float t;
				Shape s = c.GetShape();
				if (!RayMeetsBounds(origin, d, distance, s.boundsMin, s.boundsMax) || !s.Ray(origin, d, distance, out t)) continue;
				RaycastHit h = new RaycastHit();
				h.hitCollider = c;
				h.hitDistance = t;
				h.hitPoint = origin + d * t;
				hits.Add(h);
			}
			hits.Sort((x, y) => x.hitDistance.CompareTo(y.hitDistance));
			return hits;
		}

		// Sweeps the capsule point1-point2 along direction. Colliders around point1 (the caster's own body) are
		// skipped; colliders the capsule already touches at the start come first, nearest to point1 first, at
		// distance 0; then those the sweep meets, by distance.
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (float.IsInfinity(distance)) distance = 1e6f;
			Vector3 axis = point2 - point1;
			float span = axis.magnitude;
			// Swept along its own axis, the capsule is one sphere moving from point1 over span + distance.
			bool along = span < 1e-4f || Vector3.Dot(axis / span, d) > 0.9999f;
			Vector3 lo = Corner(Math.Min, point1, point2, point1 + d * distance, point2 + d * distance) - Vector3.one * radius;
			Vector3 hi = Corner(Math.Max, point1, point2, point1 + d * distance, point2 + d * distance) + Vector3.one * radius;
			float bestKey = float.PositiveInfinity;
			foreach (Collider c in Active())
			{
				Shape s = c.GetShape();
				if (!Shape.BoundsOverlap(lo, hi, s.boundsMin, s.boundsMax)) continue;
				Vector3 grow = Vector3.one * radius;
				if (along && !RayMeetsBounds(point1, d, span + distance, s.boundsMin - grow, s.boundsMax + grow)) continue;
				if (s.Distance(point1) <= radius) continue;
				float key, at;
				Vector3 centre;
				if (along)
				{
					if (!s.SphereSweep(point1, d, radius, span + distance, out key)) continue;
					at = Math.Max(0f, key - span);
					centre = point1 + d * key;
				}
				else if (s.Distance(point1, point2) <= radius)
				{
					float u = FirstWithin(x => s.Distance(point1 + axis * x) - radius, 1f);
					key = u * span - span - 1f;
					at = 0f;
					centre = point1 + axis * u;
				}
				else
				{
					at = FirstWithin(t => s.Distance(point1 + d * t, point2 + d * t) - radius, distance);
					if (at < 0f) continue;
					key = at;
					centre = Shape.ClosestOnSegment(point1 + d * at, point2 + d * at, s.centre);
				}
				if (key >= bestKey) continue;
				bestKey = key;
				hitInfo.hitCollider = c;
				hitInfo.hitDistance = at;
				hitInfo.hitPoint = s.Closest(centre);
			}
			return hitInfo.hitCollider != null;
		}

		static bool RayMeetsBounds(Vector3 o, Vector3 d, float distance, Vector3 lo, Vector3 hi)
		{
			float near = 0f, far = distance;
			return Slab(o.x, d.x, lo.x, hi.x, ref near, ref far) && Slab(o.y, d.y, lo.y, hi.y, ref near, ref far) && Slab(o.z, d.z, lo.z, hi.z, ref near, ref far);
		}

		static bool Slab(float o, float d, float lo, float hi, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
			if (t1 > near) near = t1;
			if (t2 < far) far = t2;
			return near <= far;
		}

		static Vector3 Corner(Func<float, float, float> pick, Vector3 p, Vector3 q, Vector3 r, Vector3 s)
		{
			return new Vector3(pick(pick(p.x, q.x), pick(r.x, s.x)), pick(pick(p.y, q.y), pick(r.y, s.y)), pick(pick(p.z, q.z), pick(r.z, s.z)));
		}

		// Least x in [0, end] where the convex gap(x) reaches 0, or -1 when it never does.
		static float FirstWithin(Func<float, float> gap, float end)
		{
			float tolerance = Math.Max(1e-4f, end * 1e-5f);
			float lo = 0f, hi = end;
			while (hi - lo > tolerance)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (gap(m1) <= gap(m2)) hi = m2;
				else lo = m1;
			}
			float least = (lo + hi) * 0.5f;
			if (gap(least) > 1e-3f) return -1f;
			if (gap(0f) <= 0f) return 0f;
			float a = 0f, b = least;
			while (b - a > tolerance)
			{
				float m = (a + b) * 0.5f;
				if (gap(m) <= 0f) b = m;
				else a = m;
			}
			return b;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<KeyValuePair<float, Collider>> found = new List<KeyValuePair<float, Collider>>();
			foreach (Collider c in Active())
			{
				float dist = c.GetShape().Distance(position);
				if (dist <= radius) found.Add(new KeyValuePair<float, Collider>(dist, c));
			}
			found.Sort((x, y) => x.Key.CompareTo(y.Key));
			Collider[] result = new Collider[found.Count];
			for (int i = 0; i < result.Length; i++) result[i] = found[i].Value;
			return result;
		}

		// ---- the fixed step ----

		// Moves the bodies, then sends OnTriggerEnter (once) and OnTriggerStay (every step) for trigger overlaps,
		// and OnCollisionEnter when two solid colliders start touching; at least one of a pair needs a Rigidbody and
		// colliders of the same body never meet.
		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Engine.bodies.ToArray())
				if (!rb.destroyed && rb.owner.inScene) rb.Step(dt);

			List<Collider> cols = Active();
			Shape[] shapes = new Shape[cols.Count];
			Rigidbody[] owners = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++)
			{
				shapes[i] = cols[i].GetShape();
				owners[i] = cols[i].attachedRigidbody;
			}
			HashSet<long> triggers = new HashSet<long>(), touches = new HashSet<long>();
			List<Action> messages = new List<Action>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (owners[i] == null && owners[j] == null) continue;
					if (owners[i] != null && ReferenceEquals(owners[i], owners[j])) continue;
					if (!Shape.BoundsOverlap(shapes[i].boundsMin, shapes[i].boundsMax, shapes[j].boundsMin, shapes[j].boundsMax)) continue;
					if (!Shape.Overlap(shapes[i], shapes[j])) continue;
					Collider a = cols[i], b = cols[j];
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					if (a.isTrigger || b.isTrigger)
					{
						triggers.Add(key);
						bool entered = !triggerPairs.Contains(key);
						messages.Add(() => TriggerMessages(a, b, entered));
					}
					else
					{
						if ((owners[i] == null) != (owners[j] == null))
							PushOut(owners[i] ?? owners[j], owners[i] == null ? shapes[j] : shapes[i], owners[i] == null ? shapes[i] : shapes[j]);
						touches.Add(key);
						if (touchPairs.Contains(key)) continue;
						messages.Add(() => CollisionMessages(a, b));
					}
				}
			}
			triggerPairs = triggers;
			touchPairs = touches;
			foreach (Action m in messages) m();
		}

		// A body touching a collider that has none is pushed back out of it along x or z, where their bounds overlap
		// least, and stops moving that way: walls hold the characters in.
		static void PushOut(Rigidbody rb, Shape body, Shape wall)
		{
			float left = body.boundsMax.x - wall.boundsMin.x, right = wall.boundsMax.x - body.boundsMin.x;
			float back = body.boundsMax.z - wall.boundsMin.z, front = wall.boundsMax.z - body.boundsMin.z;
			if (Math.Min(left, right) < Math.Min(back, front))
			{
				rb.transform.position += new Vector3(left < right ? -left : right, 0f, 0f);
				rb.velocity.x = 0f;
			}
			else
			{
				rb.transform.position += new Vector3(0f, 0f, back < front ? -back : front);
				rb.velocity.z = 0f;
			}
		}

		static void TriggerMessages(Collider a, Collider b, bool entered)
		{
			if (entered)
			{
				Deliver(a, "OnTriggerEnter", b, b);
				Deliver(b, "OnTriggerEnter", a, a);
			}
			Deliver(a, "OnTriggerStay", b, b);
			Deliver(b, "OnTriggerStay", a, a);
		}

		static void CollisionMessages(Collider a, Collider b)
		{
			Deliver(a, "OnCollisionEnter", MakeCollision(b), b);
			Deliver(b, "OnCollisionEnter", MakeCollision(a), a);
		}

		static Collision MakeCollision(Collider other)
		{
			ContactPoint p = new ContactPoint();
			p.other = other;
			Collision c = new Collision();
			c.points = new ContactPoint[] { p };
			return c;
		}

		// To the collider's object, and to its Rigidbody's object when that is another one; skipped once either
		// collider has left the world (a hitbox that switched itself off).
		static void Deliver(Collider to, string message, object arg, Collider other)
		{
			if (!to.inWorld || !other.inWorld) return;
			GameObject go = to.gameObject;
			Engine.SendToObject(go, message, arg);
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && !ReferenceEquals(rb.gameObject, go) && to.inWorld && other.inWorld) Engine.SendToObject(rb.gameObject, message, arg);
		}
	}
}
