using System.Collections.Generic;

/// <summary>
/// A scenario's own texts: its "strings" file ("KEY=Text" lines, as a language file) joins the
/// game's texts when the scenario is loaded, in every language, without replacing a text the
/// language has.
/// </summary>
public static partial class CLocalisationManager
{
	public static void AddScenarioStrings(string data)
	{
		if (string.IsNullOrEmpty(data))
		{
			return;
		}
		EnsureLoaded();
		foreach (KeyValuePair<string, string> pair in Parse(data))
		{
			if (!defaultStrings.ContainsKey(pair.Key))
			{
				defaultStrings[pair.Key] = pair.Value;
			}
			if (!activeStrings.ContainsKey(pair.Key))
			{
				activeStrings[pair.Key] = pair.Value;
			}
		}
	}
}
