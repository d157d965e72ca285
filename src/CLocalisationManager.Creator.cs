using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The Scenario Creator's form of GetText (a key with no text logs a warning when asked to, and
/// gives the fallback text, the key itself when there is none or it is empty), and its language files: every
/// text of a language, with a scenario's replacements, as "KEY=Text" lines; a scenario's own texts in
/// its main language and the translations imported for it (by language).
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
		return string.IsNullOrEmpty(fallback) ? key ?? string.Empty : fallback;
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

	/// <summary>The main language of the scenario being made, once it is chosen.</summary>
	public static string mainLanguage;

	private static readonly Dictionary<string, Dictionary<string, string>> importedLanguages = new Dictionary<string, Dictionary<string, string>>();

	/// <summary>The scenario's texts in its main language become that language's texts.</summary>
	public static void SetMainCustomLanguage(string language, Dictionary<string, string> pairs)
	{
		mainLanguage = language;
		importedLanguages[language] = new Dictionary<string, string>(pairs, System.StringComparer.OrdinalIgnoreCase);
	}

	/// <summary>Forgets the languages of the scenario made before.</summary>
	public static void ClearCustomLanguages(string main)
	{
		mainLanguage = main;
		importedLanguages.Clear();
	}

	public static bool HasImportedLanguage(string language)
	{
		return importedLanguages.ContainsKey(language);
	}

	/// <summary>The scenario's texts in the language as they were imported (a copy); empty when none were.</summary>
	public static Dictionary<string, string> GetImportedLanguagePairs(string language)
	{
		Dictionary<string, string> pairs;
		return importedLanguages.TryGetValue(language, out pairs) ? new Dictionary<string, string>(pairs, System.StringComparer.OrdinalIgnoreCase) : new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Reads a translated language file ("KEY=Text" lines) as the language's texts and keeps a copy at
	/// storePath; false, with nothing changed, when the file holds no texts.
	/// </summary>
	public static bool ImportCustomLanguageFile(string language, string storePath, string importPath)
	{
		Dictionary<string, string> pairs = File.Exists(importPath) ? Parse(File.ReadAllText(importPath)) : null;
		if (pairs == null || pairs.Count == 0)
		{
			return false;
		}
		if (Path.GetFullPath(storePath) != Path.GetFullPath(importPath))
		{
			Directory.CreateDirectory(Path.GetDirectoryName(storePath));
			File.Copy(importPath, storePath, true);
		}
		importedLanguages[language] = pairs;
		return true;
	}

	/// <summary>The pairs as the lines of a language file, those of each collection in turn.</summary>
	public static string LanguagePairsToData(string language, params Dictionary<string, string>[] pairs)
	{
		StringBuilder data = new StringBuilder();
		foreach (Dictionary<string, string> collection in pairs)
		{
			foreach (KeyValuePair<string, string> pair in collection)
			{
				data.Append(pair.Key).Append('=').Append(pair.Value.Replace("\n", "\\n")).Append('\n');
			}
		}
		return data.ToString();
	}
}
