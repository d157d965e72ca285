using System;
using System.Collections.Generic;
using System.IO;
using BravoVel.UGC;
using Steamworks;

/// <summary>
/// The import of the user's own published scenarios: a workshop item's downloaded files (its
/// folder holds them as a local scenario's folder does) loaded as the scenario being made, then
/// saved as a local scenario with its publish data.
/// </summary>
public partial class ScenarioCreatorAPI
{
	/// <summary>The scenario of a downloaded item's folder; null if the folder holds none.</summary>
	public ExportData GetExportDataFromSteamUGCPath(string folderPath, bool isLegacy)
	{
		return File.Exists(Path.Combine(folderPath, "scenarioDataText.txt")) ? ReadFolder(folderPath) : null;
	}

	/// <summary>The metadata of a scenario's file (or of its workshop item): a "KEY=value" line a key.</summary>
	public IDictionary<MetaKeyType, string> StringToMetaData(string text)
	{
		IDictionary<MetaKeyType, string> metaData = new Dictionary<MetaKeyType, string>();
		foreach (KeyValuePair<string, string> pair in TextToPairs(text))
		{
			MetaKeyType key;
			if (Enum.TryParse(pair.Key, out key))
			{
				metaData[key] = pair.Value;
			}
		}
		return metaData;
	}

	/// <summary>The key's value of the scenario's metadata (or its absence) is written into the local file's metadata.</summary>
	public void LocalMetaDataExport(string fileName, MetaKeyType key)
	{
		string path = Path.Combine(LocalFolder(fileName), "metaDataText.txt");
		IDictionary<MetaKeyType, string> saved = StringToMetaData(File.Exists(path) ? File.ReadAllText(path) : null);
		string value;
		if (MetaData.TryGetValue(key, out value))
		{
			saved[key] = value;
		}
		else
		{
			saved.Remove(key);
		}
		File.WriteAllText(path, MetaDataToText(saved));
	}

	/// <summary>The publish data of the imported item, owned by the user: its id, visibility, and tags (languages, and else the category).</summary>
	public void LocalCreatePublish(string publishId, VisibilityStatus visibility, IList<string> tags)
	{
		PublishData publish = DefaultPublishData();
		publish.publishId = publishId;
		publish.ownerID = SteamUser.GetSteamID().m_SteamID;
		publish.visibility = visibility;
		publish.hasPublished = 1;
		foreach (string tag in tags)
		{
			// A name the game has no language code of gets the first language's.
			if (tag == "English" || CLocalisationManager.GetLanguageCode(tag) != CLocalisationManager.GetLanguageCode("English"))
			{
				publish.languageTags.Add(tag);
			}
			else
			{
				publish.categoryTag = tag;
			}
		}
		ExportPublishData = publish;
	}

	public bool CheckScenarioPathExists(string fileName)
	{
		return LocalExists(fileName);
	}

	/// <summary>Saves the scenario's parts as the named local file, with the publish data of the scenario being made beside it.</summary>
	public void LocalSaveExport(string fileName, ExportData data)
	{
		PublishData publish = ExportPublishData;
		WriteFolder(LocalFolder(fileName), data);
		LocalSavePublish(fileName, publish);
	}
}
