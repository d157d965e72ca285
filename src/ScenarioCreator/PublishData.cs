using System;
using System.Collections.Generic;
using BravoVel.UGC;
using Newtonsoft.Json;

/// <summary>
/// What the creator keeps about a scenario's publishing, beside the scenario: its workshop id
/// (empty while unpublished), its owner and visibility there, its category and language tags, when
/// each language's strings were last exported for translation and imported (dates as
/// "dd/MM/yyyy HH:mm:ss"), and whether it was published since the last import. Saved by
/// ScenarioCreatorAPI.LocalSavePublish, and LocalSaveEditingPublish for the scenario being edited.
/// </summary>
public class PublishData
{
	public string publishId = "";

	public ulong ownerID;

	public VisibilityStatus visibility = VisibilityStatus.None;

	/// <summary>True once the scenario has been taken off the workshop.</summary>
	public bool isDeleted;

	public string categoryTag;

	public List<string> languageTags = new List<string>();

	public int hasPublished;

	public Dictionary<string, string> exportDates = new Dictionary<string, string>();

	public Dictionary<string, string> importDates = new Dictionary<string, string>();

	/// <summary>Called when a publish, republish or visibility change has changed the data.</summary>
	[JsonIgnore] public Action<PublishData> onDataUpdated;

	public bool HasExportData(string language)
	{
		return exportDates.ContainsKey(language);
	}

	public bool HasImportData(string language)
	{
		return importDates.ContainsKey(language);
	}

	public string GetExportDate(string language)
	{
		string date;
		return exportDates.TryGetValue(language, out date) ? date : null;
	}

	public string GetImportDate(string language)
	{
		string date;
		return importDates.TryGetValue(language, out date) ? date : null;
	}

	public void AddExportData(string language, string date)
	{
		exportDates[language] = date;
	}

	public void AddImportData(string language, string date)
	{
		importDates[language] = date;
	}
}
