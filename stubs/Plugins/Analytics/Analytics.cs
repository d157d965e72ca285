// Stand-in for the analytics service the game reports to: events are written to the log, nothing is sent.
using UnityEngine;

public static partial class Analytics
{
	/// <summary>Set once the editor has created or loaded a scenario in this session.</summary>
	public static bool scenarioCreatedOrLoaded;

	public static void Event(string eventName, bool logToDevelopmentAnalytics = false)
	{
		Event(eventName, null, logToDevelopmentAnalytics);
	}

	public static void Event(string eventName, int value, bool logToDevelopmentAnalytics = false)
	{
		Event(eventName, value.ToString(), logToDevelopmentAnalytics);
	}

	public static void Event(string eventName, string value, bool logToDevelopmentAnalytics = false)
	{
		Debug.Log("Analytics: " + eventName + (value != null ? " = " + value : ""));
	}
}
