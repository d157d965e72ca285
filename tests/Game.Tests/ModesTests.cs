using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The other single player modes, driven as the player drives them: the tutorial, the special
/// disease types of the classic game, and the cure game behind its purchase check.
/// </summary>
public class ModesTests : MenuSession
{
	public ModesTests()
	{
		Run("click CureDLC_Confirm_Overlay/buttonA");
	}

	/// <summary>Closes the popups a new game shows (unlocks, start popups) as the player would.</summary>
	private void ClosePopups()
	{
		for (int i = 0; i < 5 && CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay_Single"); i++)
		{
			Run("click Red_Confirm_Overlay_Single/buttonA");
		}
		foreach (string select in new[] { "StartCountryScreen", "StartCountryScreen_Cure" })
		{
			for (int i = 0; i < 5 && Active(select + "/popupSubscreen"); i++)
			{
				Run("click " + select + "/popupSubscreen/close");
			}
		}
	}

	/// <summary>Runs days, closing the popups the world shows, until the day is reached.</summary>
	private void PlayUntilDay(int day)
	{
		Assert.True(PlayUntil(day), "day " + World.instance.DiseaseTurn + "\n" + output);
	}

	[Fact]
	public void TutorialShowsItsFirstPopupsAndRecordsAFinishedModule()
	{
		Run("click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonStartTutorial", "wait 10");
		Assert.Equal(IGame.GameType.Tutorial, CGameManager.gameType);
		Assert.Equal("StartCountryScreen", CUIManager.instance.GetCurrentScreen().name);
		ClosePopups();

		// The welcome, then the hint to choose a country.
		Assert.True(CUIManager.instance.IsActiveOverlay("Tut_Major_Overlay"), output.ToString());
		Assert.Equal("1A", BravoVel.TutorialSystem.GetActiveModuleName());
		Run("click Tut_Major_Overlay/okButton", "wait 2");
		Assert.True(BravoVel.TutorialSystem.IsModuleComplete("1A"));
		Assert.Equal(1, PlayerPrefs.GetInt("1A", 0));
		Assert.True(CUIManager.instance.IsActiveOverlay("Tut_Minor_Overlay_Blue"));
		Assert.Equal("1B", BravoVel.TutorialSystem.GetActiveModuleName());

		// Choosing the country starts the game and tells of patient zero.
		Run("click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT", "wait 30");
		Assert.Equal("HUDScreen", CUIManager.instance.GetCurrentScreen().name);
		Assert.True(BravoVel.TutorialSystem.IsModuleComplete("1B"));
		Assert.Equal("2A", BravoVel.TutorialSystem.GetActiveModuleName());
		Assert.True(CUIManager.instance.IsActiveOverlay("Tut_Major_Overlay"));
		// The game waits while each popup shows, one at a time, and goes on once they are read.
		Assert.Equal(0, CGameManager.game.ActualSpeed);
		Run("click Tut_Major_Overlay/okButton");
		Assert.False(CUIManager.instance.IsActiveOverlay("Tut_Major_Overlay"));
		Assert.Equal("3A", BravoVel.TutorialSystem.GetActiveModuleName());
		Run("click Tut_Minor_Overlay_Red/okButton");
		Assert.Equal(1, CGameManager.game.ActualSpeed);
	}

	[Fact]
	public void SimianFluInfectsAmongApesOfEachCountry()
	{
		Disease disease = StartClassicGame(Disease.EDiseaseType.SIMIAN_FLU);
		Assert.True(disease.apeInfectiousness > 0f);
		Country withApes = World.instance.countries.Find(c => c.apeOriginalPopulation > 0);
		Assert.NotNull(withApes);
		Assert.Equal(withApes.apeOriginalPopulation, disease.GetLocalDisease(withApes).apeHealthyPopulation);
		PlayUntilDay(World.instance.DiseaseTurn + 3);
	}

	[Fact]
	public void FakeNewsKillsNobodyAndIsOfItsOwnKind()
	{
		Disease disease = StartClassicGame(Disease.EDiseaseType.FAKE_NEWS);
		Assert.True(disease.isFakeNews);
		// Its own day mutates too: from a day short of the trigger, a symptom evolves in the days played.
		disease.mutationCounter = disease.mutationTrigger - disease.mutation;
		PlayUntilDay(World.instance.DiseaseTurn + 5);
		Assert.Equal(0, disease.totalDead);
		Assert.Contains(disease.technologies, t => t.gridType == Technology.ETechType.symptom && !t.isPreEvolved && disease.IsTechEvolved(t));
	}

	[Fact]
	public void ChoosingCureShowsTheStoreLinkWithoutTheExpansion()
	{
		Assert.False(Main.HasCureDLC());
		IGame before = CGameManager.game;
		Run("click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonCure");
		// The engine prints the page it opens.
		TextWriter console = Console.Out;
		StringWriter opened = new StringWriter();
		Console.SetOut(opened);
		try
		{
			Run("click Main_Sub_NewGame/buttonStartCure");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("OpenURL: http", opened.ToString());
		Assert.Equal("MainMenuScreen", CUIManager.instance.GetCurrentScreen().name);
		Assert.Same(before, CGameManager.game);
	}

	[Fact]
	public void CureGameCreatedBehindThePurchaseCheckRunsDays()
	{
		// The menu only opens the store; the game is created in code as an owner would start it.
		CGameManager.gameType = IGame.GameType.Cure;
		CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
		Assert.Equal("GameSetupScreen_Cure", CUIManager.instance.GetCurrentScreen().name);
		Run("click Red_Confirm_Overlay_Cure/buttonA", "click GameSetupScreen_Cure/nextButton", "click GameSetupScreen_Cure/nextButton");
		Run("click GameSetupScreen_Cure/DifficultySelection/casual", "click GameSetupScreen_Cure/nextButton");
		ClosePopups();
		// The cure game's own country choice, HUD, world and country screens are shown.
		Assert.Equal("StartCountryScreen_Cure", CUIManager.instance.GetCurrentScreen().name);
		Run("click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Assert.Equal("HUDScreen_Cure", CUIManager.instance.GetCurrentScreen().name);
		Assert.True(Active("HUDScreen_Cure/contextSubscreen"), output.ToString());
		Disease disease = CGameManager.localPlayerInfo.disease;
		Assert.Equal(Disease.EDiseaseType.CURE, disease.diseaseType);
		// The cure side starts with full authority; from the first day the world researches, the
		// player earns DNA from the research, and authority falls as the disease spreads.
		// (the start bubble's click runs a second of play, so at most the first day's loss is gone)
		Assert.True(disease.authority > 0.99f && disease.authority <= 1f, "authority " + disease.authority);
		int dna = disease.evoPoints;
		PlayUntilDay(World.instance.DiseaseTurn + 5);
		Assert.True(disease.totalInfected > 0);
		Assert.True(disease.globalCureResearch > 0f && disease.cureCompletePercent > 0f, "research " + disease.globalCureResearch);
		Assert.True(disease.evoPoints > dna, "DNA " + disease.evoPoints);
		Assert.True(disease.authority > 0f && disease.authority < 1f, "authority " + disease.authority);
		// The cure side's disease screen: a measure is taken from its tree for DNA.
		Run("click HUDScreen_Cure/buttonDisease", "click DiseaseScreen_Cure/techTree/hexParent/quarantine_1", "click DiseaseScreen_Cure/techTree/evolveButton");
		Assert.Equal("DiseaseScreen_Cure", CUIManager.instance.GetCurrentScreen().name);
		Assert.True(disease.IsTechEvolved(disease.GetTechnology("quarantine_1")), output.ToString());
		Run("click DiseaseScreen_Cure/buttonWorld");
		Assert.Equal("WorldScreen_Cure", CUIManager.instance.GetCurrentScreen().name);
	}

	[Fact]
	public void DiseaseXSlidersSetTheSimulatorsStats()
	{
		// Disease X opens with a won cure game; here it is unlocked in code, behind the purchase check.
		CGameManager.localPlayerInfo.SetCureUnlocked(Disease.ECureScenario.Cure_DiseaseX);
		CGameManager.gameType = IGame.GameType.Cure;
		CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
		Run("click Red_Confirm_Overlay_Cure/buttonA");
		int index = Array.IndexOf(CGameManager.ActiveDiseases_Cure, Disease.EDiseaseType.DISEASEX) + 1;
		Run("click " + index.ToString("D6") + ".Disease Select button - DISEASEX", "click GameSetupScreen_Cure/nextButton");
		Assert.True(Active("GameSetupScreen_Cure/DiseaseXSelection"), output.ToString());
		Assert.True(CGameManager.usingDiseaseX);

		// The first stats tab (after the type tab) shows the increment stats as sliders; moving one sets the simulator's value.
		Run("click GameSetupScreen_Cure/DiseaseXSelection/tab2");
		DiseaseXSlider[] sliders = EngineHost.FindObject("GameSetupScreen_Cure/DiseaseXSelection").GetComponentsInChildren<DiseaseXSlider>();
		Assert.Equal(3, sliders.Length);
		DiseaseSimulator simulator = CGameManager.game.diseaseSimulator;
		sliders[0].slider.value = 1f;
		Assert.Equal(simulator.StatValues[0][2], simulator.StatValues[0][1]);
		Assert.Equal(simulator.StatValues[0][2].ToString("N0"), sliders[0].text.text);
		sliders[0].slider.value = 0f;
		Assert.Equal(simulator.StatValues[0][0], simulator.StatValues[0][1]);
		Assert.Equal("0", sliders[0].text.text);

		// The values reach the disease when the game starts.
		sliders[1].slider.value = 1f;
		Run("click GameSetupScreen_Cure/nextButton", "click GameSetupScreen_Cure/nextButton");
		Run("click GameSetupScreen_Cure/DifficultySelection/casual", "click GameSetupScreen_Cure/nextButton");
		ClosePopups();
		Run("click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Assert.Equal("HUDScreen_Cure", CUIManager.instance.GetCurrentScreen().name);
		Disease disease = CGameManager.localPlayerInfo.disease;
		Assert.Same(simulator, disease.simulator);
		Assert.Equal(simulator.StatValues[1][2], disease.globalLethalityMax);
		Assert.Equal(simulator.StatValues[0][0], disease.globalInfectiousnessMax);
	}

	[Fact]
	public void NecroasDeadRiseAsZombiesAndZDayTurnsTheHudToThem()
	{
		Disease disease = StartClassicGame(Disease.EDiseaseType.NECROA);
		// Before Z-day the bar counts the infected, under their title.
		Assert.Contains("\"Infected\"", Run("show"));
		disease.globalLethality = 20f;
		Assert.True(PlayUntil(() => disease.totalZombie > 0, 40), "zombies " + disease.totalZombie + "\n" + output);
		Country country = World.instance.countries.Find(c => disease.GetLocalDisease(c).zombie > 0);
		Assert.Equal(disease.GetLocalDisease(country).zombie, country.totalZombie);
		// Once the dead share has passed zdayDead, Z-day has come and the HUD counts zombies.
		Assert.True(PlayUntil(() => disease.zdayOrDone, 60), "dead " + disease.globalDeadPercent + " of " + disease.zdayDead);
		Run("wait 1");
		HudTextObject counters = EngineHost.FindObject("HUDScreen/necroaSubscreen").GetComponentInChildren<HudTextObject>();
		Assert.Equal("Necroa_Small", counters.infectedSprite.spriteName);
		Assert.Equal(disease.GetCurrentTotalZombie().ToString(), counters.infectedNum.text);
	}

	[Fact]
	public void CureGameWithNoAuthorityLeftEndsLost()
	{
		CGameManager.gameType = IGame.GameType.Cure;
		CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
		Run("click Red_Confirm_Overlay_Cure/buttonA", "click GameSetupScreen_Cure/nextButton", "click GameSetupScreen_Cure/nextButton");
		Run("click GameSetupScreen_Cure/DifficultySelection/casual", "click GameSetupScreen_Cure/nextButton");
		ClosePopups();
		Run("click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Disease disease = CGameManager.localPlayerInfo.disease;
		disease.authority = 0.001f;
		Assert.True(PlayUntil(() => World.instance.gameEnded, 30), "day " + World.instance.DiseaseTurn + " authority " + disease.authority + "\n" + output);
		Assert.True(disease.authorityFailFlag);
		Assert.False(World.instance.gameWon);
	}
}
