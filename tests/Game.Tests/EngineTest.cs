using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a new stand-in world, and the player's hands on it.
public abstract class EngineTest
{
	protected EngineTest()
	{
		Engine.Reset();
	}

	// A tap with the mouse on a world point, seen through the camera: down one frame, up the next.
	protected static void Click(Camera cam, Vector3 world)
	{
		Vector3 p = cam.WorldToScreenPoint(world);
		Engine.MouseDown(p);
		Engine.Frame();
		Engine.MouseUp(p);
		Engine.Frame();
	}

	// A finger put down on a world point (Began), held a frame, then lifted (Ended).
	protected static void Tap(Camera cam, Vector3 world, int finger = 0)
	{
		Vector3 p = cam.WorldToScreenPoint(world);
		Engine.Touch(finger, p, TouchPhase.Began);
		Engine.Frame();
		Engine.Touch(finger, p, TouchPhase.Ended);
		Engine.Frame();
	}
}
