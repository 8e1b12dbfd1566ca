/*
 * Keeps the transform button's sprite matched to the player's transformed state by polling every
 * 0.2 s, and flips GameManager.playerTransform on each press. While empty is set, polling changes
 * nothing. Because switchsprt starts false, a player already transformed at start keeps the empty
 * sprite until untransforming.
 */
using UnityEngine;

public class GB_transform : GameButton {

	bool switchsprt;
	public bool empty;

	// Use this for initialization
	void Start () {
		thissprt = GetComponent<tk2dSpriteAnimator>();
		thissprt.Play ("b_trans_empty");
		InvokeRepeating("changeSprite", 0 , 0.2f);
	}
	
	void changeSprite(){
		if (!empty){
			if (switchsprt && (GameManager.instance.player as Pig_Controller).transformed){
				switchsprt = false;
				thissprt.Play ("b_trans_over");
			}else if (!switchsprt && !(GameManager.instance.player as Pig_Controller).transformed){
				switchsprt = true;
				thissprt.Play ("b_trans_normal");
			}
		}
	}
	
	public override void OnPress (RaycastHit hit)
	{
		base.OnPress (hit);
        GameManager.instance.playerTransform = !GameManager.instance.playerTransform;
	}
}
