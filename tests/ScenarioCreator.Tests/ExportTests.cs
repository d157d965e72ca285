extern alias Creator;
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;
using ScenarioCreatorAPI = Creator::ScenarioCreatorAPI;

/// <summary>A scenario made in the creator, published to the scenario server, played in the game with its disease and its event.</summary>
public partial class CreatorTests
{
	[Fact]
	public void APublishedScenarioIsPlayedInTheGameWithItsDiseaseAndEvent()
	{
		WebServer server = WebServer.Start(0, Path.Combine(dataPath, "web"));
		Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", server.HostsSetting);
		// The scenario cache is under the user's local application data, a folder that must exist.
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(dataPath, "local")).FullName);
		try
		{
			ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
			api.LoadDefaults();
			api.SetNewDiseaseType(Disease.EDiseaseType.BACTERIA);
			api.CurrentDisease.globalLethality = 9;
			api.FinialiseNewScenario();
			api.ScenarioData.scenTitle = "Red Sky";
			api.useDefaultEvents = false;
			api.GameEvents = GameEvent.LoadEvents("<GameEvents><GameEvent Name=\"spread\" MaxTimes=\"1\"><DiseaseCondition><Conditions><Cond Op=\"GREATER_THAN\">"
				+ "<FieldVal Field=\"totalInfected\" Target=\"DISEASE\" /><LiteralVal DataType=\"int\" Val=\"10\" /></Cond></Conditions></DiseaseCondition>"
				+ "<EventOutcome><LocalEffect><Effects><Effect Field=\"evoPoints\" Op=\"PLUS\" Val=\"25\" Target=\"DISEASE\" /></Effects></LocalEffect></EventOutcome></GameEvent></GameEvents>");
			api.LocalSaveCurrent("Red");
			Run("click publishScenarioButton", "click Publish_Overlay/m_scenarioListContainer/Red", "click Publish_Overlay/m_scenarioDetails/m_publishButton");
			Assert.True(WaitFor(() => File.Exists(Path.Combine(server.DataDir, "scenarios", "1.zip"))));

			EngineHost.Reset();
			Program.Boot(typeof(Main).Assembly, Resources());
			// The server's popup shows first.
			Assert.True(WaitFor(() => CUIManager.instance.IsActiveOverlay("Red_Confirm_Image_Overlay")));
			Run("click Red_Confirm_Image_Overlay/buttonA", "click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonCustom", "click Main_Sub_NewGame/buttonStart", "click Menu_Sub_Custom/allTab");
			Assert.True(WaitFor(() => EngineHost.FindObject("Menu_Sub_Custom/scenarioTable/Red Sky") != null));
			Run("click Menu_Sub_Custom/scenarioTable/Red Sky", "click Menu_Sub_Custom/playButton");
			Assert.True(WaitFor(() => CUIManager.instance.GetCurrentScreen().name == "GameSetupScreen"));
			Run("click GameSetupScreen/nextButton", "click DifficultySelection/casual", "click GameSetupScreen/nextButton");
			Run("click StartCountryScreen/popupSubscreen/close", "click StartCountryScreen/popupSubscreen/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
			Disease disease = CGameManager.localPlayerInfo.disease;
			Assert.Equal(Disease.EDiseaseType.BACTERIA, disease.diseaseType);
			Assert.Equal(9, disease.globalLethality);
			// The disease keeps its name: the game takes no trait's values for the disease's own.
			Assert.DoesNotContain(disease.technologies, tech => tech.name == disease.name);
			Assert.True(WaitFor(() => { Run("click HUDScreen/popupSubscreen/close", "wait 30"); return GameEvent.GetFiredCount(World.instance, disease, 0) > 0; }));
			Assert.True(disease.evoPoints >= 25, "DNA " + disease.evoPoints);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", null);
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
			server.Dispose();
		}
	}

	/// <summary>Runs frames until the condition holds, for up to ten seconds: a web request is answered in its own time.</summary>
	private static bool WaitFor(Func<bool> condition)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!condition() && watch.Elapsed.TotalSeconds < 10)
		{
			Run("wait 1");
		}
		return condition();
	}
}
