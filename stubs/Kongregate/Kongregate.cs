// A stand-in for the Kongregate game portal's statistics service, which can't be reached here: it
// keeps each stat's submitted total and logs each submission.
using System.Collections.Generic;
using UnityEngine;

public class Kongregate
{
	public static Dictionary<string, int> totals = new Dictionary<string, int>();

	public static void SubmitStat(string statName, int value)
	{
		int total;
		totals.TryGetValue(statName, out total);
		totals[statName] = total + value;
		Debug.Log("Kongregate stat submitted: " + statName + " " + value);
	}
}
