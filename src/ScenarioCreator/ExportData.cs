using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scenario as it is kept in a file: the text of each of its parts (null for a part the scenario
/// leaves to the game's default) and the icons the user uploaded, by name. Each "...Text" field is
/// one file of the scenario's folder (ScenarioCreatorAPI.LocalSaveCurrent).
/// </summary>
public class ExportData
{
	public string scenarioDataText;
	public string metaDataText;
	public string uiStringsDataText;
	public string diseaseDataText;
	public string countryDataText;
	public string governmentActionsDataText;
	public string govNecroaDataText;
	public string govNeuraxDataText;
	public string govVampireDataText;
	public string govSimianDataText;
	public string eventDataText;

	private Dictionary<string, Texture2D> userUploadedIcons = new Dictionary<string, Texture2D>();

	public bool HasUserDefinedIcon(string name)
	{
		return !string.IsNullOrEmpty(name) && userUploadedIcons.ContainsKey(name);
	}

	public void AddUserUploadedIcon(string name, Texture2D icon)
	{
		userUploadedIcons[name] = icon;
	}

	public void RemoveUserUploadedIcon(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			userUploadedIcons.Remove(name);
		}
	}

	public Texture2D TryGetUserUploadedIcon(string name)
	{
		Texture2D icon;
		return userUploadedIcons.TryGetValue(name, out icon) ? icon : null;
	}

	/// <summary>The count of icon loads a publish waits for starts again: the scenario's icons are read.</summary>
	public void ClearCounter()
	{
		PNGLoader.iconsLoading = 0;
	}

	public Dictionary<string, Texture2D> GetCustomIcons()
	{
		return userUploadedIcons;
	}
}
