// Stand-in for Unity's Time, Input (mouse, touches, any key) and Screen, fed by the host through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		// Inside FixedUpdate and the physics messages these are the fixed step's time and length.
		public static float time { get { return (float)Engine.currentTime; } }
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : Engine.delta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realNow; } }
		public static int frameCount { get { return Engine.frame; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Settable so the host can size the screen; Unity's Screen.width and Screen.height are
		/// read-only.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		internal int id;
		internal Vector2 pos;
		internal TouchPhase state;

		public int fingerId { get { return id; } }
		public Vector2 position { get { return pos; } }
		public TouchPhase phase { get { return state; } }
	}

	// Down, Up and Began hold for the one frame after the host set them; anyKey counts keys, mouse and touches.
	public static class Input
	{
		internal static Vector3 mousePos;
		internal static bool mouseHeld, mouseDown, mouseUp, keyHeld, keyDown;
		static readonly List<Touch> touchList = new List<Touch>();

		public static Vector3 mousePosition { get { return mousePos; } }
		/// <summary>
		/// Only button 0 is modelled, so buttons 1 and 2 always read false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static bool anyKey
		{
			get
			{
				if (keyHeld || mouseHeld) return true;
				foreach (Touch t in touchList)
					if (t.state != TouchPhase.Ended && t.state != TouchPhase.Canceled) return true;
				return false;
			}
		}

		public static bool anyKeyDown
		{
			get
			{
				if (keyDown || mouseDown) return true;
				foreach (Touch t in touchList)
					if (t.state == TouchPhase.Began) return true;
				return false;
			}
		}

		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		internal static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			for (int i = 0; i < touchList.Count; i++)
			{
				if (touchList[i].id != fingerId) continue;
				Touch t = touchList[i];
				t.pos = position;
				t.state = phase;
				touchList[i] = t;
				return;
			}
			Touch n = new Touch();
			n.id = fingerId;
			n.pos = position;
			n.state = phase;
			touchList.Add(n);
		}

		internal static void SetMouse(Vector2 position, bool down)
		{
			mousePos = new Vector3(position.x, position.y, 0f);
			if (down && !mouseHeld) mouseDown = true;
			if (!down && mouseHeld) mouseUp = true;
			mouseHeld = down;
		}

		internal static void SetKey(bool held)
		{
			if (held && !keyHeld) keyDown = true;
			keyHeld = held;
		}

		internal static void EndFrame()
		{
			mouseDown = mouseUp = keyDown = false;
			touchList.RemoveAll(t => t.state == TouchPhase.Ended || t.state == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				t.state = TouchPhase.Stationary;
				touchList[i] = t;
			}
		}

		internal static void Reset()
		{
			mousePos = Vector3.zero;
			mouseHeld = mouseDown = mouseUp = keyHeld = keyDown = false;
			touchList.Clear();
		}
	}
}
