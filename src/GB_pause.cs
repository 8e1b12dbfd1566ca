/*
 * Asks GameManager to pause on press, unless disableTog is set.
 */
using UnityEngine;

public class GB_pause : GameButton {

	public bool disableTog;

	public override void OnPress (RaycastHit hit){
		base.OnPress (hit);
		if (!disableTog){
			GameManager.instance.TryPause();
		}
	}
}
