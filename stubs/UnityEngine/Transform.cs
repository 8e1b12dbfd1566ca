// Stand-in for Unity's Transform: local position, rotation and scale under a parent, world values through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		// Any change to any transform bumps the version; world values are kept until it moves on.
		internal static int version;
		int cached = -1;
		Vector3 wx, wy, wz, wt, wScale;
		Quaternion wRot;

		public Vector3 localPosition { get { return lp; } set { lp = value; version++; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; version++; } }
		public Vector3 localScale { get { return ls; } set { ls = value; version++; } }

		public Vector3 position
		{
			get { Refresh(); return wt; }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { Refresh(); return wRot; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale { get { Refresh(); return wScale; } }

		// World matrix: the parent's times translate(lp) rotate(lr) scale(ls), kept as three axis columns and a translation.
		void Refresh()
		{
			if (cached == version) return;
			Vector3 x = lr * new Vector3(ls.x, 0f, 0f), y = lr * new Vector3(0f, ls.y, 0f), z = lr * new Vector3(0f, 0f, ls.z);
			if (parentTransform == null)
			{
				wx = x; wy = y; wz = z; wt = lp; wRot = lr; wScale = ls;
			}
			else
			{
				Transform p = parentTransform;
				p.Refresh();
				wx = p.Linear(x); wy = p.Linear(y); wz = p.Linear(z);
				wt = p.wt + p.Linear(lp);
				wRot = p.wRot * lr;
				wScale = Vector3.Scale(p.wScale, ls);
			}
			cached = version;
		}

		Vector3 Linear(Vector3 v) { return wx * v.x + wy * v.y + wz * v.z; }

		// Re-parenting keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Transform p = value == null ? null : value;
				if (ReferenceEquals(p, parentTransform)) return;
				for (Transform t = p; t != null; t = t.parentTransform)
					if (ReferenceEquals(t, this)) return;
				Vector3 wp = position;
				Quaternion wr = rotation;
				Vector3 ws = lossyScale;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = p;
				if (parentTransform != null) parentTransform.children.Add(this);
				version++;
				position = wp;
				rotation = wr;
				localScale = parentTransform == null ? ws : DivideScale(ws, parentTransform.lossyScale);
				Engine.Sync(owner);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// Child by name, or by a path of names like "a/b"; inactive children count too.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.owner.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		// Moves along the transform's own axes.
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Refresh();
			return wt + Linear(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			return DivideScale(Quaternion.Inverse(lr) * (l - lp), ls);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		static Vector3 DivideScale(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
		}
	}
}
