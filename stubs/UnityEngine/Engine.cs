// Stand-in for the Unity player loop (messages, coroutines, Invoke timers, destruction), and the host API that
// the example and the tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Real seconds one Frame() lasts; game time advances by this times Time.timeScale.
		public static float frameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<AudioSource> playing = new List<AudioSource>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static int building;
		internal static double now, fixedNow, realNow;
		internal static float delta;
		internal static bool inFixed;
		internal static int frame, pass;
		static Collider mouseDownCollider;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double next;
			public float rate;
			public bool cancelled;
		}

		internal static double currentTime { get { return inFixed ? fixedNow : now; } }

		// One frame: FixedUpdate steps with physics, Update, coroutines, Invoke timers, LateUpdate, then the
		// destroyed objects go and the input's one-frame states end.
		public static void Frame()
		{
			frame++;
			realNow += frameTime;
			double dt = Math.Max(0f, frameTime * Time.timeScale);
			double target = now + dt;
			AudioSource.Advance((float)dt);
			double step = Time.fixedDeltaTime;
			if (dt > 0 && step > 0)
			{
				// Fixed steps repeat until fixed time catches up with game time, with no per-frame
				// cap, unlike Unity, whose Time.maximumDeltaTime limits the catch-up; a 0.1-second
				// frame at the 0.02 step runs five FixedUpdates here.
				while (fixedNow + step <= target + 1e-6)
				{
					fixedNow += step;
					inFixed = true;
					try
					{
						RunStarts();
						Broadcast("FixedUpdate");
						Physics.Step((float)step);
					}
					finally { inFixed = false; }
				}
			}
			now = target;
			delta = (float)dt;
			RunStarts();
			MouseMessages();
			Broadcast("Update");
			RunCoroutines();
			RunInvokes();
			Broadcast("LateUpdate");
			RunDestroys();
			behaviours.RemoveAll(b => b.destroyed);
			Input.EndFrame();
		}

		// Frame() until that many real seconds have passed.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / (double)frameTime - 1e-4);
			for (int i = 0; i < frames; i++) Frame();
		}

		// A new world: objects, time, input, PlayerPrefs, resources, Application records and sound settings.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			bodies.Clear();
			playing.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			startQueue.Clear();
			Physics.ResetContacts();
			building = 0;
			now = fixedNow = realNow = 0;
			delta = 0f;
			frame = 0;
			inFixed = false;
			mouseDownCollider = null;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Resources.assets.Clear();
			Application.Reset();
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			Screen.width = 1280;
			Screen.height = 720;
			Random.seed = 0;
			if (resetting != null) resetting();
		}

		// The device and service stand-ins start afresh with each world.
		internal static event Action resetting;

		// A non-live GameObject (an asset): its components get no messages and Find does not see it.
		// Children parented under it are assets too; add their components after parenting them.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		// What Resources.Load(path) returns.
		public static void Register(string path, Object asset) { Resources.assets[path] = asset; }

		public static void Touch(int fingerId, Vector2 position, TouchPhase phase) { Input.SetTouch(fingerId, position, phase); }
		public static void MouseDown(Vector2 position) { Input.SetMouse(position, true); }
		public static void MouseUp(Vector2 position) { Input.SetMouse(position, false); }
		public static void MouseMove(Vector2 position) { Input.mousePos = new Vector3(position.x, position.y, 0f); }
		public static void Key(bool held) { Input.SetKey(held); }

		// ---- lifecycle ----

		internal static void Sync(GameObject go)
		{
			if (building > 0 || go == null) return;
			SyncTree(go.transform);
		}

		static void SyncTree(Transform t)
		{
			foreach (Component c in t.owner.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Sync(mb);
			}
			foreach (Transform child in t.children.ToArray()) SyncTree(child);
		}

		// Brings one script in line with its object's state: Awake once it is first live and active, OnEnable
		// and a queued Start while enabled, OnDisable when it stops being so; deactivation stops its coroutines.
		internal static void Sync(MonoBehaviour mb)
		{
			if (building > 0 || mb.destroyed) return;
			GameObject go = mb.owner;
			if (go.inScene)
			{
				if (!mb.awoken)
				{
					mb.awoken = true;
					Send(mb, "Awake", null);
					if (mb.destroyed || !go.inScene) return;
				}
				if (mb.enabled && !mb.enableSent)
				{
					mb.enableSent = true;
					mb.enabledPass = pass;
					Send(mb, "OnEnable", null);
				}
				else if (!mb.enabled && mb.enableSent)
				{
					mb.enableSent = false;
					Send(mb, "OnDisable", null);
				}
				if (mb.enabled && !mb.started && !mb.startQueued && !mb.destroyed)
				{
					mb.startQueued = true;
					startQueue.Add(mb);
				}
			}
			else
			{
				if (mb.enableSent)
				{
					mb.enableSent = false;
					Send(mb, "OnDisable", null);
				}
				StopCoroutines(mb);
			}
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour[] queue = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour mb in queue)
				{
					mb.startQueued = false;
					if (mb.destroyed || mb.started || !mb.enabled || !mb.owner.inScene) continue;
					mb.started = true;
					Send(mb, "Start", null);
				}
			}
		}

		// A script enabled or activated during a pass waits for the next one.
		static void Broadcast(string message)
		{
			pass++;
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.started || !mb.enabled || mb.enabledPass == pass) continue;
				MethodInfo m = FindMethod(mb.GetType(), message);
				if (m == null || !mb.owner.inScene) continue;
				Call(mb, m, message, null);
			}
		}

		// A message to every script on a live, active object (physics and mouse messages reach disabled scripts too).
		internal static void SendToObject(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || !go.inScene) continue;
				Send(mb, message, arg);
			}
		}

		internal static object Send(MonoBehaviour mb, string message, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			return m == null ? null : Call(mb, m, message, arg);
		}

		static object Call(MonoBehaviour mb, MethodInfo m, string message, object arg)
		{
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
				IEnumerator routine = r as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
				return r;
			}
			catch (TargetInvocationException e) { Report(e.InnerException ?? e, mb, message); }
			catch (ArgumentException e) { Report(e, mb, message); }
			return null;
		}

		// Like Unity, an exception in a script is logged and the frame goes on.
		static void Report(Exception e, MonoBehaviour mb, string where)
		{
			Console.Error.WriteLine(e.GetType().Name + " in " + mb.GetType().Name + "." + where + ": " + e.Message + "\n" + e.StackTrace);
		}

		// Methods are found by name at any access level on the script's class or its bases.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> known;
			if (!methods.TryGetValue(type, out known)) methods[type] = known = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (known.TryGetValue(name, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) { found = m; break; }
				}
			}
			known[name] = found;
			return found;
		}

		/// <summary>
		/// Of Unity's mouse messages only OnMouseUpAsButton is sent here, for a press and release
		/// over the same collider; OnMouseDown, OnMouseUp, OnMouseEnter and the others never
		/// arrive, unlike Unity.
		/// </summary>
		static void MouseMessages()
		{
			if (Input.mouseDown) mouseDownCollider = UnderMouse();
			if (Input.mouseUp)
			{
				Collider c = UnderMouse();
				if (c != null && ReferenceEquals(c, mouseDownCollider)) SendToObject(c.gameObject, "OnMouseUpAsButton", null);
				mouseDownCollider = null;
			}
		}

		static Collider UnderMouse()
		{
			Camera cam = Camera.main;
			RaycastHit hit;
			if (cam == null || !Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity)) return null;
			return hit.collider;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (mb.destroyed || !mb.owner.inScene)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = mb;
			co.routine = routine;
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e)
			{
				Report(e, co.owner, "coroutine");
				co.done = true;
				return;
			}
			if (co.done) return;
			if (!more)
			{
				co.done = true;
				return;
			}
			object y = co.routine.Current;
			co.waitFrame = frame + 1;
			co.waitTime = 0;
			// Every other yielded value waits one frame, so yields that Unity resumes at the end
			// of the frame or after the fixed step resume in the next frame's coroutine pass here.
			co.waitFor = null;
			if (y is WaitForSeconds) co.waitTime = currentTime + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) co.waitFor = (Coroutine)y;
			else if (y is IEnumerator) co.waitFor = StartCoroutine(co.owner, (IEnumerator)y);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.owner.inScene)
				{
					co.done = true;
					continue;
				}
				if (frame < co.waitFrame || now + 1e-6 < co.waitTime) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == mb) co.done = true;
		}

		// ---- Invoke timers (game time) ----

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
		{
			Invocation inv = new Invocation();
			inv.owner = mb;
			inv.method = method;
			inv.next = currentTime + delay;
			inv.rate = rate;
			invokes.Add(inv);
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			foreach (Invocation inv in invokes)
				if (inv.owner == mb && (method == null || inv.method == method)) inv.cancelled = true;
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.cancelled || inv.owner.destroyed)
				{
					inv.cancelled = true;
					continue;
				}
				if (now + 1e-6 < inv.next) continue;
				if (inv.rate >= 0f) inv.next += inv.rate;
				else inv.cancelled = true;
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method);
				if (m == null) Debug.LogWarning("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else Call(inv.owner, m, inv.method, null);
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			doomed.Add(new KeyValuePair<Object, double>(obj, delay > 0f ? currentTime + delay : double.NegativeInfinity));
		}

		static void RunDestroys()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				List<Object> due = new List<Object>();
				doomed.RemoveAll(d =>
				{
					if (d.Value > now + 1e-6) return false;
					due.Add(d.Key);
					return true;
				});
				if (due.Count == 0) break;
				foreach (Object obj in due) DestroyNow(obj);
			}
		}

		// OnDisable and OnDestroy go to the scripts, then the object and its children are gone (equal to null).
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go.transform, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && !mb.destroyed && mb.enableSent)
						{
							mb.enableSent = false;
							Send(mb, "OnDisable", null);
						}
					}
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && !mb.destroyed && mb.awoken) Send(mb, "OnDestroy", null);
					}
				Transform p = go.transform.parentTransform;
				if (p != null) p.children.Remove(go.transform);
				go.transform.parentTransform = null;
				Transform.version++;
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components) Gone(c);
					objects.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.enableSent)
				{
					mb.enableSent = false;
					Send(mb, "OnDisable", null);
				}
				if (mb != null && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy", null);
				comp.owner.components.Remove(comp);
				Gone(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Gone(Component c)
		{
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb);
				CancelInvoke(mb, null);
			}
			c.Detached();
		}

		static void CollectTree(Transform t, List<GameObject> into)
		{
			into.Add(t.owner);
			foreach (Transform child in t.children) CollectTree(child, into);
		}
	}
}
