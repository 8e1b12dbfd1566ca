// Stand-in for the OUYA SDK's controller codes (the OUYA values: Android key codes for buttons, axis numbers).
// The game names them both as OuyaController and as OuyaSDK.OuyaController: the second only inherits the first.
public class OuyaController
{
	public const int BUTTON_DPAD_UP = 19;
	public const int BUTTON_DPAD_DOWN = 20;
	public const int BUTTON_DPAD_LEFT = 21;
	public const int BUTTON_DPAD_RIGHT = 22;
	public const int BUTTON_O = 96;
	public const int BUTTON_A = 97;
	public const int BUTTON_U = 99;
	public const int BUTTON_Y = 100;
	public const int BUTTON_L1 = 102;
	public const int BUTTON_R1 = 103;

	public const int AXIS_LS_X = 0;
	public const int AXIS_LS_Y = 1;

	protected OuyaController()
	{
	}
}

namespace OuyaSDK
{
	public class OuyaController : global::OuyaController
	{
		OuyaController()
		{
		}
	}
}
