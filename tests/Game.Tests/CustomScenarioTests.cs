/*
 * Drives the Custom scenario screen end to end against a local WebServer whose data folder holds
 * two scenarios, each written by AddScenario as a zip plus a JSON metadata file. The constructor
 * points the game at that server through GAME_WEB_HOSTS and at a fresh local data folder through
 * XDG_DATA_HOME. Dispose clears both variables and deletes both folders after the base session is
 * torn down. Rows reads the scenario buttons from the printed screen, and AssertListed polls it
 * through WaitFor, because lists arrive from web requests answered in real time. The second test
 * launches the program as a separate process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Community scenarios through the stand-in scenario server, driven as the player drives them: the
/// Custom screen's tabs, search and filters, details, a vote, Play (a download, then a custom game
/// with the scenario's events), the downloaded list with Delete, a saved custom game; and the launch
/// argument that opens the screen.
/// </summary>
public class CustomScenarioTests : MenuSession
{
	/// <summary>
	/// The port in use is not assumed; the vote check later reads it back from server.Port to build
	/// its request address.
	/// </summary>
	private readonly WebServer server = WebServer.Start(0, Temp("game-web-"));
	// The scenario cache is under the user's local application data (CustomScenarioCache.GetDirectory).
	private readonly string localData = Directory.CreateDirectory(Temp("game-local-")).FullName;

	public CustomScenarioTests()
	{
		// Both variables are process-wide, which is why Dispose resets them to null. They are set
		// before any test step opens the Custom screen, so the game's web calls and its scenario
		// cache resolve to this server and this folder.
		Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", server.HostsSetting);
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", localData);
		// Scenario 101 is the only one marked featured and the only one with an events file. That
		// file holds one event, limited to one firing, that adds 7 to globalInfectiousness once
		// totalInfected passes 10.
		AddScenario(101, "{\"title\":\"Flu Season\",\"author\":\"Ann\",\"tags\":[\"Real Disease\",\"English\"],\"featured\":1}",
			"flu:\n\tscenTitle:Flu Season\n\tscenPlagueType:VIRUS\n\tscenNexus:united_kingdom\n",
			"<GameEvents><GameEvent Name=\"flu_spreads\" MaxTimes=\"1\"><DiseaseCondition><Conditions><Cond Op=\"GREATER_THAN\">"
			+ "<FieldVal Field=\"totalInfected\" Target=\"DISEASE\" /><LiteralVal DataType=\"int\" Val=\"10\" /></Cond></Conditions></DiseaseCondition>"
			+ "<EventOutcome><DiseaseEffect><Effects><Effect Field=\"globalInfectiousness\" Op=\"PLUS\" Val=\"7\" Target=\"DISEASE\" /></Effects></DiseaseEffect></EventOutcome></GameEvent></GameEvents>");
		// A null events argument leaves the zip holding only scenario.txt.
		AddScenario(102, "{\"title\":\"Zombie Town\",\"author\":\"Bob\",\"tags\":[\"Horror\",\"French\"]}", "zombie:\n\tscenTitle:Zombie Town\n", null);
	}

	public override void Dispose()
	{
		// The base session goes first, while the variables still point here. The server is then
		// stopped before its data folder is deleted.
		base.Dispose();
		Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", null);
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
		server.Dispose();
		Directory.Delete(server.DataDir, true);
		// The guard keeps Directory.Delete from throwing if the folder is already gone.
		if (Directory.Exists(localData))
		{
			Directory.Delete(localData, true);
		}
	}

	private static string Temp(string prefix)
	{
		// A GUID in "N" format (32 hex digits, no dashes) keeps each test's folders apart under
		// the temp path.
		return Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
	}

	/// <summary>A scenario in the server's folder, as README says: its files zipped, and its metadata.</summary>
	private void AddScenario(long id, string metadata, string scenario, string events)
	{
		// Files are paired by id, for example 101.zip beside 101.json. ZipFile.Open does not
		// create missing folders, so the scenarios subfolder must already exist.
		string folder = Path.Combine(server.DataDir, "scenarios");
		using (ZipArchive zip = ZipFile.Open(Path.Combine(folder, id + ".zip"), ZipArchiveMode.Create))
		{
			// Each entry's writer is disposed before the next entry is created, because a
			// ZipArchive in Create mode allows only one entry stream open at a time.
			using (StreamWriter writer = new StreamWriter(zip.CreateEntry("scenario.txt").Open(), Encoding.UTF8))
			{
				writer.Write(scenario);
			}
			if (events != null)
			{
				using (StreamWriter writer = new StreamWriter(zip.CreateEntry("events.xml").Open(), Encoding.UTF8))
				{
					writer.Write(events);
				}
			}
		}
		File.WriteAllText(Path.Combine(folder, id + ".json"), metadata);
	}

	/// <summary>Waits for the list to show exactly these scenarios (row buttons), in this order.</summary>
	private void AssertListed(params string[] titles)
	{
		// The expected text is joined with commas exactly as Rows builds it. So AssertListed()
		// with no titles expects an empty string, meaning an empty list.
		string expected = string.Join(",", titles);
		string shown = null;
		// shown is captured inside the condition so that Assert.Equal reports the last list seen
		// if the wait runs out.
		WaitFor(() => (shown = Rows()) == expected);
		Assert.Equal(expected, shown);
	}

	private string Rows()
	{
		StringBuilder rows = new StringBuilder();
		foreach (string line in Run("show").Split('\n'))
		{
			string row = line.Trim();
			// Only the two known titles in square brackets count, so other buttons on the screen
			// are ignored; the order is the printed order.
			if (row == "[Flu Season]" || row == "[Zombie Town]")
			{
				rows.Append(rows.Length > 0 ? "," : "").Append(row.Trim('[', ']'));
			}
		}
		return rows.ToString();
	}

	[Fact]
	public void BrowseVotePlayAndDeleteThroughTheServer()
	{
		// Closes the expansion notice, then goes Single Player, Custom, Start. The default tab
		// lists only the featured scenario.
		Run("click CureDLC_Confirm_Overlay/buttonA", "click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonCustom", "click Main_Sub_NewGame/buttonStart");
		AssertListed("Flu Season");
		Run("click Menu_Sub_Custom/allTab");
		AssertListed("Flu Season", "Zombie Town");
		Run("click Menu_Sub_Custom/scenarioTable/Zombie Town");
		Assert.Contains("\"Bob\"", Run("show"));
		Run("type Menu_Sub_Custom/searchInput zombie");
		AssertListed("Zombie Town");
		// Typing with no text clears the search, bringing both rows back.
		Run("type Menu_Sub_Custom/searchInput");
		AssertListed("Flu Season", "Zombie Town");
		// Language entry 02 leaves only Zombie Town. Entry 00 undoes that before category entry 01
		// leaves only Flu Season.
		Run("click languageList/toggleButton", "click languageList/containerTable/02");
		AssertListed("Zombie Town");
		Run("click languageList/toggleButton", "click languageList/containerTable/00", "click categoryList/toggleButton", "click categoryList/containerTable/01");
		AssertListed("Flu Season");

		// The details; a vote is counted by the server, and a changed one replaces it there.
		Assert.Contains("\"Ann\"", Run("show"));
		Run("click rateUpToggle");
		using (HttpClient client = new HttpClient())
		{
			// Votes are read straight from the server for id 101 and polled, since the game's vote
			// request completes in its own time.
			Func<string> votes = () => client.GetStringAsync("http://127.0.0.1:" + server.Port + "/plague/scenarios?ids=101").Result;
			Assert.True(WaitFor(() => votes().Contains("\"voteUps\":1")));
			Run("click rateDownToggle");
			Assert.True(WaitFor(() => votes().Contains("\"voteDowns\":1")));
			// The down vote replaced the up vote rather than adding to it, so voteUps is back to
			// 0.
			Assert.Contains("\"voteUps\":0", votes());
		}

		// Play downloads it and starts it with its lock and events.
		Run("click Menu_Sub_Custom/playButton");
		// The session's whole output is the failure message, shown only if the setup screen never
		// appears.
		Assert.True(WaitFor(() => CUIManager.instance.GetCurrentScreen().name == "GameSetupScreen"), output.ToString());
		Assert.Equal(IGame.GameType.Custom, CGameManager.gameType);
		Assert.Equal("101", CGameManager.game.CurrentLoadedScenario.scenarioInformation.id);
		Assert.True(CGameManager.game.SetupParameters.lockDiseaseType);
		Run("click Red_Confirm_Overlay_Single/buttonA", "click GameSetupScreen/nextButton", "click DifficultySelection/casual", "click GameSetupScreen/nextButton");
		Run("click StartCountryScreen/popupSubscreen/close", "click StartCountryScreen/popupSubscreen/close", "click Bonus_COUNTRY_SELECT");
		Disease disease = CGameManager.localPlayerInfo.disease;
		Assert.Equal(Disease.EDiseaseType.VIRUS, disease.diseaseType);
		Assert.Equal("united_kingdom", disease.nexus.id);
		// Plays up to 100 steps until the scenario's single event has fired at least once.
		Assert.True(PlayUntil(() => GameEvent.GetFiredCount(World.instance, disease, 0) > 0, 100), output.ToString());
		// Restart keeps the data folder, so this slot 0 save is what Load finds afterwards.
		CGameManager.game.SaveGame(0);

		// After a restart the saved game loads with its scenario, and the downloaded list shows it.
		Restart();
		Run("click Main_Sub_Main/buttonLoad", "click Menu_Sub_Load/loadGameButton");
		Assert.Equal(IGame.GameType.Custom, CGameManager.gameType);
		// Single confirms that the one event from events.xml came back with the loaded save.
		Assert.Single(CGameManager.game.CurrentLoadedScenario.events);
		Restart();
		Run("click CureDLC_Confirm_Overlay/buttonA", "click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonCustom", "click Main_Sub_NewGame/buttonStart", "click Menu_Sub_Custom/downloadedTab");
		AssertListed("Flu Season");
		Run("click Menu_Sub_Custom/deleteButton");
		AssertListed();
		// Delete empties the cache under XDG_DATA_HOME, not only the list on screen.
		Assert.Empty(CustomScenarioCache.GetCachedIDs());
	}

	[Fact]
	public void TheLaunchArgumentOpensTheCustomScreen()
	{
		// The test assembly's Program runs in a new dotnet process with the OpenScreen argument,
		// so the launch path starts from scratch rather than inside this session.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\" game OpenScreen-CMainMenuScreen:CMainCustomSubScreen");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		// The launched game's data folder is a subfolder of this session's, which Dispose removes.
		start.Environment["GAME_DATA_DIR"] = Path.Combine(EngineHost.DataPath, "launched");
		using (Process player = Process.Start(start))
		{
			// Both commands are queued before reading. ReadToEnd returns once the process quits
			// and closes its output.
			player.StandardInput.WriteLine("show");
			player.StandardInput.WriteLine("quit");
			string printed = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			Assert.Contains("CMainCustomSubScreen Menu_Sub_Custom", printed);
			// The usual start sub screen must be absent, showing that the argument replaced it.
			Assert.DoesNotContain("CMainStartSubScreen", printed);
		}
	}
}
