// Stand-in for the OUYA SDK's input: the controllers are a device, so the host sets their buttons and axes.
// A change set between frames belongs to the next frame: Down/Up hold during that one frame (Time.frameCount).
using System.Collections.Generic;
using UnityEngine;

namespace OuyaSDK
{
	public static class OuyaInput
	{
		class Button
		{
			public bool down;
			public int changedFrame = -1;
		}

		static readonly Dictionary<long, Button> buttons = new Dictionary<long, Button>();
		static readonly Dictionary<long, float> axes = new Dictionary<long, float>();

		// The controller state belongs to one world: after the engine's reset every button and axis is released.
		static OuyaInput()
		{
			Engine.resetting += () => { buttons.Clear(); axes.Clear(); };
		}

		// Host side.
		public static void SetButton(int player, int button, bool down)
		{
			Button b = Get(player, button, true);
			if (b.down == down)
				return;
			b.down = down;
			b.changedFrame = Time.frameCount + 1;
		}

		// Host side.
		public static void SetAxis(int player, int axis, float value)
		{
			axes[Key(player, axis)] = value;
		}

		public static bool GetButton(int player, int button)
		{
			Button b = Get(player, button, false);
			return b != null && b.down;
		}

		public static bool GetButtonDown(int player, int button)
		{
			Button b = Get(player, button, false);
			return b != null && b.down && b.changedFrame == Time.frameCount;
		}

		public static bool GetButtonUp(int player, int button)
		{
			Button b = Get(player, button, false);
			return b != null && !b.down && b.changedFrame == Time.frameCount;
		}

		public static float GetAxis(int player, int axis)
		{
			float v;
			return axes.TryGetValue(Key(player, axis), out v) ? v : 0f;
		}

		static Button Get(int player, int button, bool create)
		{
			Button b;
			if (!buttons.TryGetValue(Key(player, button), out b) && create)
				buttons[Key(player, button)] = b = new Button();
			return b;
		}

		static long Key(int player, int code)
		{
			return ((long)player << 32) | (uint)code;
		}
	}
}
