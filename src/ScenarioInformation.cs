using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The settings of a scenario, read from the "scenario" file of its folder: its id, texts (title,
/// description, intro and end popups, end screen lines, link), icon, dates, disease types, start
/// country and population, win tech, score multiplier and languages. Text fields hold localisation
/// keys or texts; "0" or an empty value means unset (CUtils.IsValidScenarioText).
/// </summary>
public class ScenarioInformation
{
	/// <summary>The scenario's id: the folder name for official scenarios, the workshop id for custom ones.</summary>
	public string id;

	/// <summary>Where the scenario was loaded from: the resource folder of an official scenario, or the folder on disk.</summary>
	public string filePath;

	/// <summary>The short name the scenario lists use for their buttons.</summary>
	public string scenName;

	public string scenTitle;

	public string scenDescription;

	public string scenAuthorName;

	public string scenVersion;

	/// <summary>Creation date as a sortable number (e.g. 20190312); newer scenarios list first.</summary>
	public string scenCreatedDate;

	public string scenEditedDate;

	/// <summary>Sprite name of the scenario's icon (or, for a custom scenario, the name of its PNG file).</summary>
	public string scenIcon;

	public string scenLink;

	public string scenLinkTitle;

	public string scenDifficulty;

	/// <summary>The disease types the scenario may be played with, comma separated (empty: any).</summary>
	public string scenPlagueType;

	public string scenMainLanguage;

	public string scenDefaultLanguage;

	/// <summary>The first popup when choosing the start country; "%D" stands for the disease name.</summary>
	public string scenInitPopup1Title;

	public string scenInitPopup1Text;

	public string scenInitPopup2Title;

	public string scenInitPopup2Text;

	/// <summary>The popup shown when the win tech is evolved (World.ShowGameEndMessage).</summary>
	public string scenEndMessageTitle;

	public string scenEndMessageText;

	public string scenEndMessageImage;

	/// <summary>The tech that wins the game when evolved.</summary>
	public string scenGameWinTech;

	public string scenEndGameTagline;

	public string scenEndGameScreenTitlePc;

	/// <summary>The country the game starts in, when the scenario fixes one.</summary>
	public string scenNexus;

	public long scenNexusPopInfected;

	public long scenNexusPopDead;

	public long scenNexusPopZombie;

	/// <summary>Game start date as DateTime ticks; 0 keeps the standard start date.</summary>
	public long scenStartDate;

	public float scenScoreMultiplier = 1f;

	public bool scenUseCustomColour;

	/// <summary>The disease types named by scenPlagueType; names that are no disease type are skipped.</summary>
	public HashSet<Disease.EDiseaseType> GetDiseaseTypes()
	{
		HashSet<Disease.EDiseaseType> types = new HashSet<Disease.EDiseaseType>();
		if (!CUtils.IsValidScenarioText(scenPlagueType))
		{
			return types;
		}
		foreach (string part in scenPlagueType.Split(new char[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			Disease.EDiseaseType type;
			if (Enum.TryParse(part.Trim(), true, out type))
			{
				types.Add(type);
			}
			else
			{
				Debug.LogWarning("Scenario " + id + ": unknown disease type '" + part + "'");
			}
		}
		return types;
	}

	/// <summary>
	/// Reads the text of a "scenario" file: a block headed by an unindented "id:" line, then
	/// indented "key:value" lines whose keys are the field names here (scenTitle first: the stats
	/// screen shows the first value as the scenario's name). '#' starts a comment. Bools take
	/// true/false or 1/0; dates and numbers are whole numbers. A missing scenTitle takes the first
	/// value, a missing scenName the title. Unknown keys and bad values are logged and skipped.
	/// </summary>
	public static ScenarioInformation Parse(string text, string filePath)
	{
		ScenarioInformation info = new ScenarioInformation();
		info.filePath = filePath;
		string firstValue = null;
		string[] lines = (text ?? string.Empty).Replace("\r\n", "\n").Replace("\r", "\n").Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i];
			string trimmed = line.Trim();
			if (trimmed.Length == 0 || trimmed[0] == '#')
			{
				continue;
			}
			if (!char.IsWhiteSpace(line[0]) && trimmed.EndsWith(":"))
			{
				if (info.id == null)
				{
					info.id = trimmed.Substring(0, trimmed.Length - 1).Trim();
				}
				continue;
			}
			int colon = trimmed.IndexOf(':');
			if (colon <= 0)
			{
				Debug.LogWarning("Scenario file '" + filePath + "' line " + (i + 1) + " ignored: '" + line + "'");
				continue;
			}
			string value = trimmed.Substring(colon + 1).Trim();
			if (firstValue == null)
			{
				firstValue = value;
			}
			info.SetValue(trimmed.Substring(0, colon).Trim(), value);
		}
		if (string.IsNullOrEmpty(info.scenTitle))
		{
			info.scenTitle = firstValue;
		}
		if (string.IsNullOrEmpty(info.scenName))
		{
			info.scenName = info.scenTitle;
		}
		return info;
	}

	private void SetValue(string key, string value)
	{
		FieldInfo field = typeof(ScenarioInformation).GetField(key, BindingFlags.Public | BindingFlags.Instance);
		if (field == null)
		{
			Debug.LogWarning("Scenario " + id + ": unknown setting '" + key + "'");
			return;
		}
		try
		{
			Type type = field.FieldType;
			if (type == typeof(string))
			{
				field.SetValue(this, value);
			}
			else if (type == typeof(bool))
			{
				field.SetValue(this, value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase));
			}
			else
			{
				field.SetValue(this, Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("Scenario " + id + ": bad value '" + value + "' for " + key + ": " + e.Message);
		}
	}
}
