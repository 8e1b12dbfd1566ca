/*
 * Turns a quick tap into a special-attack request. Touch began claims the finger, sets a tap
 * deadline and shows the pressed sprite, and touch moved keeps or drops that finger. Touch ended
 * sets GameManager.instance.playerSpecialATK only when the same finger lifts on the button before
 * the deadline and after the cooldown.
 */
using UnityEngine;


public class ButtonSpecialAttack : MonoBehaviour
{
	/// <summary>
	/// Owning touch id, with -1 for none, so touch ended and touch cancel ignore other fingers.
	/// </summary>
	public int fid;
	private float tapTime;
	public float dealtTapTime;
	private float tapCooldown;
	
	public float cooldown;
	
	private tk2dAnimatedSprite thissprt;
	
	void resetAll ()
	{
		fid = -1;
		thissprt.Play("b_special_normal");	
	}
	
	// Use this for initialization
	void Start ()
	{
		thissprt = GetComponent<tk2dAnimatedSprite>();
		resetAll ();
		// A zero inspector value falls back to a half-second tap window.
		if (dealtTapTime == 0)
			dealtTapTime = 0.5f;
		resetcooldown();
	}
	
	void resetcooldown()	
	{
		// With cooldown 5 at Time.time 10, the next use is allowed at 15 untransformed but at 11
		// once transformed.
		if(!(GameManager.instance.player as Pig_Controller).transformed)
			tapCooldown = Time.time + cooldown;
		else
			tapCooldown = Time.time + 1f;
	}
		
	public void handleTouchBegan (RaycastHit hit, int id)
	{
		if (hit.collider.gameObject == this.gameObject) {
			fid = id;
			tapTime = Time.time + dealtTapTime;
			thissprt.Play("b_special_over");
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
		//hit this buttton, last touch by this finger, touch before dealtTime, touch since cooldown
		if (hit.collider.gameObject == this.gameObject && fid == id && Time.time <= tapTime && Time.time >= tapCooldown) {
			
			GameManager.instance.playerSpecialATK = true;
			resetAll ();
			resetcooldown();
		} else if (hit.collider.gameObject == this.gameObject && fid == id)
			resetAll ();
	}
	
	public void handleTouchCancel (int id)
	{
		if (fid == id)
			resetAll ();
	}
	
}
