/*
 * Pressing the button loads the movingmenu scene.
 */
using UnityEngine;

public class GB_menu : GameButton {

	public override void OnPress ( RaycastHit hit )
	{
		base.OnPress( hit );
		
		Application.LoadLevel("movingmenu");
	}
	
}
