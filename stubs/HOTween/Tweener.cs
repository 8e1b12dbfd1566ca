// Stand-in for HOTween's Tweener: moves the target's named members over a duration with an ease, loops and callbacks.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class Tweener : TweenBase
	{
		readonly object target;
		readonly float duration;
		readonly EaseType ease;
		readonly int loops;
		readonly LoopType loopType;
		readonly Action onComplete;
		readonly Action onUpdate;
		readonly List<TweenProp> props = new List<TweenProp>();
		bool started;
		float elapsed;

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			if (target == null)
				throw new ArgumentNullException("target", "HOTween: tween target is null");
			this.target = target;
			this.duration = Math.Max(0f, duration);
			ease = parms.ease;
			loops = parms.loops == 0 ? 1 : parms.loops;
			loopType = parms.loopType;
			onComplete = parms.onComplete;
			onUpdate = parms.onUpdate;
			updateType = parms.updateType;
			foreach (TweenParms.PropSpec p in parms.props)
				props.Add(new TweenProp(target, p.name, p.value, p.relative));
			if (isFrom)
			{
				foreach (TweenProp p in props)
					p.StartFrom();
				started = true;
			}
		}

		internal override float TotalDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
		}

		internal bool TargetGone
		{
			get
			{
				UnityEngine.Object o = target as UnityEngine.Object;
				return (object)o != null && o == null;
			}
		}

		internal void Startup()
		{
			if (started)
				return;
			started = true;
			foreach (TweenProp p in props)
				p.StartTo();
		}

		internal override bool Advance(float dt)
		{
			if (killed || completed)
				return false;
			if (TargetGone)
			{
				killed = true;
				return false;
			}
			if (paused)
				return true;
			Startup();
			return GoTo(elapsed + dt);
		}

		// Puts the tween at a time from its start (in a sequence: the sequence's time minus this tween's place);
		// past the end it completes.
		internal bool GoTo(float time)
		{
			if (killed || completed)
				return false;
			if (TargetGone)
			{
				killed = true;
				return false;
			}
			Startup();
			elapsed = Math.Max(0f, time);
			bool done = elapsed >= TotalDuration;
			if (done)
				elapsed = TotalDuration;
			Apply(elapsed);
			if (onUpdate != null)
				onUpdate();
			if (done && !killed && !completed)
			{
				completed = true;
				if (onComplete != null)
					onComplete();
			}
			return !done;
		}

		void Apply(float time)
		{
			float t = 1f;
			if (duration > 0f && !float.IsInfinity(time))
			{
				int loop = (int)Math.Floor(time / duration);
				float local = time - loop * duration;
				if (loops >= 0 && loop >= loops)
				{
					loop = loops - 1;
					local = duration;
				}
				t = local / duration;
				// Only Yoyo reverses, and every other LoopType restarts each loop here; HOTween's
				// Incremental instead carries on from the previous loop's end.
				if (loopType == LoopType.Yoyo && loop % 2 == 1)
					t = 1f - t;
			}
			float eased = Ease.Apply(ease, t);
			foreach (TweenProp p in props)
				p.Set(eased);
		}

		internal void Rewind()
		{
			completed = false;
			elapsed = 0f;
		}

		public override void Complete()
		{
			if (killed || completed)
				return;
			if (TargetGone)
			{
				killed = true;
				return;
			}
			Startup();
			elapsed = float.IsInfinity(TotalDuration) ? duration : TotalDuration;
			Apply(elapsed);
			completed = true;
			if (onComplete != null)
				onComplete();
		}
	}
}
