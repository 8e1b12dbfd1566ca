// Stand-in for Unity's Object: names, destroyed objects comparing equal to null, Instantiate and Destroy.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		[NonSerialized] internal readonly int id = ++lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// A live copy of a GameObject's hierarchy (or of the GameObject holding the component, returning
		// the copy's matching component), placed where the original is.
		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		// Gone at the end of the frame, or after t seconds of game time.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!ReferenceEquals(obj, null)) Engine.ScheduleDestroy(obj, t); }

		// The scripts of that type on live, active objects.
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.behaviours.FindAll(b => !b.destroyed && b.owner.inScene && type.IsInstanceOfType(b)).ToArray();
		}

		// Scenes are never unloaded here, so nothing needs keeping.
		public static void DontDestroyOnLoad(Object target) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
