using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The Scenario Creator's data: the scenario being made (its settings, disease, world, government
/// actions and events) and its files. The screens read and write it through Instance. Local
/// scenarios are folders under "Scenarios" in the creator's data folder, one file a part.
/// </summary>
public partial class ScenarioCreatorAPI
{
	/// <summary>The version of the creator, written into each scenario it makes.</summary>
	public static int m_VersionNumber = 1;

	/// <summary>The version of the game the creator makes scenarios for.</summary>
	public static string m_mainGameVersionNumber = Application.version;

	private static ScenarioCreatorAPI instance;

	public static ScenarioCreatorAPI Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ScenarioCreatorAPI();
			}
			return instance;
		}
	}

	/// <summary>True once a new scenario is created or one is loaded, until it is closed.</summary>
	public bool scenarioCreated;

	/// <summary>The scenario's settings; null until a scenario is created or loaded.</summary>
	public ScenarioInformation ScenarioData;

	public IDictionary<MetaKeyType, string> MetaData = new Dictionary<MetaKeyType, string>();

	/// <summary>The scenario's files and uploaded icons.</summary>
	public ExportData ExportData = new ExportData();

	/// <summary>The disease the disease editor works on; null while the scenario leaves the disease to the player.</summary>
	public Disease CurrentDisease;

	public List<Country> Countries = new List<Country>();

	public List<GameEvent> GameEvents = new List<GameEvent>();

	/// <summary>The scenario's replacements of the game's interface texts (key, text).</summary>
	public List<KeyValuePair<string, string>> UiStringReplacement = new List<KeyValuePair<string, string>>();

	public bool useDefaultDisease = true;
	public bool useDefaultWorld = true;
	public bool useDefaultGovernmentActions = true;
	public bool useDefaultEvents = true;
	public bool useDefaultUIStrings = true;

	/// <summary>The local file the scenario was last loaded from or saved to.</summary>
	public string currentlyEditingScenarioFileName;

	/// <summary>Called when a scenario has been loaded, for the editors to show it.</summary>
	public Action onScenarioLoaded;

	/// <summary>Whether the scenario differs from its local file.</summary>
	public bool scenarioHasChanged
	{
		get
		{
			if (ScenarioData == null)
			{
				return false;
			}
			if (string.IsNullOrEmpty(currentlyEditingScenarioFileName) || !LocalExists(currentlyEditingScenarioFileName))
			{
				return true;
			}
			ExportData saved = ReadLocal(currentlyEditingScenarioFileName);
			return saved.scenarioDataText != ScenarioToText(ScenarioData) || saved.metaDataText != MetaDataToText(MetaData);
		}
	}

	#region New scenario

	/// <summary>A fresh scenario: the game's world, every disease type allowed, no start date.</summary>
	public void LoadDefaults()
	{
		ScenarioData = new ScenarioInformation();
		ScenarioData.id = "custom";
		ScenarioData.scenVersion = m_VersionNumber.ToString();
		ScenarioData.scenStartDate = -1;
		ScenarioData.scenPlagueType = GetDefaultPlagueTypes();
		MetaData = new Dictionary<MetaKeyType, string>();
		ExportData = new ExportData();
		UiStringReplacement = new List<KeyValuePair<string, string>>();
		CurrentDisease = null;
		LoadDefaultWorld();
		govActions.Clear();
		GameEvents = new List<GameEvent>();
		useDefaultDisease = useDefaultWorld = useDefaultGovernmentActions = useDefaultEvents = useDefaultUIStrings = true;
		currentlyEditingScenarioFileName = null;
	}

	/// <summary>The scenario's disease becomes a new one of the type, with the type's data from the game; the scenario is locked to it.</summary>
	public void SetNewDiseaseType(Disease.EDiseaseType type)
	{
		SPDisease disease = new SPDisease();
		disease.diseaseType = type;
		disease.Initialise();
		CurrentDisease = disease;
		useDefaultDisease = false;
		ScenarioData.scenPlagueType = type.ToString();
	}

	/// <summary>No disease of the scenario's own: the player picks any type.</summary>
	public void ResetDiseaseTypes()
	{
		CurrentDisease = null;
		useDefaultDisease = true;
		ScenarioData.scenPlagueType = GetDefaultPlagueTypes();
	}

	/// <summary>The disease types of a scenario whose disease is not locked: no list, which the game reads as every type allowed.</summary>
	public string GetDefaultPlagueTypes()
	{
		return string.Empty;
	}

	/// <summary>The creation date, and the version, of a scenario just made.</summary>
	public void FinialiseNewScenario()
	{
		ScenarioData.scenCreatedDate = DateTime.Today.Day + "." + DateTime.Today.Month + "." + DateTime.Today.Year;
		ScenarioData.scenEditedDate = ScenarioData.scenCreatedDate;
		ScenarioData.scenVersion = m_VersionNumber.ToString();
	}

	/// <summary>Closes the scenario: nothing is being made.</summary>
	public void ClearScenarioInformation()
	{
		ScenarioData = null;
		MetaData = new Dictionary<MetaKeyType, string>();
		ExportData = new ExportData();
		UiStringReplacement = new List<KeyValuePair<string, string>>();
		CurrentDisease = null;
		GameEvents = new List<GameEvent>();
		currentlyEditingScenarioFileName = null;
	}

	public void SetMetaDataValue(MetaKeyType key, string value)
	{
		MetaData[key] = value;
	}

	#endregion

	#region Files

	private static string ScenariosFolder
	{
		get { return Path.Combine(Application.persistentDataPath, "Scenarios"); }
	}

	private static string LocalFolder(string fileName)
	{
		return Path.Combine(ScenariosFolder, fileName);
	}

	/// <summary>The names of the local scenarios, in order.</summary>
	public List<string> LocalList()
	{
		List<string> names = new List<string>();
		if (Directory.Exists(ScenariosFolder))
		{
			foreach (string dir in Directory.GetDirectories(ScenariosFolder))
			{
				names.Add(Path.GetFileName(dir));
			}
		}
		names.Sort(StringComparer.OrdinalIgnoreCase);
		return names;
	}

	public bool LocalExists(string fileName)
	{
		return !string.IsNullOrEmpty(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && File.Exists(Path.Combine(LocalFolder(fileName), "scenarioDataText.txt"));
	}

	public void LocalDelete(string fileName)
	{
		if (LocalExists(fileName))
		{
			Directory.Delete(LocalFolder(fileName), true);
		}
	}

	/// <summary>The settings of a local scenario, without loading it.</summary>
	public ScenarioInformation LocalInformation(string fileName)
	{
		return LocalExists(fileName) ? ScenarioInformation.Parse(File.ReadAllText(Path.Combine(LocalFolder(fileName), "scenarioDataText.txt")), LocalFolder(fileName)) : null;
	}

	/// <summary>Saves the scenario as the named local file, which it is edited as from then on.</summary>
	public void LocalSaveCurrent(string fileName)
	{
		currentlyEditingScenarioFileName = fileName;
		LocalSaveEditing();
	}

	/// <summary>Saves the scenario over the local file it is edited as.</summary>
	public void LocalSaveEditing()
	{
		string folder = LocalFolder(currentlyEditingScenarioFileName);
		ScenarioData.scenEditedDate = DateTime.Today.Day + "." + DateTime.Today.Month + "." + DateTime.Today.Year;
		ExportData.scenarioDataText = ScenarioToText(ScenarioData);
		ExportData.metaDataText = MetaDataToText(MetaData);
		ExportData.uiStringsDataText = useDefaultUIStrings ? null : PairsToText(UiStringReplacement);
		ExportData.countryDataText = useDefaultWorld ? null : WorldToText();
		ExportData.diseaseDataText = useDefaultDisease || CurrentDisease == null ? null : DiseaseToText(CurrentDisease);
		SaveGovActions();
		ExportData.eventDataText = useDefaultEvents ? null : EventsToXML();
		WriteFolder(folder, ExportData);
	}

	/// <summary>Writes the scenario's parts into the folder, a file a part, and its icons; what it held before goes.</summary>
	private static void WriteFolder(string folder, ExportData data)
	{
		if (Directory.Exists(folder))
		{
			Directory.Delete(folder, true);
		}
		Directory.CreateDirectory(folder);
		foreach (FieldInfo field in TextFields())
		{
			string text = (string)field.GetValue(data);
			if (text != null)
			{
				File.WriteAllText(Path.Combine(folder, field.Name + ".txt"), text);
			}
		}
		foreach (KeyValuePair<string, Texture2D> icon in data.GetCustomIcons())
		{
			File.WriteAllBytes(Path.Combine(folder, icon.Key + ".png"), icon.Value.EncodeToPNG());
		}
	}

	/// <summary>Loads the named local file as the scenario being made, and returns its parts.</summary>
	public ExportData LocalImport(string fileName)
	{
		ExportData data = ReadLocal(fileName);
		LocalForceImport(data);
		ScenarioData.filePath = LocalFolder(fileName);
		currentlyEditingScenarioFileName = fileName;
		LoadLanguageFiles();
		if (onScenarioLoaded != null)
		{
			onScenarioLoaded();
		}
		return data;
	}

	/// <summary>The scenario's parts become the scenario being made, which no local file holds yet.</summary>
	public void LocalForceImport(ExportData data)
	{
		ExportData = data;
		ScenarioData = ScenarioInformation.Parse(data.scenarioDataText, null);
		MetaData = StringToMetaData(data.metaDataText);
		useDefaultUIStrings = data.uiStringsDataText == null;
		UiStringReplacement = TextToPairs(data.uiStringsDataText);
		useDefaultDisease = data.diseaseDataText == null;
		useDefaultWorld = data.countryDataText == null;
		useDefaultGovernmentActions = data.governmentActionsDataText == null && data.govNecroaDataText == null && data.govNeuraxDataText == null && data.govVampireDataText == null && data.govSimianDataText == null;
		useDefaultEvents = data.eventDataText == null;
		LoadDisease(data.diseaseDataText);
		LoadWorld(data.countryDataText);
		LoadGovActions(data);
		GameEvents = EventsFromXML(data.eventDataText);
		currentlyEditingScenarioFileName = null;
	}

	private ExportData ReadLocal(string fileName)
	{
		return ReadFolder(LocalFolder(fileName));
	}

	/// <summary>The scenario files of a folder, one a part, and its icons.</summary>
	private static ExportData ReadFolder(string folder)
	{
		ExportData data = new ExportData();
		foreach (FieldInfo field in TextFields())
		{
			string path = Path.Combine(folder, field.Name + ".txt");
			field.SetValue(data, File.Exists(path) ? File.ReadAllText(path) : null);
		}
		foreach (string png in Directory.GetFiles(folder, "*.png"))
		{
			Texture2D icon = new Texture2D(1, 1);
			icon.LoadImage(File.ReadAllBytes(png));
			data.AddUserUploadedIcon(Path.GetFileNameWithoutExtension(png), icon);
		}
		return data;
	}

	/// <summary>An icon of a scenario's folder, loaded as an upload would be.</summary>
	public void GetLocalImageFromFile(string folder, string iconName, PNGLoader.TextureLoaded callback)
	{
		PNGLoader.instance.LocalLoadPNG(iconName, folder, callback, 184, 184, TextureFormat.ARGB32);
	}

	/// <summary>Reads a file of "KEY=Text" lines as the scenario's interface texts; false if it holds none.</summary>
	public bool ImportUIStringReplacement(string path)
	{
		List<KeyValuePair<string, string>> pairs = File.Exists(path) ? TextToPairs(File.ReadAllText(path)) : new List<KeyValuePair<string, string>>();
		if (pairs.Count == 0)
		{
			return false;
		}
		UiStringReplacement = pairs;
		useDefaultUIStrings = false;
		return true;
	}

	private static IEnumerable<FieldInfo> TextFields()
	{
		foreach (FieldInfo field in typeof(ExportData).GetFields())
		{
			if (field.FieldType == typeof(string) && field.Name.EndsWith("Text"))
			{
				yield return field;
			}
		}
	}

	/// <summary>The scenario's settings in the form ScenarioInformation.Parse reads: an "id:" line, then an indented "key:value" line a setting.</summary>
	private static string ScenarioToText(ScenarioInformation info)
	{
		StringBuilder text = new StringBuilder(info.id + ":\n");
		foreach (FieldInfo field in typeof(ScenarioInformation).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object value = field.GetValue(info);
			if (value != null && field.Name != "id" && field.Name != "filePath")
			{
				text.Append('\t').Append(field.Name).Append(':').Append(Convert.ToString(value, CultureInfo.InvariantCulture).Replace("\n", " ")).Append('\n');
			}
		}
		return text.ToString();
	}

	private static string MetaDataToText(IDictionary<MetaKeyType, string> metaData)
	{
		List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
		foreach (KeyValuePair<MetaKeyType, string> pair in metaData)
		{
			pairs.Add(new KeyValuePair<string, string>(pair.Key.ToString(), pair.Value));
		}
		return PairsToText(pairs);
	}

	private static string PairsToText(List<KeyValuePair<string, string>> pairs)
	{
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in pairs)
		{
			text.Append(pair.Key).Append('=').Append((pair.Value ?? "").Replace("\n", "\\n")).Append('\n');
		}
		return text.ToString();
	}

	private static List<KeyValuePair<string, string>> TextToPairs(string text)
	{
		List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
		foreach (string line in (text ?? "").Replace("\r\n", "\n").Split('\n'))
		{
			int equals = line.IndexOf('=');
			if (equals > 0)
			{
				pairs.Add(new KeyValuePair<string, string>(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Replace("\\n", "\n")));
			}
		}
		return pairs;
	}

	#endregion
}
