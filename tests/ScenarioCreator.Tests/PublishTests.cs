extern alias Creator;
using System;
using System.IO;
using System.Net.Http;
using UnityEngine;
using Xunit;
using ScenarioCreatorAPI = Creator::ScenarioCreatorAPI;

/// <summary>
/// A published scenario (see ExportTests for the game playing it): hidden, it leaves the scenario
/// server's list, unpublished, the workshop; and a fresh data folder imports it.
/// </summary>
public partial class CreatorTests
{
	private const string Events = "<GameEvents><GameEvent Name=\"red\"><DiseaseCondition><Conditions><Cond Op=\"GREATER_THAN\"><FieldVal Field=\"totalInfected\" Target=\"DISEASE\" />" +
		"<LiteralVal DataType=\"int\" Val=\"10\" /></Cond></Conditions></DiseaseCondition><EventOutcome><NewsMessage>Red skies</NewsMessage></EventOutcome></GameEvent></GameEvents>";

	/// <summary>
	/// Runs the test with the creator against a scenario server and a platform folder of its own,
	/// after a scenario with an event, saved as "Red", is published through the publish overlay.
	/// The test gets the address of the server's list and the platform folder.
	/// </summary>
	private void Published(Action<string, string> test)
	{
		string platform = Path.Combine(Path.GetTempPath(), "creator-tests-platform-" + Guid.NewGuid().ToString("N"));
		using (WebServer server = WebServer.Start(0, platform + "-web"))
		{
			Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", server.HostsSetting);
			Environment.SetEnvironmentVariable("GAME_STEAM_FOLDER", platform);
			try
			{
				Boot();
				ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
				api.LoadDefaults();
				api.FinialiseNewScenario();
				api.ScenarioData.scenTitle = "Red Sky";
				api.useDefaultEvents = false;
				api.GameEvents = GameEvent.LoadEvents(Events);
				api.LocalSaveCurrent("Red");
				// Publish is offered once a scenario is chosen.
				Assert.Contains("m_publishButton is hidden", Run("click publishScenarioButton", "click m_publishButton"));
				Run("click Publish_Overlay/m_scenarioListContainer/Red", "click Publish_Overlay/m_scenarioDetails/m_publishButton");
				string list = "http://127.0.0.1:" + server.Port + "/plague/scenarios";
				Assert.True(WaitFor(() => Listed(list) && !Run("show").Contains("StatusModal")));
				test(list, platform);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", null);
				Environment.SetEnvironmentVariable("GAME_STEAM_FOLDER", null);
				EngineHost.Reset();
				Directory.Delete(platform, true);
				Directory.Delete(platform + "-web", true);
			}
		}
	}

	private static bool Listed(string list)
	{
		using (HttpClient client = new HttpClient())
		{
			return client.GetStringAsync(list).Result.Contains("Red Sky");
		}
	}

	[Fact]
	public void AHiddenScenarioLeavesTheServersListAndAnUnpublishedOneTheWorkshop()
	{
		Published((list, platform) =>
		{
			Run("click Publish_Overlay/m_tab_visibility", "click privateButton");
			Assert.True(WaitFor(() => !Listed(list) && !Run("show").Contains("StatusModal")));
			Assert.Single(Directory.GetFiles(Path.Combine(platform, "workshop")));
			Run("click Publish_Overlay/m_tab_unpublish");
			Assert.True(WaitFor(() => !ScenarioCreatorAPI.Instance.IsLocalFilePublished("Red")));
			Assert.Empty(Directory.GetFiles(Path.Combine(platform, "workshop")));
		});
	}

	[Fact]
	public void AFreshDataFolderImportsThePublishedScenario()
	{
		Published((list, platform) =>
		{
			Directory.Delete(dataPath, true);
			Boot();
			Run("click File", "click Import");
			Assert.True(WaitFor(() => Run("show").Contains("[CustomScenario_0]")));
			Run("click CustomScenario_0", "click downloadScenarioButton", "click Loading_Modal_Overlay/acceptButton");
			ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
			api.LocalImport("Red Sky");
			Assert.Equal("Red Sky", api.ScenarioData.scenTitle);
			Assert.Equal("Red skies", api.GameEvents[0].outcomes[0].newsMessage.text);
		});
	}
}
