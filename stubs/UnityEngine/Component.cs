// Stand-in for Unity's Component, Behaviour and MonoBehaviour (coroutines and Invoke timers included).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Camera camera { get { return owner.camera; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

		// Called once the component sits on its GameObject (added or copied), and when it is destroyed.
		internal virtual void Attached() { }
		internal virtual void Detached() { }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour && owner != null) Engine.Sync((MonoBehaviour)this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, startQueued, enableSent;
		[NonSerialized] internal int enabledPass;

		internal override void Attached() { Engine.behaviours.Add(this); }

		// Runs the routine at once up to its first yield, then once a frame after Update.
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		/// <summary>
		/// A repeatRate of zero or below is accepted here. Unity throws for any rate not above
		/// 0.00001.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Engine.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int waitFrame;
		internal double waitTime;
		internal Coroutine waitFor;
	}
}
