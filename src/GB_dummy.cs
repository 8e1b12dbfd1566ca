/*
 * Press, release and move all run only the base press handling, so the button takes touches but
 * triggers nothing itself.
 */
using UnityEngine;

public class GB_dummy : GameButton {

	public override void OnPress ( RaycastHit hit )
	{
		base.OnPress(hit);
	}
	
	public override void OnRelease ( RaycastHit hit )
	{
		base.OnPress(hit);
	}
	
	public override void OnMoved ( RaycastHit hit )
	{
		base.OnPress(hit);
	}
}
