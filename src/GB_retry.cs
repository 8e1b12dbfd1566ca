/*
 * Restarts the current scene by reloading it by its build index.
 */
using UnityEngine;

public class GB_retry : GameButton {

	public override void OnPress (RaycastHit hit){
		base.OnPress (hit);
		Application.LoadLevel(Application.loadedLevel);
	}
}
