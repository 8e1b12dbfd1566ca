/*
 * Drives the special attack button. A press sets GameManager.playerSpecialATK and shows the
 * pressed sprite. Release, moving out and cancel all clear that flag and restore the idle sprite,
 * chosen by whether the player is transformed. Start reads both cooldown lengths from the player
 * controller and polls willpower every 0.25 s.
 */
using UnityEngine;

public class GB_specialattack : GameButton {

	public float suc;
	public float succd;
	public float aoe;
	public float aoecd;
	private bool switchsprt = true;

	private static GB_specialattack _instance;
	public static GB_specialattack instance{
		get{
			return _instance;
		}
		
		set{
			_instance = value;
		}
	}
	
	// Use this for initialization
	void Start () {
		_instance = this;

		thissprt = GetComponent<tk2dSpriteAnimator>();
		
		succd = (GameManager.instance.player as Pig_Controller).SucatasCooldownTime;
		aoecd = (GameManager.instance.player as Pig_Controller).PS1cooldownAOETime;
		// Each stored value starts one below minus its cooldown length; a cooldown of 5 gives -6.
		suc = -succd-1;
		aoe = -aoecd-1;

		InvokeRepeating("CheckIfSufficientWillPower", 0 ,0.25f);
	}
	
	void CheckIfSufficientWillPower(){
		// Blackens the icon only while transformed and short of the area attack's willpower cost.
		// For example, 3 willpower against a cost of 5 gives -2.
		if ((GameManager.instance.player as Pig_Controller).willpower -	
			(GameManager.instance.player as Pig_Controller).PS1wpCostAOE < 0 &&
		    (GameManager.instance.player as Pig_Controller).transformed){
			thissprt.Sprite.color = Color.black;
		}
	}

	void changeSprite(){
		if (switchsprt && (GameManager.instance.player as Pig_Controller).transformed){
			switchsprt = false;
			thissprt.Play ("b_transspecial_normal");
			StartCoroutine(ApplyCooldown((GameManager.instance.player as Pig_Controller).PS1cooldownAOETime, 
			                             (GameManager.instance.player as Pig_Controller).PS1cooldownAOE));

		}else if (!switchsprt && !(GameManager.instance.player as Pig_Controller).transformed){
			switchsprt = true;
			thissprt.Play ("b_special_normal");
			StartCoroutine(ApplyCooldown((GameManager.instance.player as Pig_Controller).SucatasCooldownTime, 
			                             (GameManager.instance.player as Pig_Controller).SucatasCooldown));
		}
	}

	/// <summary>
	/// RunAoe and RunSuc pass ApplyCooldown the length and starting value computed in Start.
	/// </summary>
	public void RunAoe()
	{
		thissprt.Play ("b_transspecial_normal");
		StartCoroutine(ApplyCooldown(aoecd, 
		                             aoe));
	}
	
	public void RunSuc()
	{
		thissprt.Play ("b_special_normal");
		StartCoroutine(ApplyCooldown(succd, 
		                             suc));
	}

	public override void OnPress (RaycastHit hit)
	{
		base.OnPress (hit);
		GameManager.instance.playerSpecialATK = true;
		if ((GameManager.instance.player as Pig_Controller).transformed){
			thissprt.Play ("b_transspecial_over");

			if ((GameManager.instance.player as Pig_Controller).PS1cooldownAOE < Time.time){
			}

		}else{
			thissprt.Play ("b_special_over");

			if ((GameManager.instance.player as Pig_Controller).SucatasCooldown < Time.time){
			}
		}
	}
	
	public override void OnMoved (RaycastHit hit)
	{
		base.OnMoved (hit);

	}
	
	/// <summary>
	/// Release and move-out both reuse OnCancel to reset the flag and the sprite.
	/// </summary>
	public override void OnRelease (RaycastHit hit)
	{
		base.OnRelease (hit);
		OnCancel();
	}
	
	public override void OnMoveOut (RaycastHit hit)
	{
		base.OnMoveOut (hit);
		OnCancel();
	}

	public override void OnCancel ()
	{
		base.OnCancel();
		GameManager.instance.playerSpecialATK = false;
		if ((GameManager.instance.player as Pig_Controller).transformed){
			thissprt.Play ("b_transspecial_normal");
		}else{
			thissprt.Play ("b_special_normal");
		}
	}
}
