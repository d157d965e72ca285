extern alias Creator;
using System;
using System.IO;
using UnityEngine;
using Xunit;
using ScenarioCreatorAPI = Creator::ScenarioCreatorAPI;

/// <summary>The Scenario Creator as the player drives it: its start, and a scenario saved and loaded again after a restart.</summary>
public class CreatorTests : IDisposable
{
	private readonly string dataPath = Path.Combine(Path.GetTempPath(), "creator-tests-" + Guid.NewGuid().ToString("N"));

	public CreatorTests()
	{
		Boot();
	}

	private void Boot()
	{
		EngineHost.Reset();
		EngineHost.DataPath = dataPath;
		ScenarioCreatorAPI.Instance.ClearScenarioInformation();
		ScenarioCreatorAPI.Instance.scenarioCreated = false;
		Program.Boot(typeof(ScenarioCreatorAPI).Assembly, Resources());
	}

	private static string Resources()
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			string path = Path.Combine(dir.FullName, "src", "Resources");
			if (Directory.Exists(path))
			{
				return path;
			}
		}
		return null;
	}

	private static string Run(params string[] lines)
	{
		StringWriter printed = new StringWriter();
		foreach (string line in lines)
		{
			Program.Run(line, printed);
		}
		return printed.ToString();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		if (Directory.Exists(dataPath))
		{
			Directory.Delete(dataPath, true);
		}
	}

	[Fact]
	public void StartsOnTheTitleScreenWithTheVersions()
	{
		string shown = Run("show");
		Assert.Contains("CTitleScreen Title_Screen", shown);
		Assert.Contains("\"Scenario Creator version: " + ScenarioCreatorAPI.m_VersionNumber + "\"", shown);
		Assert.Contains("CTaskbar Taskbar", shown);
	}

	[Fact]
	public void SavedScenarioLoadsAfterARestartAndAnExistingNameAsksFirst()
	{
		ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
		api.LoadDefaults();
		api.SetNewDiseaseType(Disease.EDiseaseType.NECROA);
		api.FinialiseNewScenario();
		api.ScenarioData.scenTitle = "Night of the Dead";
		api.ScenarioData.scenDescription = "They rise in Peru.";
		api.ScenarioData.scenNexus = "peru";
		api.ScenarioData.scenStartDate = new DateTime(2030, 5, 1).Ticks;
		Creator::CUIManager.instance.ShowOverlay("Save_Overlay");
		Run("wait 2", "type Save_Overlay/m_filenameInput Night", "click Save_Overlay/m_saveButton");
		Assert.True(api.LocalExists("Night"));
		Assert.Contains("Save successful", Run("show"));

		// The same name again asks before overwriting; No keeps the file as it was.
		api.ScenarioData.scenTitle = "Changed";
		Run("click Error_Modal/Button_Action_A");
		Creator::CUIManager.instance.ShowOverlay("Save_Overlay");
		Run("wait 2", "type Save_Overlay/m_filenameInput Night", "click Save_Overlay/m_saveButton");
		Assert.True(MenuActive("Confirmation_Modal"));
		Run("click Confirmation_Modal/Button_Action_B");
		Assert.Equal("Night of the Dead", api.LocalInformation("Night").scenTitle);

		Boot();
		Run("click loadScenarioButton", "type Load_Overlay/m_filenameInput Night", "click Load_Overlay/m_loadButton");
		Assert.True(Creator::CUIManager.instance.IsActiveScreen("Meta_Data_Panel"));
		Assert.Equal("Night of the Dead", api.ScenarioData.scenTitle);
		Assert.Equal("They rise in Peru.", api.ScenarioData.scenDescription);
		Assert.Equal("peru", api.ScenarioData.scenNexus);
		Assert.Equal(new DateTime(2030, 5, 1).Ticks, api.ScenarioData.scenStartDate);
		Assert.Equal("NECROA", api.ScenarioData.scenPlagueType);
	}

	private static bool MenuActive(string name)
	{
		GameObject go = EngineHost.FindObject(name);
		return go != null && go.activeInHierarchy;
	}
}
