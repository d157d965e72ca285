using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>News of a classic game: the government's closures make news stories.</summary>
public class NewsTests : IDisposable
{
	private readonly StringWriter output = new StringWriter();

	public NewsTests()
	{
		EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		EngineHost.Reset();
		Program.Boot(typeof(Main).Assembly, MenuTests.Resources());
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Directory.Delete(EngineHost.DataPath, true);
	}

	private void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Run(line, output);
		}
	}

	[Fact]
	public void AnAirportClosureMakesANewsStory()
	{
		Run("click CureDLC_Confirm_Overlay/buttonA", "click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonClassic", "click Main_Sub_NewGame/buttonStart");
		Run("click Red_Confirm_Overlay_Single/buttonA", "click 000001.Disease Select button - BACTERIA", "click GameSetupScreen/nextButton", "click GameSetupScreen/nextButton");
		Run("click DifficultySelection/casual", "click GameSetupScreen/nextButton");
		Run("click StartCountryScreen/popupSubscreen/close", "click StartCountryScreen/popupSubscreen/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Assert.Equal("HUDScreen", CUIManager.instance.GetCurrentScreen().name);

		// The simulation closes the airport as it does when priority climbs.
		Country usa = World.instance.countries.Find(c => c.id == "usa");
		usa.airportStatus = false;
		int turn = World.instance.DiseaseTurn;
		for (int i = 0; i < 20 && World.instance.DiseaseTurn <= turn; i++)
		{
			Run("wait 30");
		}
		Assert.Contains(World.CloseAirportsAction, usa.actionsTaken);
		Assert.Contains(CGameManager.game.gameHistory.NewsStories, n => n.country == usa);
	}
}
