/*
 * Holds GameManager.instance.playerAttack true only while the button is pressed. Press sets it and
 * shows the pressed sprite; release and sliding off both go through OnCancel, which clears the
 * flag and restores the normal sprite.
 */
using UnityEngine;

public class GB_attack : GameButton {

	// Use this for initialization
	void Start () {
		thissprt = GetComponent<tk2dSpriteAnimator>();
	}
	
	public override void OnPress ( RaycastHit hit )
	{
		base.OnPress( hit );
		GameManager.instance.playerAttack = true;
		thissprt.Play("b_attack_over");
	}
	
	public override void OnMoved ( RaycastHit hit )
	{
		base.OnMoved( hit );
	}
	
	public override void OnRelease ( RaycastHit hit )
	{
		base.OnRelease( hit );
		OnCancel();
	}
	
	public override void OnMoveOut ( RaycastHit hit )
	{
		base.OnMoveOut( hit );
		OnCancel();
	}	

	public override void OnCancel ()
	{
		base.OnCancel();
		GameManager.instance.playerAttack = false;
		thissprt.Play("b_attack_normal");
	}	
}
