/*
 * Appends the defcon object's state and maximum to the base text, so base text Alert with state 2
 * and max 5 reads "Alert 2/5".
 */
using UnityEngine;

public class TooltipDefconObject : TooltipObject
{
	public DefconObject defcon;
	private string format = "{0} {1}/{2}";
	
	public override string Text
	{
		get { return string.Format(format, base.Text, defcon.State, defcon.Max); }
	}
}
