// Part of the stand-ins for the device and service plug-ins (OUYA input, ads, store): tells them when the engine's
// reset has started a new world, by a hidden marker object that the reset destroys, so their state starts afresh.
using UnityEngine;

internal static class StandInWorld
{
	static GameObject marker;
	static int generation;

	internal static int Generation
	{
		get
		{
			if (marker == null)
			{
				marker = new GameObject("(stand-ins)");
				generation++;
			}
			return generation;
		}
	}
}
