using UnityEngine;

/// <summary>
/// The Scenario Creator's form of GetText: a key with no text logs a warning when asked to, and
/// gives the fallback text (the key itself when there is none).
/// </summary>
public static partial class CLocalisationManager
{
	public static string GetText(string key, bool warnIfMissing, string fallback = null)
	{
		string text;
		if (TryGetText(key, out text))
		{
			return text;
		}
		if (warnIfMissing)
		{
			Debug.LogWarning("CLocalisationManager: no text for " + key);
		}
		return fallback ?? key ?? string.Empty;
	}
}
