using UnityEngine;

/// <summary>
/// Counts the kills made for the challenge.
/// </summary>
public class TimeTrial
{
	public static int ghostsKilled;
	public static int witchesKilled;
	
	public static void GhostKilled()
	{
		ghostsKilled++;
	}
	
	public static void WitchKilled()
	{
		witchesKilled++;
	}
}
