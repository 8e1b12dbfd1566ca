// Stand-in for HOTween's entry point: To tweens from the current values to the given ones, From from the given ones
// back to the current ones. Tweens start at once and advance with the engine's frames.
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener tween = new Tweener(target, duration, parms, false);
			TweenRunner.Add(tween);
			return tween;
		}

		public static Tweener From(object target, float duration, TweenParms parms)
		{
			Tweener tween = new Tweener(target, duration, parms, true);
			TweenRunner.Add(tween);
			return tween;
		}
	}
}
