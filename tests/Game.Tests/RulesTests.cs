using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The classic game's rules as the player meets them: difficulty, unlocks by winning, each
/// disease type's own mechanics, the cheats and the tutorial.
/// </summary>
public class RulesTests : MenuSession
{
	/// <summary>From the menu to the HUD with the type and difficulty given, starting in the country given (the USA unless given), at speed 3.</summary>
	private Disease Start(Disease.EDiseaseType type, string difficulty, string country = "usa")
	{
		OpenClassicSetup(type);
		Run("click DifficultySelection/" + difficulty, "click GameSetupScreen/nextButton");
		Run("click StartCountryScreen/popupSubscreen/close", "click StartCountryScreen/popupSubscreen/close", "click WorldMapController/" + country, "click " + country + "/Bonus_COUNTRY_SELECT");
		Run("key Alpha3");
		return CGameManager.localPlayerInfo.disease;
	}

	[Fact]
	public void TheWorldResearchesFasterOnAHarderDifficulty()
	{
		float[] research = new float[2];
		string[] difficulties = { "casual", "mega_brutal" };
		for (int i = 0; i < 2; i++)
		{
			if (i > 0)
			{
				Restart();
			}
			Disease disease = Start(Disease.EDiseaseType.BACTERIA, difficulties[i]);
			Assert.True(PlayUntil(() => disease.globalCureResearch > 0f, 60), output.ToString());
			int day = World.instance.DiseaseTurn + 5;
			Assert.True(PlayUntil(day, 30));
			research[i] = disease.globalCureResearch;
		}
		Assert.True(research[1] > 2f * research[0], "casual " + research[0] + ", mega brutal " + research[1]);
	}

	[Fact]
	public void AWonClassicGameAnnouncesItsUnlocksOnceAndTheNewGeneFitsAClassicSlot()
	{
		// The world's clock for the win runs out tomorrow.
		Start(Disease.EDiseaseType.BACTERIA, "casual").daysToGameWin = 1;
		Assert.True(PlayUntil(() => CUIManager.instance.GetCurrentScreen().name == "ResultScreen", 60), output.ToString());
		Assert.True(World.instance.gameWon);
		Gene gene = Gene.LoadGenes("Data/Genes/genes").Find(g => CGameManager.localPlayerInfo.GetGeneUnlocked(g));
		Assert.NotNull(gene);

		// The end screen tells of the next disease, then of the gene.
		Run("click ResultScreen/continueButton");
		Assert.Contains("You can now play as Virus.", Run("show"));
		Run("click Red_Confirm_Overlay_Single/buttonA");
		Assert.Contains("\"" + CLocalisationManager.GetText(gene.geneName) + "\"", Run("show"));
		Run("click Red_Confirm_Overlay_Single/buttonA", "click EndScreen/exitButton");

		// The setup does not tell of them again; the gene goes into the slot of its category.
		Run("click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonClassic", "click Main_Sub_NewGame/buttonStart");
		Assert.False(CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay_Single"), output.ToString());
		Run("click 000001.Disease Select button - BACTERIA", "click GameSetupScreen/nextButton");
		Assert.False(CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay_Single"), output.ToString());
		CGSScreen setup = (CGSScreen)CUIManager.instance.GetScreen("GameSetupScreen");
		for (int slot = 1; slot <= 5; slot++)
		{
			if (EngineHost.FindObject("GeneSelection/geneSlot" + slot).GetComponent<GeneTypeButton>().category == gene.geneCategory)
			{
				int index = setup.AllGenes.FindAll(g => g.geneCategory == gene.geneCategory).FindIndex(g => g.id == gene.id) + 1;
				Run("click GeneSelection/geneSlot" + slot, "click GeneSelection/gene" + index, "click GeneSelection/insertGeneButton");
			}
		}
		Assert.True(setup.SelectedGenes.TryGetValue(gene.geneCategory, out Gene chosen) && chosen.id == gene.id, output.ToString());
	}

	/// <summary>
	/// Plays as a player out to win would: pops the DNA bubbles and evolves each trait that the DNA
	/// pays for, to a won game's end, then leaves it.
	/// </summary>
	private void PlayToTheEnd(Disease disease)
	{
		Assert.True(PlayUntil(() =>
		{
			if (Active("Bonus_DNA"))
			{
				Run("click Bonus_DNA");
			}
			foreach (Technology tech in disease.technologies)
			{
				if (!disease.IsTechEvolved(tech))
				{
					CGameManager.game.EvolveTech(tech);
				}
			}
			return CUIManager.instance.GetCurrentScreen().name == "ResultScreen";
		}, 600), "day " + World.instance.DiseaseTurn + ", infected " + disease.totalInfected + ", healthy " + disease.totalHealthy);
		Assert.True(World.instance.gameWon);
		Run("click ResultScreen/continueButton", "click EndScreen/exitButton");
	}

	[Fact]
	public void VirusIsWonByPlayAndUnlocksFungus()
	{
		// Evolved as the DNA pays, with its mutation counter reaching the trigger several times on the way, the virus wins and unlocks the fungus.
		PlayToTheEnd(Start(Disease.EDiseaseType.VIRUS, "casual"));
		Assert.True(CGameManager.localPlayerInfo.GetDiseaseUnlocked(Disease.EDiseaseType.FUNGUS));
	}

	[Fact]
	public void BioWeaponIsWonByPlayAndUnlocksNeuraxWhichEnslavesTheWorldAndUnlocksNecroa()
	{
		// The types before Bio-Weapon were won already.
		foreach (Disease.EDiseaseType type in CGameManager.ActiveDiseases)
		{
			if (type == Disease.EDiseaseType.BIO_WEAPON)
			{
				break;
			}
			CGameManager.localPlayerInfo.SetDiseaseUnlocked(type);
		}
		// It starts in Australia, the island it would reach last from elsewhere, where its deaths outrun its spread.
		PlayToTheEnd(Start(Disease.EDiseaseType.BIO_WEAPON, "casual", "australia"));
		Assert.True(CGameManager.localPlayerInfo.GetDiseaseUnlocked(Disease.EDiseaseType.NEURAX));

		Disease disease = Start(Disease.EDiseaseType.NEURAX, "casual");
		PlayToTheEnd(disease);
		Assert.Equal(0, disease.totalDead);
		Assert.True(CGameManager.localPlayerInfo.GetDiseaseUnlocked(Disease.EDiseaseType.NECROA));
	}

	[Fact]
	public void ShuffleMovesTheTraitsOnTheTreeAndASavedGameKeepsTheirPlaces()
	{
		CGameManager.localPlayerInfo.SetIntStat("UNLOCK_MEGA_CHEATS", 1);
		OpenClassicSetup();
		Run("click DifficultySelection/cheatButton", "click Cheat_Overlay/SHUFFLE", "click Cheat_Overlay/acceptButton");
		Run("click DifficultySelection/casual", "click GameSetupScreen/nextButton");
		StartInTheUsa();
		Disease disease = CGameManager.localPlayerInfo.disease;
		Assert.True(disease.HasCheat(Disease.ECheatType.SHUFFLE));

		// Each tree holds the same places, but traits are moved.
		Dictionary<string, int> data = new Dictionary<string, int>();
		string id = null;
		foreach (string line in EncodedResources.Load("Data/Disease/BACTERIA/technologies").text.Split('\n'))
		{
			if (line.Length > 0 && line[0] != '#' && !char.IsWhiteSpace(line[0]))
			{
				id = line.Trim().TrimEnd(':');
			}
			else if (line.Trim().StartsWith("grid_position:"))
			{
				data[id] = int.Parse(line.Trim().Substring(14));
			}
		}
		
		Dictionary<string, int> places = new Dictionary<string, int>();
		disease.technologies.ForEach(t => places[t.id] = t.gridPosition);
		Assert.Contains(disease.technologies, t => t.gridPosition != data[t.id]);
		foreach (Technology.ETechType type in Enum.GetValues(typeof(Technology.ETechType)))
		{
			List<Technology> tree = disease.technologies.FindAll(t => t.gridType == type);
			Assert.Equal(tree.ConvertAll(t => data[t.id]).OrderBy(p => p), tree.ConvertAll(t => t.gridPosition).OrderBy(p => p));
		}

		CGameManager.game.SaveGame(0);
		Restart();
		Run("click Main_Sub_Main/buttonLoad", "click Menu_Sub_Load/loadGameButton");
		disease = CGameManager.game.GetMyDisease();
		Assert.All(disease.technologies, t => Assert.Equal(places[t.id], t.gridPosition));
	}

	[Fact]
	public void TheTutorialRestartedFromHelpPlaysOnFromItsFirstModules()
	{
		BravoVel.TutorialSystem.MarkModuleComplete("1A");
		Run("click buttonHelp", "click Main_Sub_Help/buttonTutorial", "click Red_Confirm_Overlay/buttonB", "wait 10");
		Assert.Equal(IGame.GameType.Tutorial, CGameManager.gameType);
		Assert.Equal("StartCountryScreen", CUIManager.instance.GetCurrentScreen().name);
		// No unlock is announced: every type is open in the tutorial.
		Assert.False(CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay_Single"), output.ToString());
		for (int i = 0; i < 5 && Active("StartCountryScreen/popupSubscreen"); i++)
		{
			Run("click StartCountryScreen/popupSubscreen/close");
		}
		Assert.Equal("1A", BravoVel.TutorialSystem.GetActiveModuleName());
		Run("click Tut_Major_Overlay/okButton", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT", "wait 30");

		// Patient zero, then "Time is running": the game goes on, the disease spreads and the next step comes.
		Run("click Tut_Major_Overlay/okButton", "wait 2");
		Assert.Equal("3A", BravoVel.TutorialSystem.GetActiveModuleName());
		Run("click Tut_Minor_Overlay_Red/okButton");
		Disease disease = CGameManager.localPlayerInfo.disease;
		Assert.True(PlayUntil(() => BravoVel.TutorialSystem.GetActiveModuleName() == "3B", 20), "day " + World.instance.DiseaseTurn + ", infected " + disease.totalInfected + "\n" + output);
		Assert.True(disease.totalInfected > 1);
		Assert.NotEmpty(disease.technologies);
	}

	[Fact]
	public void NecroasReanimateRaisesACountrysDeadAndOnlyACountryWithZombiesSendsAHorde()
	{
		Disease disease = Start(Disease.EDiseaseType.NECROA, "casual");
		Country usa = World.instance.GetCountry("usa");
		LocalDisease local = disease.GetLocalDisease(usa);
		disease.globalLethality = 20f;
		Assert.True(PlayUntil(() => local.killedPopulation > 100, 40), output.ToString());
		Run("click HUDScreen/buttonSpeedPause");

		// With no zombies yet in Canada, no horde leaves it.
		disease.evoPoints = 100;
		Run("click 2.Action", "click WorldMapController/canada", "click WorldMapController/usa");
		Assert.Empty(World.instance.trackedHordes);

		long dead = local.killedPopulation;
		long zombies = local.zombie;
		int cost = CGameManager.GetActiveAbilityCost(AbilityTypes.EAbilityType.reanimate, disease);
		Run("click 1.Action", "click WorldMapController/usa");
		// A share of the dead rises, the versus and co-op one.
		long risen = (long)(dead * (double)0.035f);
		Assert.True(risen > 0);
		Assert.Equal(zombies + risen, local.zombie);
		Assert.Equal(dead - risen, local.killedPopulation);
		Assert.Equal(100 - cost, disease.evoPoints);
	}

	[Fact]
	public void NeuraxSendsWormPlanesOfItsOwnWithAWormBubble()
	{
		Disease disease = Start(Disease.EDiseaseType.NEURAX, "casual");
		Assert.True(PlayUntil(() => CGameManager.game.vehicles.Exists(v => v.subType == Vehicle.EVehicleSubType.Neurax), 60), "day " + World.instance.DiseaseTurn);
		Assert.True(disease.wormBubbleLastDay > 0);
	}

	[Fact]
	public void SimianFlusApesCatchItDieGoOnARampageAndMove()
	{
		OpenClassicSetup(Disease.EDiseaseType.SIMIAN_FLU);
		Run("click DifficultySelection/casual", "click GameSetupScreen/nextButton");
		Run("click StartCountryScreen/popupSubscreen/close", "click StartCountryScreen/popupSubscreen/close", "click WorldMapController/central_africa", "click central_africa/Bonus_COUNTRY_SELECT", "key Alpha3");
		Disease disease = CGameManager.localPlayerInfo.disease;
		LocalDisease apes = disease.GetLocalDisease(World.instance.GetCountry("central_africa"));
		Assert.True(PlayUntil(() => apes.apeInfectedPopulation > 100 && apes.apeDeadPopulation > 0, 60), "apes " + apes.apeHealthyPopulation + "/" + apes.apeInfectedPopulation + "\n" + output);
		Assert.Equal(apes.apeInfectedPopulation, disease.GetCurrentTotalInfectedApes());
		Run("click HUDScreen/buttonSpeedPause");

		// The apes are out: the HUD's ape view, the world's and the country's ape tabs show them.
		Assert.True(disease.apeEscapeFlag > (int)Disease.ESimianFluApes.NONE);
		string infectedApes = "\"" + apes.apeInfectedPopulation + "\"";
		string hud = Run("click HUDScreen/simianSubscreen/apeToggleParent/apeToggle", "show");
		Assert.Contains(infectedApes, hud);
		// The HUD then offers the way back to the humans only.
		Assert.Contains("[humanToggle]", hud);
		Assert.DoesNotContain("[apeToggle]", hud);
		// Each tab shows its own figures only, and the world its own list of the countries.
		string humanTab = Run("click HUDScreen/simianSubscreen/buttonContext", "show");
		string apeTab = Run("click WorldScreen/apeToggleParent/Button_Graph_Toggle_Apes", "show");
		string healthy = "\"" + ((CWorldScreen)CUIManager.instance.GetScreen("WorldScreen")).statsHealthyValue.text + "\"";
		Assert.Contains(healthy, humanTab);
		Assert.DoesNotContain(infectedApes, humanTab);
		Assert.Contains(infectedApes, apeTab);
		Assert.DoesNotContain(healthy, apeTab);
		Assert.Equal(2, humanTab.Split("\"Egypt\"").Length);
		Assert.Equal(2, apeTab.Split("\"Egypt\"").Length);
		// Back to the humans by their tab; the key (T) switches to the apes and back.
		Assert.DoesNotContain(infectedApes, Run("click WorldScreen/apeToggleParent/Button_Graph_Toggle_Infected", "show"));
		Assert.Contains(infectedApes, Run("key T", "show"));
		Assert.DoesNotContain(infectedApes, Run("key T", "show"));
		Run("click WorldScreen/buttonHUD", "click WorldMapController/central_africa", "click HUDScreen/simianSubscreen/buttonContext");
		apeTab = Run("click CountryScreen/apeToggleParent/Button_Graph_Toggle_Apes", "show");
		healthy = "\"" + ((CCountryScreen)CUIManager.instance.GetScreen("CountryScreen")).statsHealthyValue.text + "\"";
		Assert.Contains(infectedApes, apeTab);
		Assert.DoesNotContain(healthy, apeTab);
		Assert.DoesNotContain(infectedApes, Run("click CountryScreen/apeToggleParent/Button_Graph_Toggle_Infected", "show"));
		Assert.Contains(infectedApes, Run("key T", "show"));
		Assert.DoesNotContain(infectedApes, Run("key T", "show"));
		Run("click CountryScreen/buttonHUD");

		// A rampage, then the infected apes move to a neighbour.
		disease.evoPoints = 100;
		Run("click 3.Action", "click WorldMapController/central_africa");
		Assert.Equal(1, apes.apeStatusRampage);
		long infected = apes.apeInfectedPopulation;
		float infectedShare = (float)infected / (infected + apes.apeHealthyPopulation + apes.apeDeadPopulation);
		Run("click 1.Action", "click WorldMapController/central_africa", "click WorldMapController/egypt");
		Vehicle horde = World.instance.trackedHordes.Find(v => v.apes != null);
		Assert.NotNull(horde);
		Assert.Equal(infected, horde.apes[0]);
		Assert.Equal(infectedShare, horde.apesHordeRatio[0], 4);
		Assert.Equal(0, apes.apeInfectedPopulation);
		// They arrive in Egypt within days.
		LocalDisease egypt = disease.GetLocalDisease(World.instance.GetCountry("egypt"));
		Run("click HUDScreen/buttonSpeed3");
		Assert.True(PlayUntil(() => egypt.apeInfectedPopulation > 0, 20), "day " + World.instance.DiseaseTurn);
	}

	/// <summary>The HUD's button of the ability.</summary>
	private static string AbilityButton(AbilityTypes.EAbilityType type)
	{
		for (int i = 1; EngineHost.FindObject(i + ".Action") != null; i++)
		{
			if (EngineHost.FindObject(i + ".Action").GetComponent<AbilityButton>().abilityType == type)
			{
				return i + ".Action";
			}
		}
		return null;
	}

	[Fact]
	public void VampiresFeedRageAndBuildCastles()
	{
		Disease disease = Start(Disease.EDiseaseType.VAMPIRE, "casual");
		LocalDisease usa = disease.GetLocalDisease(World.instance.GetCountry("usa"));
		Assert.True(PlayUntil(() => usa.killedPopulation > 0, 20), output.ToString());
		// On casual the vampire outlives three weeks beside the humans' first fort (day 20).
		Assert.True(PlayUntil(45));
		Assert.True(World.instance.GetCountry("usa").HasFort());
		Assert.Single(disease.vampires);
		Run("click HUDScreen/buttonSpeedPause");

		// A castle, then a blood rage: the vampire feeds far more, and the castle turns people.
		disease.evoPoints = 100;
		Run("click " + AbilityButton(AbilityTypes.EAbilityType.castle), "click WorldMapController/usa");
		Run("click " + AbilityButton(AbilityTypes.EAbilityType.bloodrage), "click WorldMapController/usa");
		Assert.Equal(ECastleState.CASTLE_ALIVE, usa.castleState);
		Assert.Equal(1, usa.consumeFlag);
		long dead = usa.killedPopulation;
		int day = World.instance.DiseaseTurn;
		Run("click HUDScreen/buttonSpeed1");
		Assert.True(PlayUntil(day + 1, 10));
		Assert.True(usa.killedPopulation - dead >= 4000, "fed on " + (usa.killedPopulation - dead));
		Assert.Equal(0, usa.consumeFlag);

		// The vampire flies to Canada and lands there within days.
		Run("click " + AbilityButton(AbilityTypes.EAbilityType.vampiretravel), "click WorldMapController/usa", "click WorldMapController/canada");
		Assert.True(PlayUntil(() => disease.vampires[0].currentCountry == World.instance.GetCountry("canada"), 20), "day " + World.instance.DiseaseTurn);
	}
}
