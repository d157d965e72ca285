using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A scenario loaded from its folder: the settings of its "scenario" file and the disease
/// definition of its "disease" file (given to CGameManager.ImportDisease), its events (the
/// "events" XML, see GameEvent) and its texts (the "strings" file of "KEY=Text" lines, added to
/// the game's texts), plus, for a custom scenario, its icon picture. Official scenarios come from the resources
/// (Data/OfficialScenarios/&lt;id&gt;.scenario/), custom ones from a folder on disk.
/// </summary>
public class Scenario
{
	public const string OfficialScenariosPath = "Data/OfficialScenarios/";

	public const string ScenarioFileName = "scenario";

	public const string DiseaseFileName = "disease";

	public const string EventsFileName = "events";

	public const string StringsFileName = "strings";

	public ScenarioInformation scenarioInformation;

	/// <summary>The scenario's disease definition, or null when it keeps the standard diseases.</summary>
	public string diseaseData;

	/// <summary>The scenario's events; empty when it has none.</summary>
	public List<GameEvent> events = new List<GameEvent>();

	/// <summary>True for the game's own scenarios, false for downloaded ones.</summary>
	public bool isOfficial;

	/// <summary>A custom scenario's own icon; null when it uses the sprite named by scenIcon.</summary>
	public Texture2D customScenarioIcon;

	/// <summary>Icon pictures still being read; callers wait for 0 before using the scenario.</summary>
	public int iconsLoading;

	/// <summary>
	/// Loads a scenario. From the resources (fromResources) path is the scenario's resource folder,
	/// or only its id; the result is never null, and a missing file is logged. From disk the folder
	/// is basePath (or path when basePath is not given), the files may end in ".txt", and null is
	/// returned when the folder has no scenario file; loadIcons then starts reading the icon
	/// picture named by scenIcon (iconsLoading counts it down).
	/// </summary>
	public static Scenario LoadScenario(string path, bool fromResources = true, bool loadIcons = false, string basePath = null)
	{
		Scenario scenario = new Scenario();
		scenario.isOfficial = fromResources;
		if (fromResources)
		{
			string folder = path ?? string.Empty;
			if (folder.IndexOf('/') < 0)
			{
				folder = OfficialScenariosPath + folder + ".scenario";
			}
			folder = folder.TrimEnd('/');
			string text = ReadResource(folder + "/" + ScenarioFileName);
			if (text == null)
			{
				Debug.LogError("Scenario: no scenario file in '" + folder + "'");
			}
			scenario.scenarioInformation = ScenarioInformation.Parse(text, folder);
			if (string.IsNullOrEmpty(scenario.scenarioInformation.id))
			{
				scenario.scenarioInformation.id = Path.GetFileNameWithoutExtension(folder);
			}
			scenario.diseaseData = ReadResource(folder + "/" + DiseaseFileName);
			scenario.events = GameEvent.LoadEvents(ReadResource(folder + "/" + EventsFileName));
			CLocalisationManager.AddScenarioStrings(ReadResource(folder + "/" + StringsFileName));
			return scenario;
		}

		string directory = string.IsNullOrEmpty(basePath) ? path : basePath;
		string scenarioText = ReadFile(directory, ScenarioFileName);
		if (scenarioText == null)
		{
			Debug.LogError("Scenario: no scenario file in '" + directory + "'");
			return null;
		}
		scenario.scenarioInformation = ScenarioInformation.Parse(scenarioText, directory);
		if (string.IsNullOrEmpty(scenario.scenarioInformation.id))
		{
			scenario.scenarioInformation.id = path;
		}
		scenario.diseaseData = ReadFile(directory, DiseaseFileName);
		scenario.events = GameEvent.LoadEvents(ReadFile(directory, EventsFileName) ?? ReadFile(directory, EventsFileName + ".xml"));
		CLocalisationManager.AddScenarioStrings(ReadFile(directory, StringsFileName));
		if (loadIcons)
		{
			scenario.LoadIcon(directory);
		}
		return scenario;
	}

	/// <summary>Starts reading the PNG named by scenIcon from the folder, when there is one.</summary>
	private void LoadIcon(string directory)
	{
		string icon = scenarioInformation.scenIcon;
		if (!CUtils.IsValidScenarioText(icon) || PNGLoader.instance == null)
		{
			return;
		}
		string file = Path.Combine(directory, icon);
		if (!File.Exists(file) && !File.Exists(file + ".png"))
		{
			return;
		}
		iconsLoading++;
		PNGLoader.instance.LocalLoadPNG(icon, directory, (string name, Texture2D texture) =>
		{
			if (texture != null)
			{
				customScenarioIcon = texture;
			}
			iconsLoading--;
		});
	}

	/// <summary>A resource's text: from the encoded resources, else from the plain resources; null when neither has it.</summary>
	public static string ReadResource(string resourcePath)
	{
		TextAsset asset = (EncodedResources.instance != null) ? EncodedResources.Load(resourcePath) : null;
		if (asset == null)
		{
			asset = Resources.Load<TextAsset>(resourcePath);
		}
		return (asset != null) ? asset.text : null;
	}

	private static string ReadFile(string directory, string fileName)
	{
		if (string.IsNullOrEmpty(directory))
		{
			return null;
		}
		string file = Path.Combine(directory, fileName);
		if (!File.Exists(file))
		{
			file += ".txt";
		}
		return File.Exists(file) ? File.ReadAllText(file) : null;
	}
}
