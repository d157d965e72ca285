using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The Scenario Creator's form of GetText (a key with no text logs a warning when asked to, and
/// gives the fallback text, the key itself when there is none), and its language files: every
/// text of a language, with a scenario's replacements, as "KEY=Text" lines.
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

	/// <summary>Every text of the language (English where it has none), with the replacements, as the lines of a language file.</summary>
	public static string LanguagePairsToData(string language, List<KeyValuePair<string, string>> replacements)
	{
		EnsureLoaded();
		Dictionary<string, string> texts = new Dictionary<string, string>(defaultStrings, System.StringComparer.OrdinalIgnoreCase);
		foreach (KeyValuePair<string, string> pair in LoadLanguage(language) ?? new Dictionary<string, string>())
		{
			texts[pair.Key] = pair.Value;
		}
		foreach (KeyValuePair<string, string> pair in replacements)
		{
			texts[pair.Key] = pair.Value;
		}
		StringBuilder data = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in texts)
		{
			data.Append(pair.Key).Append('=').Append(pair.Value.Replace("\n", "\\n")).Append('\n');
		}
		return data.ToString();
	}

	public static void ExportLanguageFile(string data, string path)
	{
		File.WriteAllText(path, data);
	}
}
