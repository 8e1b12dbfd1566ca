// Stand-in for 2D Toolkit's tk2dCamera: the resolution it lays the view out for, the screen's.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public Vector2 TargetResolution
	{
		get { return new Vector2(Screen.width, Screen.height); }
	}
}
