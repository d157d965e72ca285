using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The scenario's translations: its texts in its main language (each text's key, as the scenario
/// holds it, with its text), the language files kept for it under the creator's scenario data
/// folder ("ScenarioData/&lt;file name&gt;/&lt;language code&gt;.txt"), and its publish data.
/// </summary>
public partial class ScenarioCreatorAPI
{
	/// <summary>The scenario's settings that hold texts shown to the player.</summary>
	private static readonly string[] ScenarioTextFields = { "scenTitle", "scenDescription", "scenEndMessageTitle", "scenEndMessageText", "scenEndGameTagline" };

	private PublishData exportPublishData;

	private string exportPublishDataFile;

	/// <summary>The translation and publish records of the scenario being edited (read from its data folder the first time; written back there when set, for a saved scenario).</summary>
	public PublishData ExportPublishData
	{
		get
		{
			if (exportPublishData == null || exportPublishDataFile != currentlyEditingScenarioFileName)
			{
				string path = PublishDataPath();
				exportPublishData = (path != null && File.Exists(path)) ? JsonConvert.DeserializeObject<PublishData>(File.ReadAllText(path)) : new PublishData();
				exportPublishDataFile = currentlyEditingScenarioFileName;
			}
			return exportPublishData;
		}
		set
		{
			exportPublishData = value;
			exportPublishDataFile = currentlyEditingScenarioFileName;
			if (LocalExists(currentlyEditingScenarioFileName))
			{
				LocalSavePublish(currentlyEditingScenarioFileName, value);
			}
		}
	}

	/// <summary>The folder of the scenarios' language files and publish data, one folder a scenario file.</summary>
	public string GetScenarioDataPath()
	{
		return Path.Combine(Application.persistentDataPath, "ScenarioData");
	}

	private string PublishDataPath()
	{
		return string.IsNullOrEmpty(currentlyEditingScenarioFileName) ? null : PublishFile(currentlyEditingScenarioFileName);
	}

	/// <summary>Saves the scenario, and its publish data beside it.</summary>
	public void LocalSaveEditingPublish()
	{
		LocalSaveEditing();
		string path = PublishDataPath();
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, JsonConvert.SerializeObject(ExportPublishData));
	}

	/// <summary>
	/// The scenario's texts to translate, by key, in the main language: its settings' texts, its
	/// events' texts and, for the base language, its replaced interface texts.
	/// </summary>
	public Dictionary<string, string> GetCustomLanguagePairs(string language, bool isBaseLanguage = false)
	{
		Dictionary<string, string> pairs = new Dictionary<string, string>();
		foreach (string field in ScenarioTextFields)
		{
			string text = (string)typeof(ScenarioInformation).GetField(field).GetValue(ScenarioData);
			if (CUtils.IsValidScenarioText(text))
			{
				pairs[text] = CLocalisationManager.GetText(text);
			}
		}
		foreach (string text in EventTexts())
		{
			pairs[text] = CLocalisationManager.GetText(text);
		}
		if (isBaseLanguage && !useDefaultUIStrings)
		{
			foreach (KeyValuePair<string, string> pair in UiStringReplacement)
			{
				pairs[pair.Key] = pair.Value;
			}
		}
		return pairs;
	}

	/// <summary>Keeps the translations of texts the scenario still has, and leaves to translate only the texts without one.</summary>
	public void CullLanguagePairs(ref Dictionary<string, string> translated, ref Dictionary<string, string> toTranslate)
	{
		Dictionary<string, string> kept = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> pair in translated)
		{
			if (toTranslate.ContainsKey(pair.Key))
			{
				kept[pair.Key] = pair.Value;
				toTranslate.Remove(pair.Key);
			}
		}
		translated = kept;
	}

	/// <summary>The main language's texts (a language file's lines) become the scenario's strings, kept with its language files.</summary>
	public void SetMainCustomLanguage(string language, string languageData)
	{
		string folder = Path.Combine(GetScenarioDataPath(), currentlyEditingScenarioFileName);
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, CLocalisationManager.GetLanguageCode(language) + ".txt"), languageData);
		ScenarioData.scenMainLanguage = language;
	}

	/// <summary>The language files kept for the scenario (its main language's and the imported translations) become its languages.</summary>
	private void LoadLanguageFiles()
	{
		CLocalisationManager.ClearCustomLanguages(ScenarioData.scenMainLanguage);
		foreach (string language in CLocalisationManager.GetLanguages())
		{
			string path = Path.Combine(GetScenarioDataPath(), currentlyEditingScenarioFileName, CLocalisationManager.GetLanguageCode(language) + ".txt");
			if (File.Exists(path))
			{
				CLocalisationManager.ImportCustomLanguageFile(language, path, path);
			}
		}
	}

	/// <summary>The texts the scenario's events show: popups' titles and messages, news.</summary>
	private IEnumerable<string> EventTexts()
	{
		foreach (GameEvent gameEvent in GameEvents)
		{
			foreach (EventOutcome outcome in gameEvent.outcomes)
			{
				List<ParameterisedString> texts = new List<ParameterisedString> { outcome.popupTitle, outcome.popupMessage };
				texts.AddRange(outcome.newsMessages ?? new List<ParameterisedString>());
				foreach (ParameterisedString text in texts)
				{
					if (text != null && text.useLocalisation && CUtils.IsValidScenarioText(text.text))
					{
						yield return text.text;
					}
				}
			}
		}
	}
}
