// Stand-in for Unity's GameObject: a named, tagged holder of components with its own active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool activeFlag = true;

		/// <summary>
		/// Any string is taken as a tag in this stub, unlike Unity, which rejects a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.owner = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentTransform)
					if (!t.owner.activeFlag) return false;
				return true;
			}
		}

		// Live and active in the hierarchy: what gets messages and takes part in physics.
		internal bool inScene
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = transform; t != null; t = t.parentTransform)
					if (!t.owner.activeFlag || t.owner.isAsset) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value || destroyed) return;
			activeFlag = value;
			Engine.Sync(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Sync(this);
			return c;
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			c.Attached();
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		// Searches this object and its children, depth first, skipping inactive ones.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.owner.activeInHierarchy) return;
			foreach (Component c in t.owner.components)
				if (!c.destroyed && c is T) found.Add((T)(object)c);
			foreach (Transform child in t.children)
				Collect(child, includeInactive, found);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// Live, active objects only; "a/b" looks b up under a.
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (go.name != path[0] || !go.inScene) continue;
				if (path.Length == 1) return go;
				Transform t = go.transform.FindChild(name.Substring(path[0].Length + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}
