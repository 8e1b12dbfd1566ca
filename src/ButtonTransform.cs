/*
 * Toggles GameManager.instance.playerTransform on a quick tap, using the same finger-ownership and
 * half-second tap-window rules as the special-attack button but with no cooldown. A repeating call
 * every 0.2 s sets the sprite from the player's transformed state, so the button's look follows
 * the player rather than the touch.
 */
using UnityEngine;

public class ButtonTransform : MonoBehaviour
{
	public int fid;
	private float tapTime;
	public float dealtTapTime;
	
	private tk2dAnimatedSprite thissprt;
	
	void resetAll ()
	{
		fid = -1;
	}
	
	void Start ()
	{
		thissprt = GetComponent<tk2dAnimatedSprite>();
		InvokeRepeating("changeSprite",0,0.2f);
		
		resetAll ();
		if (dealtTapTime == 0)
			dealtTapTime = 0.5f;
	}
	
	void changeSprite()	
	{
		if((GameManager.instance.player as Pig_Controller).transformed)
			thissprt.Play("b_trans_over");
		else
			thissprt.Play("b_trans_normal");
	}
		
	public void handleTouchBegan (RaycastHit hit, int id)
	{
		if (hit.collider.gameObject == this.gameObject) {
			fid = id;
			tapTime = Time.time + dealtTapTime;
		}	
	}
	
	public void handleTouchMoved (RaycastHit hit, int id)
	{
		if (hit.collider.gameObject == this.gameObject) {
			fid = id;
		} else {
			resetAll ();
		}
	}
	
	public void handleTouchEnded (RaycastHit hit, int id)
	{
		//hit this buttton, last touch by this finger, touch before dealtTime
		if (hit.collider.gameObject == this.gameObject && fid == id && Time.time <= tapTime ) {
			
			// Each valid tap flips the flag, so two taps undo each other.
			GameManager.instance.playerTransform = !GameManager.instance.playerTransform;
			resetAll ();
		} else if (hit.collider.gameObject == this.gameObject && fid == id)
			resetAll ();
	}
	
	public void handleTouchCancel (int id)
	{
		if (fid == id)
			resetAll ();
	}
	
}
