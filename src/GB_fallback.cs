/*
 * Forwards each overridden touch event to the button in fb without running its own base handling,
 * so this collider works as an extra hit area for that button.
 */
using UnityEngine;

public class GB_fallback : GameButton {

	public GameButton fb;
	
	public override void OnPress ( RaycastHit hit )
	{
		fb.OnPress(hit);
	}
	
	public override void OnMoved ( RaycastHit hit )
	{
		fb.OnMoved(hit);
	}
	
	public override void OnRelease ( RaycastHit hit )
	{
		fb.OnRelease(hit);
	}
	
	public override void OnMoveOn ( RaycastHit hit )
	{
		fb.OnMoveOn(hit);
	}
	
	public override void OnMoveOut ( RaycastHit hit )
	{
		fb.OnMoveOut(hit);
	}	
	
	public override void OnCancel ()
	{
		fb.OnCancel();
	}
	
}
