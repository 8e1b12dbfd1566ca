// Stand-in for HOTween's ease, loop and update kinds.
namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInOutQuad, EaseOutCubic, EaseInExpo, EaseOutExpo, EaseInElastic, EaseOutElastic }

	// Restart: each loop runs from the start again; Yoyo: every other loop runs backwards.
	public enum LoopType { Restart, Yoyo }

	// Update: game time (Time.deltaTime); TimeScaleIndependentUpdate: real time, so it runs while Time.timeScale is 0.
	public enum UpdateType { Update, TimeScaleIndependentUpdate }
}
