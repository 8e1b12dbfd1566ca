// Stand-in for HOTween's easing equations: the curves of the EaseType values the game names (the usual Penner curves).
using System;

namespace Holoville.HOTween.Core
{
	internal static class Ease
	{
		public static float Apply(EaseType ease, float t)
		{
			switch (ease)
			{
			case EaseType.EaseInOutQuad:
				return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case EaseType.EaseOutCubic:
				t -= 1f;
				return t * t * t + 1f;
			case EaseType.EaseInExpo:
				return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
			case EaseType.EaseOutExpo:
				return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
			case EaseType.EaseInElastic:
				if (t <= 0f || t >= 1f)
					return t <= 0f ? 0f : 1f;
				t -= 1f;
				return -(float)(Math.Pow(2, 10 * t) * Math.Sin((t - Period / 4) * 2 * Math.PI / Period));
			case EaseType.EaseOutElastic:
				if (t <= 0f || t >= 1f)
					return t <= 0f ? 0f : 1f;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - Period / 4) * 2 * Math.PI / Period)) + 1f;
			default:
				// Other EaseTypes are linear here; HOTween gives each its own curve.
				return t;
			}
		}

		const double Period = 0.3;
	}
}
