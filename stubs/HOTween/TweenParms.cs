// Stand-in for HOTween's TweenParms: the builder of a tween's properties, ease, loops, callbacks and update kind.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal class PropSpec
		{
			public string name;
			public object value;
			public bool relative;
		}

		internal readonly List<PropSpec> props = new List<PropSpec>();
		internal EaseType ease = EaseType.Linear;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Action onComplete;
		internal Action onUpdate;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;

		public TweenParms Prop(string propName, object endValue)
		{
			return Prop(propName, endValue, false);
		}

		// Relative: the value is added to the current one.
		public TweenParms Prop(string propName, object endValue, bool isRelative)
		{
			props.Add(new PropSpec { name = propName, value = endValue, relative = isRelative });
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		// -1 loops for ever.
		public TweenParms Loops(int count, LoopType type)
		{
			loops = count;
			loopType = type;
			return this;
		}

		public TweenParms OnComplete(Action callback)
		{
			onComplete = callback;
			return this;
		}

		public TweenParms OnUpdate(Action callback)
		{
			onUpdate = callback;
			return this;
		}

		public TweenParms UpdateType(UpdateType type)
		{
			updateType = type;
			return this;
		}
	}
}
