/*
 * Unpauses the game through GameManager when the button is pressed.
 */
using UnityEngine;

public class GB_resume : GameButton {

	public override void OnPress (RaycastHit hit){
		base.OnPress (hit);
		GameManager.instance.Unpause();
	}
}
