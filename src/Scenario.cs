using System.IO;
using UnityEngine;

/// <summary>
/// A scenario loaded from its folder: the settings of its "scenario" file and the disease
/// definition of its "disease" file (given to CGameManager.ImportDisease), plus, for a custom
/// scenario, its icon picture. Official scenarios come from the resources
/// (Data/OfficialScenarios/&lt;id&gt;.scenario/), custom ones from a folder on disk.
/// </summary>
public class Scenario
{
	public const string OfficialScenariosPath = "Data/OfficialScenarios/";

	public const string ScenarioFileName = "scenario";

	public const string DiseaseFileName = "disease";

	public ScenarioInformation scenarioInformation;

	/// <summary>The scenario's disease definition, or null when it keeps the standard diseases.</summary>
	public string diseaseData;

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

	private static string ReadResource(string resourcePath)
	{
		if (EncodedResources.instance == null)
		{
			return null;
		}
		TextAsset asset = EncodedResources.Load(resourcePath);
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
