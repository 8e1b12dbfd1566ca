// Stand-in for HOTween's Sequence: tweens placed one after another or at given times, played as one timeline.
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class Sequence : TweenBase
	{
		class Item
		{
			public float start;
			public Tweener tween;
		}

		readonly List<Item> items = new List<Item>();
		float duration;
		float elapsed;

		// A sequence waits for Play.
		public Sequence()
		{
			paused = true;
		}

		internal override float TotalDuration
		{
			get { return duration; }
		}

		public void Append(Tweener tween)
		{
			Insert(duration, tween);
		}

		public void AppendInterval(float interval)
		{
			duration += Math.Max(0f, interval);
		}

		public void Insert(float time, Tweener tween)
		{
			tween.inSequence = true;
			items.Add(new Item { start = time, tween = tween });
			duration = Math.Max(duration, time + tween.TotalDuration);
		}

		public override void Play()
		{
			if (killed || completed)
				return;
			paused = false;
			TweenRunner.Add(this);
		}

		public void GoToAndPlay(float time)
		{
			if (killed || completed)
				return;
			GoTo(time);
			Play();
		}

		internal override bool Advance(float dt)
		{
			if (killed || completed)
				return false;
			if (paused)
				return true;
			return GoTo(elapsed + dt);
		}

		bool GoTo(float time)
		{
			time = Math.Max(0f, time);
			if (time < elapsed)
				foreach (Item item in items)
					item.tween.Rewind();
			elapsed = Math.Min(time, duration);
			// Items in time order (as added when at the same time), each once it has begun, until it has ended.
			foreach (Item item in items.OrderBy(i => i.start).ToArray())
				if (elapsed >= item.start && !item.tween.completed && !item.tween.killed)
					item.tween.GoTo(elapsed - item.start);
			if (time >= duration)
			{
				completed = true;
				return false;
			}
			return true;
		}

		public override void Complete()
		{
			if (killed || completed)
				return;
			GoTo(duration);
		}
	}
}
