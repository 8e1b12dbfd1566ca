/*
 * Loads the scene named in level as soon as the button is pressed.
 */
using UnityEngine;

public class GB_loadlevel : GameButton {

	public string level;
	
	public override void OnPress ( RaycastHit hit )
	{
		base.OnPress( hit );
		
		Application.LoadLevel(level);
	}
}
