using System.Collections.Generic;

/// <summary>
/// What the creator keeps about a scenario's translations for publishing: the languages it is
/// tagged with, when each language's strings were last exported for translation and last imported
/// (dates as "dd/MM/yyyy HH:mm:ss"), and whether the scenario was published since the last import.
/// Saved beside the scenario by ScenarioCreatorAPI.LocalSaveEditingPublish.
/// </summary>
public class PublishData
{
	public List<string> languageTags = new List<string>();

	public int hasPublished;

	public Dictionary<string, string> exportDates = new Dictionary<string, string>();

	public Dictionary<string, string> importDates = new Dictionary<string, string>();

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
