/*
 * Writes every population total into Variables under its lower-cased demographic name.
 */
using System;
using UnityEngine;

public class TooltipPopulationBarAll : TooltipObject
{
	public Population Population
	{
		get; set;
	}

	public override bool Refresh()
	{
		if (Population == null)
			return false;

		foreach(var count in Population.Totals)
		{
			string key = count.Key.ToString().ToLower();
			// Formats with the current culture's group separator, so 1234567 gives 1,234,567 and 0
			// gives 0.
			Variables[key] = string.Format("{0:#,##0}", count.Value);
		}

		return true;
	}
}
