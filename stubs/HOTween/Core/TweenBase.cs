// Stand-in for HOTween's common part of tweens and sequences (the Core namespace the game imports).
namespace Holoville.HOTween.Core
{
	public abstract class TweenBase
	{
		internal bool killed;
		internal bool completed;
		internal bool paused;
		internal bool inSequence;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;

		internal abstract float TotalDuration { get; }

		// Runs for the time passed; false once the tween is over and the runner drops it.
		internal abstract bool Advance(float dt);

		// Jumps to the end and calls OnComplete.
		public abstract void Complete();

		// Stops without calling OnComplete.
		public void Kill()
		{
			killed = true;
		}

		public void Pause()
		{
			paused = true;
		}

		public virtual void Play()
		{
			paused = false;
		}
	}
}
