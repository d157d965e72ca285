/*
 * Drives the Scenario Creator through text commands passed to Program.Run, and reads the state
 * back from the creator's singleton API and the UI objects. Every test instance gets its own
 * temporary data folder. Boot resets the engine host, clears the API's scenario state and starts
 * the creator again on that folder, so calling Boot in the middle of a test acts as a restart that
 * keeps saved files and options. The tests save through the Save overlay or LocalSaveCurrent, call
 * Boot, load through Load_Overlay, and compare the loaded data. Dispose resets the host again and
 * deletes the folder.
 */
extern alias Creator;
using System;
using System.IO;
using UnityEngine;
using Xunit;
using ScenarioCreatorAPI = Creator::ScenarioCreatorAPI;

/// <summary>The Scenario Creator as the player drives it: its start, and a new scenario saved and loaded again after a restart.</summary>
public partial class CreatorTests : IDisposable
{
	/// <summary>
	/// The "N" format gives 32 hex digits with no hyphens, so each test instance gets its own
	/// folder.
	/// </summary>
	private readonly string dataPath = Path.Combine(Path.GetTempPath(), "creator-tests-" + Guid.NewGuid().ToString("N"));

	public CreatorTests()
	{
		Boot();
	}

	private void Boot()
	{
		// The host is reset before DataPath is set, so the new boot reads from this test's folder.
		EngineHost.Reset();
		EngineHost.DataPath = dataPath;
		// ScenarioCreatorAPI.Instance outlives Boot, and the tests keep using the same api
		// reference across restarts. Its scenario has to be cleared here, or the previous
		// session's data would still look loaded.
		ScenarioCreatorAPI.Instance.ClearScenarioInformation();
		ScenarioCreatorAPI.Instance.scenarioCreated = false;
		Program.Boot(typeof(ScenarioCreatorAPI).Assembly, Resources());
	}

	private static string Resources()
	{
		// Walks up from the test binary's folder until it finds a folder containing src/Resources.
		// If it reaches the root without one, it returns null.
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

	/// <summary>
	/// The output of every command goes to one writer, so the returned text joins what all of the
	/// lines printed.
	/// </summary>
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
	public void NewNecroaScenarioLoadsAfterARestartAndAnExistingNameAsksFirst()
	{
		ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
		// New with the disease lab, which starts on a bacteria; the disease type overlay makes it Necroa once confirmed.
		Run("click createScenarioButton", "wait 2", "click New_Overlay/diseaseToggle", "click New_Overlay/createScenarioButton", "wait 2",
			"click Disease_Type_Button", "wait 2", "click CDiseaseSelectOverlay/Diseases/NECROA", "click selectPlagueButton");
		// The disease type stays BACTERIA until the confirmation modal is accepted.
		Assert.Equal(Disease.EDiseaseType.BACTERIA, api.CurrentDisease.diseaseType);
		Run("click Confirmation_Modal/Button_Action_A");
		Assert.True(Creator::CUIManager.instance.IsActiveScreen("Meta_Data_Panel"));
		Assert.Equal(Disease.EDiseaseType.NECROA, api.CurrentDisease.diseaseType);
		// Without a title there is no name to save under: Save stays off and the scenario gets the default title.
		Creator::CUIManager.instance.ShowOverlay("Save_Overlay");
		Run("wait 2");
		Assert.False(EngineHost.FindObject("Save_Overlay/m_saveButton").GetComponent<UIButton>().isEnabled);
		Assert.Equal("Untitled scenario", api.ScenarioData.scenTitle);
		Run("click Save_Overlay/cancelButton");
		api.ScenarioData.scenTitle = "Night of the Dead";
		api.ScenarioData.scenDescription = "They rise in Peru.";
		api.ScenarioData.scenNexus = "peru";
		// The start date is stored as DateTime ticks, which is a long value.
		api.ScenarioData.scenStartDate = new DateTime(2030, 5, 1).Ticks;
		Creator::CUIManager.instance.ShowOverlay("Save_Overlay");
		Run("wait 2", "type Save_Overlay/m_filenameInput Night", "click Save_Overlay/m_saveButton");
		Assert.True(api.LocalExists("Night"));
		Assert.Contains("Save successful", Run("show"));

		// The same name again asks before overwriting; No keeps the file as it was.
		api.ScenarioData.scenTitle = "Changed";
		// The modal that showed the save message is dismissed before the Save overlay opens again.
		Run("click Error_Modal/Button_Action_A");
		Creator::CUIManager.instance.ShowOverlay("Save_Overlay");
		Run("wait 2", "type Save_Overlay/m_filenameInput Night", "click Save_Overlay/m_saveButton");
		// Saving under an existing name brings up a confirmation instead of writing the file.
		Assert.True(MenuActive("Confirmation_Modal"));
		// Button B declines the overwrite, so the saved file keeps its old title even though
		// ScenarioData now says "Changed".
		Run("click Confirmation_Modal/Button_Action_B");
		Assert.Equal("Night of the Dead", api.LocalInformation("Night").scenTitle);

		// This is a restart; the load below has to rebuild everything from the saved file alone.
		Boot();
		Run("click loadScenarioButton", "type Load_Overlay/m_filenameInput Night", "click Load_Overlay/m_loadButton");
		Assert.True(Creator::CUIManager.instance.IsActiveScreen("Meta_Data_Panel"));
		Assert.Equal("Night of the Dead", api.ScenarioData.scenTitle);
		Assert.Equal("They rise in Peru.", api.ScenarioData.scenDescription);
		Assert.Equal("peru", api.ScenarioData.scenNexus);
		Assert.Equal(new DateTime(2030, 5, 1).Ticks, api.ScenarioData.scenStartDate);
		// The plague type is saved as the enum's name in text.
		Assert.Equal("NECROA", api.ScenarioData.scenPlagueType);
		Assert.Equal(Disease.EDiseaseType.NECROA, api.CurrentDisease.diseaseType);
	}

	[Fact]
	public void EditorsOverlaySwitchesALabOnAndAsksBeforeDroppingOne()
	{
		ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
		Run("click createScenarioButton", "wait 2", "click New_Overlay/diseaseToggle", "click New_Overlay/createScenarioButton", "wait 2",
			"click Edit", "click Edit_Menu/Editors", "wait 2", "click Editor_Overlay/worldToggle", "click Editor_Overlay/diseaseToggle");
		Assert.False(api.useDefaultWorld);
		Assert.True(MenuActive("Sidebar/worldSection"));
		Assert.NotNull(api.CurrentDisease);
		Run("click Confirmation_Modal/Button_Action_A");
		Assert.Null(api.CurrentDisease);
		Assert.False(MenuActive("Sidebar/diseaseSection"));
	}

	[Fact]
	public void OverviewWritesItsFieldsAndShowsThemAgainAfterALoad()
	{
		ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
		Run("click createScenarioButton", "wait 2", "click New_Overlay/createScenarioButton", "wait 2");
		Run("type Meta_Data_Panel/variableTable/Title/input Outbreak",
			"type Meta_Data_Panel/variableTable/Description/input It starts small.",
			"click Meta_Data_Panel/dateToggle/on",
			"type Meta_Data_Panel/startDay 14",
			"click Meta_Data_Panel/startMonthDropdown/containerTable/04",
			"type Meta_Data_Panel/startYear 2031",
			"click Meta_Data_Panel/startCountryToggle/on");
		Run("click " + ElementNamed("Meta_Data_Panel/startCountryList", "Peru"),
			"click Meta_Data_Panel/difficultyLockToggle/on",
			"click Meta_Data_Panel/difficultyObjects/brutal/on",
			"click Meta_Data_Panel/diseaseDropdownToggle/on",
			"click Meta_Data_Panel/diseaseDropdownParent/VIRUS");
		ScenarioInformation data = api.ScenarioData;
		Assert.Equal("Outbreak", data.scenTitle);
		Assert.Equal("It starts small.", data.scenDescription);
		// The month dropdown's entries are counted from zero, so element 04 is May, which gives 14
		// May 2031.
		Assert.Equal(new DateTime(2031, 5, 14).Ticks, data.scenStartDate);
		Assert.Equal("peru", data.scenNexus);
		Assert.Equal("brutal", data.scenDifficulty);
		Assert.DoesNotContain(Disease.EDiseaseType.VIRUS, data.GetDiseaseTypes());
		Assert.Contains(Disease.EDiseaseType.NECROA, data.GetDiseaseTypes());

		// A day past the month's end is held to its last day.
		Run("type Meta_Data_Panel/startDay 31", "click Meta_Data_Panel/startMonthDropdown/containerTable/05");
		// Typing day 31 and then choosing element 05, which is June, keeps June 30 because June
		// has 30 days.
		Assert.Equal(new DateTime(2031, 6, 30).Ticks, data.scenStartDate);

		// This saves straight through the API, without the Save overlay.
		api.LocalSaveCurrent("Outbreak");
		Boot();
		Run("click loadScenarioButton", "type Load_Overlay/m_filenameInput Outbreak", "click Load_Overlay/m_loadButton", "wait 2");
		string shown = Run("show");
		Assert.Contains("\"Outbreak\"", shown);
		Assert.Contains("\"It starts small.\"", shown);
		Assert.Contains("\"2031\"", shown);
		// After the load, the panel shows the month by its name.
		Assert.Contains("\"June\"", shown);
		Assert.True(EngineHost.FindObject("Meta_Data_Panel/startCountryToggle/on").GetComponent<UIToggle>().value);
	}

	[Fact]
	public void OptionsAreKeptAfterARestart()
	{
		Creator::CUIManager.instance.ShowOverlay("COptionsScreen");
		Run("wait 2", "click COptionsScreen/audioToggle/off", "click COptionsScreen/allowElvotixUploadToggle/off");
		Boot();
		// Both options survive Boot, so they are stored under the test's data folder.
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.False(Creator::OptionsManager.instance.AllowElvotixScenarioUpload);
		Creator::CUIManager.instance.ShowOverlay("COptionsScreen");
		Run("wait 2");
		Assert.True(EngineHost.FindObject("COptionsScreen/audioToggle/off").GetComponent<UIToggle>().value);
	}

	[Fact]
	public void ContactFormReachesTheSupportServer()
	{
		// Port 0 lets the operating system choose a free port. GAME_WEB_HOSTS points the creator
		// at this server, and the finally block clears it again so later tests do not reach a
		// server that has already been disposed.
		WebServer server = WebServer.Start(0, Path.Combine(dataPath, "web"));
		Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", server.HostsSetting);
		try
		{
			Creator::CUIManager.instance.ShowOverlay("Contact_Overlay");
			Run("wait 2", "type Contact_Overlay/emailInput me@example.com", "type Contact_Overlay/textInput The country list is long",
				"click Contact_Overlay/reportCatagoryList/toggleButton", "click Contact_Overlay/reportCatagoryList/containerTable/01", "click Contact_Overlay/sendButton");
			// Waits until the server has received a report before checking it.
			WaitFor(() => server.Reports().Count > 0);
			Assert.Single(server.Reports());
			// The category list's element 01 is sent as "Gameplay" in the report's cat field.
			Assert.Equal("Gameplay", server.Reports()[0]["cat"]);
			Assert.Equal("The country list is long", server.Reports()[0]["desc"]);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", null);
			server.Dispose();
		}
	}

	/// <summary>The path of a list's element whose label shows the text.</summary>
	private static string ElementNamed(string list, string text)
	{
		// Searches every label under the list's containerTable and returns the path of the first
		// label whose text matches exactly, built from the label's parent's name. If no label
		// matches, the text itself is returned.
		foreach (UILabel label in EngineHost.FindObject(list + "/containerTable").GetComponentsInChildren<UILabel>())
		{
			if (label.text == text)
			{
				return list + "/containerTable/" + label.transform.parent.name;
			}
		}
		return text;
	}

	private static bool MenuActive(string name)
	{
		GameObject go = EngineHost.FindObject(name);
		// Returns false for a missing object; activeInHierarchy also requires every parent to be
		// active.
		return go != null && go.activeInHierarchy;
	}

	[Fact]
	public void ContactFormTakesAnEmailWithCapitals()
	{
		Creator::CUIManager.instance.ShowOverlay("Contact_Overlay");
		Run("wait 2", "type Contact_Overlay/emailInput Me@Example.com", "type Contact_Overlay/textInput The country list is long",
			"click Contact_Overlay/reportCatagoryList/toggleButton", "click Contact_Overlay/reportCatagoryList/containerTable/01");
		// With the email, the text and the category all filled in, Send must be enabled even
		// though the email has capital letters.
		Assert.True(EngineHost.FindObject("Contact_Overlay/sendButton").GetComponent<UIButton>().isEnabled);
	}
}
