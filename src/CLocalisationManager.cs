using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's text in the active language. Each language is a text file in Resources,
/// "Localisation/" + language name (e.g. Localisation/English.txt), with one "KEY=Text" a line;
/// lines starting with '#' and lines without '=' are skipped, and "\n" in a text is a line break.
/// Keys are matched without regard to case. A key missing from the active language comes from
/// English, and a key missing there too shows as the key itself, so plain sentences can be passed
/// as keys. Texts may hold "%name" variables (GetLocalisedText fills them in).
/// The chosen language is kept in PlayerPrefs.
/// </summary>
public static partial class CLocalisationManager
{
	public enum ETextType
	{
		EAllText
	}

	/// <summary>
	/// Raised after the active language changes, with the language name and its code.
	/// </summary>
	public static Action<string, string> languageChangeEvent;

	private const string DEFAULT_LANGUAGE = "English";
	private const string RESOURCE_FOLDER = "Localisation/";
	private const string PREF_LANGUAGE = "language";

	/// <summary>
	/// Every language the game knows, with its code. GetLanguages lists those that have a file.
	/// </summary>
	private static readonly string[,] knownLanguages = new string[,]
	{
		{ "English", "en" },
		{ "French", "fr" },
		{ "German", "de" },
		{ "Spanish", "es" },
		{ "Italian", "it" },
		{ "Japanese", "ja" },
		{ "Norwegian", "no" },
		{ "Polish", "pl" },
		{ "Portuges", "pt" },
		{ "Russian", "ru" },
		{ "Turkish", "tr" },
		{ "Chinese Traditional", "zh-Hant" },
		{ "Chinese Simplified", "zh-Hans" },
		{ "Korean", "ko" },
	};

	private static string activeLanguage;
	private static Dictionary<string, string> activeStrings;
	private static Dictionary<string, string> defaultStrings;
	private static string[] availableLanguages;

	/// <summary>
	/// The active language's name, e.g. "English". Setting it to a language that has a file
	/// loads that file, stores the choice and raises languageChangeEvent; other names are ignored.
	/// </summary>
	public static string ActiveLanguage
	{
		get
		{
			EnsureLoaded();
			return activeLanguage;
		}
		set
		{
			EnsureLoaded();
			if (string.IsNullOrEmpty(value) || value == activeLanguage)
			{
				return;
			}
			Dictionary<string, string> strings = LoadLanguage(value);
			if (strings == null)
			{
				Debug.LogWarning("CLocalisationManager: no strings for language " + value);
				return;
			}
			activeLanguage = value;
			activeStrings = strings;
			PlayerPrefs.SetString(PREF_LANGUAGE, value);
			PlayerPrefs.Save();
			if (languageChangeEvent != null)
			{
				languageChangeEvent(activeLanguage, GetLanguageCode(activeLanguage));
			}
		}
	}

	#region Text

	/// <summary>
	/// The text of a key in the active language; the key itself if there is none.
	/// </summary>
	public static string GetText(string key)
	{
		string text;
		if (TryGetText(key, out text))
		{
			return text;
		}
		return key ?? string.Empty;
	}

	/// <summary>
	/// As GetText(key): every text is of the one type there is.
	/// </summary>
	public static string GetText(string key, ETextType textType)
	{
		return GetText(key);
	}

	/// <summary>
	/// False, with the key as the text, if neither the active language nor English has the key.
	/// </summary>
	public static bool TryGetText(string key, out string text)
	{
		EnsureLoaded();
		if (string.IsNullOrEmpty(key))
		{
			text = string.Empty;
			return false;
		}
		if (activeStrings.TryGetValue(key, out text) || defaultStrings.TryGetValue(key, out text))
		{
			return true;
		}
		text = key;
		return false;
	}

	/// <summary>
	/// True if the active language (or English) has a text for the key.
	/// </summary>
	public static bool LanguageHasTag(string key)
	{
		string text;
		return TryGetText(key, out text);
	}

	/// <summary>
	/// A text the active language gives as usable: not empty, and not "0" or "-", which mark
	/// something the language leaves out (such as a link).
	/// </summary>
	public static bool IsValidString(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		string trimmed = text.Trim();
		return trimmed.Length > 0 && trimmed != "0" && trimmed != "-";
	}

	public static string GetLocalisedText(string key)
	{
		return GetText(key);
	}

	/// <summary>
	/// The text of a key with each "%name" replaced by variables[name], e.g. "%country"; a name
	/// may be given with its '%' ("%val", as MPBuffIcon does). Longer names are replaced first, so
	/// "%s" does not eat into "%source".
	/// </summary>
	public static string GetLocalisedText(string key, Dictionary<string, string> variables)
	{
		string text = GetText(key);
		if (variables == null || variables.Count == 0)
		{
			return text;
		}

		List<string> names = new List<string>(variables.Keys);
		names.Sort((a, b) => b.Length.CompareTo(a.Length));
		StringBuilder builder = new StringBuilder(text);
		for (int i = 0; i < names.Count; i++)
		{
			if (!string.IsNullOrEmpty(names[i]))
			{
				builder.Replace("%" + names[i].TrimStart('%'), variables[names[i]] ?? string.Empty);
			}
		}
		return builder.ToString();
	}

	/// <summary>
	/// The text of a key with its "%s" marks replaced in order by the values: the first "%s" by
	/// values[0], the second by values[1], and so on. Marks beyond the values stay as they are.
	/// </summary>
	public static string GetLocalisedText(string key, string[] values)
	{
		string text = GetText(key);
		if (values == null || values.Length == 0)
		{
			return text;
		}
		return FillMarks(text, values);
	}

	/// <summary>
	/// A key's name in the active language: the text of "Key_" + the KeyCode name if there is
	/// one, else CActionManager.FriendlyName.
	/// </summary>
	public static string GetTextFromKeyCode(KeyCode key)
	{
		string text;
		if (TryGetText("Key_" + key.ToString(), out text))
		{
			return text;
		}
		return CActionManager.FriendlyName(key);
	}

	#endregion

	#region Languages

	/// <summary>
	/// The names of the languages that have a strings file, English first.
	/// </summary>
	public static string[] GetLanguages()
	{
		if (availableLanguages == null)
		{
			List<string> found = new List<string>();
			for (int i = 0; i < knownLanguages.GetLength(0); i++)
			{
				if (LoadStringsAsset(knownLanguages[i, 0]) != null)
				{
					found.Add(knownLanguages[i, 0]);
				}
			}
			availableLanguages = found.ToArray();
		}
		return (string[])availableLanguages.Clone();
	}

	public static int GetLanguageNum()
	{
		return GetLanguages().Length;
	}

	public static string GetLanguageName(int index)
	{
		string[] languages = GetLanguages();
		if (index < 0 || index >= languages.Length)
		{
			return string.Empty;
		}
		return languages[index];
	}

	/// <summary>
	/// The index of the active language in GetLanguages, or -1.
	/// </summary>
	public static int GetCurrentLanguageID()
	{
		return Array.IndexOf(GetLanguages(), ActiveLanguage);
	}

	/// <summary>
	/// A language's display name: the text of "Language_Name_" + the name (spaces as '_'), or
	/// the name itself.
	/// </summary>
	public static string GetLocalisedLanguageName(string language)
	{
		if (string.IsNullOrEmpty(language))
		{
			return string.Empty;
		}
		string text;
		if (TryGetText("Language_Name_" + language.Replace(" ", "_"), out text))
		{
			return text;
		}
		return language;
	}

	public static string GetLanguageNameLocalised(string language)
	{
		return GetLocalisedLanguageName(language);
	}

	/// <summary>
	/// The short code of a language, e.g. "en" for English; "en" for a language it does not know.
	/// </summary>
	public static string GetLanguageCode(string language)
	{
		for (int i = 0; i < knownLanguages.GetLength(0); i++)
		{
			if (string.Equals(knownLanguages[i, 0], language, StringComparison.OrdinalIgnoreCase))
			{
				return knownLanguages[i, 1];
			}
		}
		return knownLanguages[0, 1];
	}

	/// <summary>
	/// The game's language name for a system language, English when the game has no such
	/// language.
	/// </summary>
	public static string AppLanguageConversion(SystemLanguage systemLanguage)
	{
		string name = systemLanguage.ToString();
		switch (name)
		{
			case "Portuguese":
				return "Portuges";
			case "Chinese":
			case "ChineseSimplified":
				return "Chinese Simplified";
			case "ChineseTraditional":
				return "Chinese Traditional";
		}
		for (int i = 0; i < knownLanguages.GetLength(0); i++)
		{
			if (knownLanguages[i, 0] == name)
			{
				return name;
			}
		}
		return DEFAULT_LANGUAGE;
	}

	#endregion

	#region Loading

	/// <summary>
	/// Loads English and the stored language the first time any text is asked for.
	/// </summary>
	private static void EnsureLoaded()
	{
		if (activeStrings != null)
		{
			return;
		}

		defaultStrings = LoadLanguage(DEFAULT_LANGUAGE) ?? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		activeLanguage = DEFAULT_LANGUAGE;
		activeStrings = defaultStrings;

		string stored = PlayerPrefs.GetString(PREF_LANGUAGE, DEFAULT_LANGUAGE);
		if (stored != DEFAULT_LANGUAGE)
		{
			Dictionary<string, string> strings = LoadLanguage(stored);
			if (strings != null)
			{
				activeLanguage = stored;
				activeStrings = strings;
			}
		}
	}

	private static TextAsset LoadStringsAsset(string language)
	{
		return Resources.Load(RESOURCE_FOLDER + language) as TextAsset;
	}

	/// <summary>
	/// The strings of a language, or null if it has no file.
	/// </summary>
	private static Dictionary<string, string> LoadLanguage(string language)
	{
		TextAsset asset = LoadStringsAsset(language);
		if (asset == null)
		{
			return null;
		}
		return Parse(asset.text);
	}

	/// <summary>
	/// Reads "KEY=Text" lines. The first '=' ends the key; both sides are trimmed. A later line
	/// with the same key replaces the earlier one.
	/// </summary>
	private static Dictionary<string, string> Parse(string data)
	{
		Dictionary<string, string> strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		if (string.IsNullOrEmpty(data))
		{
			return strings;
		}

		string[] lines = data.TrimStart('\uFEFF').Replace("\r\n", "\n").Replace("\r", "\n").Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].Trim();
			if (line.Length == 0 || line[0] == '#')
			{
				continue;
			}
			int equals = line.IndexOf('=');
			if (equals <= 0)
			{
				continue;
			}
			string key = line.Substring(0, equals).Trim();
			string text = line.Substring(equals + 1).Trim().Replace("\\n", "\n");
			strings[key] = text;
		}
		return strings;
	}

	#endregion
}
