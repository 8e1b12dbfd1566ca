// Stand-in for HOTween's hidden updater: one object with a script that advances the tweens each frame. Made on the
// first tween; when the engine's reset destroys it, the next tween makes a new one and the old tweens are dropped.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	internal class TweenRunner : MonoBehaviour
	{
		static TweenRunner current;

		readonly List<TweenBase> tweens = new List<TweenBase>();
		float lastRealtime;

		internal static void Add(TweenBase tween)
		{
			if (current == null)
			{
				GameObject go = new GameObject("HOTween");
				current = go.AddComponent<TweenRunner>();
				current.lastRealtime = Time.realtimeSinceStartup;
			}
			if (!current.tweens.Contains(tween))
				current.tweens.Add(tween);
		}

		void Update()
		{
			float realDelta = Time.realtimeSinceStartup - lastRealtime;
			lastRealtime = Time.realtimeSinceStartup;
			foreach (TweenBase tween in tweens.ToArray())
			{
				if (tween.killed || tween.completed || tween.inSequence)
					continue;
				if (!tween.paused)
					tween.Advance(tween.updateType == UpdateType.TimeScaleIndependentUpdate ? realDelta : Time.deltaTime);
			}
			tweens.RemoveAll(t => t.killed || t.completed || t.inSequence);
		}
	}
}
