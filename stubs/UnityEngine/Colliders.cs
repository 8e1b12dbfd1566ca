// Stand-in for Unity's colliders and Rigidbody: axis-aligned boxes, spheres and capsules, bodies moved by velocity.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		// The Rigidbody on this object or the nearest parent holding one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentTransform)
				{
					Rigidbody rb = t.owner.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal override void Attached() { Engine.colliders.Add(this); }
		internal override void Detached() { Engine.colliders.Remove(this); }

		[NonSerialized] int shapeVersion = -1;
		[NonSerialized] Shape shape;
		[NonSerialized] Vector3 usedCenter, usedSize;

		// The world-space shape, from the transform's position and scale (rotation is ignored for the shape); kept
		// while no transform has changed and the collider's own settings are the same.
		internal Shape GetShape()
		{
			Vector3 c, size;
			Settings(out c, out size);
			if (shapeVersion != Transform.version || c != usedCenter || size != usedSize)
			{
				shape = MakeShape();
				shapeVersion = Transform.version;
				usedCenter = c;
				usedSize = size;
			}
			return shape;
		}

		internal abstract void Settings(out Vector3 c, out Vector3 size);
		internal abstract Shape MakeShape();

		internal bool inWorld { get { return enabled && !destroyed && owner.inScene; } }

		internal static Vector3 AbsScale(Transform t)
		{
			Vector3 s = t.lossyScale;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}
	}

	// Axis aligned, size along x, y and z around center.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Settings(out Vector3 c, out Vector3 s) { c = center; s = size; }

		internal override Shape MakeShape()
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 half = Vector3.Scale(size, AbsScale(transform)) * 0.5f;
			return Shape.Box(c - half, c + half);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void Settings(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(radius, 0f, 0f); }

		internal override Shape MakeShape()
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = AbsScale(transform);
			return Shape.Capsule(c, c, radius * Math.Max(s.x, Math.Max(s.y, s.z)));
		}
	}

	// Height along direction (0 = x, 1 = y, 2 = z) including both round ends.
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void Settings(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(radius, height, direction); }

		internal override Shape MakeShape()
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = AbsScale(transform);
			Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
			float along = s[direction == 0 ? 0 : direction == 2 ? 2 : 1];
			float across = direction == 0 ? Math.Max(s.y, s.z) : direction == 2 ? Math.Max(s.x, s.y) : Math.Max(s.x, s.z);
			float r = radius * across;
			float half = Math.Max(0f, height * along * 0.5f - r);
			return Shape.Capsule(c - axis * half, c + axis * half, r);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public RigidbodyConstraints constraints;

		[NonSerialized] Vector3 force, acceleration, impulse, velocityChange;

		internal override void Attached() { Engine.bodies.Add(this); }
		internal override void Detached() { Engine.bodies.Remove(this); }

		// Forces are gathered and applied at the next physics step.
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }

		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f; break;
				case ForceMode.Acceleration: acceleration += f; break;
				case ForceMode.Impulse: impulse += f; break;
				default: velocityChange += f; break;
			}
		}

		// Pushes away from the explosion, fading linearly to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 d = transform.position - from;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float fade = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = dist > 1e-5f ? d / dist : Vector3.up;
			AddForce(dir * explosionForce * fade, mode);
		}

		// Gathered forces change the velocity, drag slows it (v *= 1 - drag * dt, never below 0), frozen axes
		// keep no velocity, and the body moves by it.
		internal void Step(float dt)
		{
			float m = Math.Max(mass, 1e-7f);
			Vector3 v = velocity + force * (dt / m) + acceleration * dt + impulse / m + velocityChange;
			force = acceleration = impulse = velocityChange = Vector3.zero;
			v = v * Math.Max(0f, 1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocity = v;
			if (v.sqrMagnitude > 0f) transform.position = transform.position + v * dt;
		}
	}
}
