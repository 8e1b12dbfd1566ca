using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the on-screen buttons; InGameGUI calls these as touches begin, move and end on the
/// button's collider.
/// </summary>
public class GameButton : MonoBehaviour {

	public tk2dSpriteAnimator thissprt;

	// Counts the cooldowns shown, so only the latest one restores the sprite.
	private int cooldownRun;

	public virtual void OnPress ( RaycastHit hit )
	{
	}

	public virtual void OnMoved ( RaycastHit hit )
	{
	}

	public virtual void OnRelease ( RaycastHit hit )
	{
	}

	public virtual void OnMoveOn ( RaycastHit hit )
	{
	}

	public virtual void OnMoveOut ( RaycastHit hit )
	{
	}

	public virtual void OnCancel ()
	{
	}

	/// <summary>
	/// Darkens the button until delay has passed since seek (-1: from now); a later call replaces
	/// the one running.
	/// </summary>
	public virtual IEnumerator ApplyCooldown(float delay, float seek)
	{
		int run = ++cooldownRun;
		float end = (seek == -1f ? Time.time : seek) + delay;

		if (end > Time.time)
		{
			thissprt.Sprite.color = Color.black;
			yield return new WaitForSeconds(end - Time.time);
		}

		if (run == cooldownRun)
			thissprt.Sprite.color = Color.white;
	}
}
