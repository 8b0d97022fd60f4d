/*
 * Gives UTC wall-clock seconds (100-ns ticks times 1e-7) and seconds elapsed since the class's
 * static initialization.
 */
using UnityEngine;

public static class SystemTime
{
	public static double time
	{
		get
		{
			long ticks = System.DateTime.UtcNow.Ticks;
			return ticks * 1.0e-7d;
		}
	}

	public static double timeSinceLaunch
	{
		get
		{
			return time - _timeAtLaunch;
		}
	}
	private static double _timeAtLaunch = time;
}
