/*
 * Runs the cure-mode and fake-news scenario hooks for the single-player disease: event handlers
 * that adjust caps, compliance and infection sources, plus the per-turn fake-news update.
 * GameUpdate_FakeNews works in a fixed order: mutation and DNA bubbles, then whole-disease totals,
 * then a first pass over countries that rebuilds the infected, ape-lab and ape-colony lists, then
 * a second pass that spreads and updates each country, then averages, player tallies and pending
 * nuke effects. Counters and totals live in diseaseData and are passed to the SPDiseaseExternal
 * steps between the passes, so moving a step changes which turn's values the others see.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BravoVel;

public partial class SPDisease : Disease, ITutorial 
{
	[GameEventFunction]
	public override void ApplyCureGenes()
	{
		if (HasFlag(EGenericDiseaseFlag.GeneTechnicalOfficer))
		{
			// Cuts the cap by 8% of itself, so a cap of 0.5 becomes 0.46.
			globalInfectiousnessMax = globalInfectiousnessMax - (globalInfectiousnessMax * 0.08f);
		}
		
		if (HasFlag(EGenericDiseaseFlag.GeneConstructionManager))
		{
			// Cuts the cap by 6% of itself, so a cap of 0.5 becomes 0.47.
			globalLethalityMax = globalLethalityMax - (globalLethalityMax * 0.06f);
		}
		// Any one of the three cheat conditions evolves the Build_Monitoring_Stations technology.
		if (HasFlag(EGenericDiseaseFlag.CheatAdvancePlanning) || HasCheat(ECheatType.SHUFFLE) || HasFlag(EGenericDiseaseFlag.CheatCureShuffle))
		{
			EvolveTech(GetTechnology("Build_Monitoring_Stations"), true);
		}
	}

	[GameEventFunction]
	public override void CureAuthFallingPopup()
	{
		// The cure tutorial never shows this popup.
		if (CGameManager.gameType == IGame.GameType.CureTutorial)
		{
			return;
		}

		var authLossReasons = GetAuthorityLossReasons(0);
		string titleText, newsText;
		string category = "event_authority";
		int severity = 3;
		// Only the first entry of the returned reason list picks the text. A reason type outside
		// these four cases ends the method without a popup or news item.
		switch (authLossReasons[0].type)
		{
			case EAuthLoss.AUTH_LOSS_PANIC:
				titleText = "%s Panic hurts Authority";
				newsText = "Infected people are panicking about dying. Fund Response initiatives and lockdowns to reduce Infection";
				break;
			case EAuthLoss.AUTH_LOSS_DEATHS:
				titleText = "%s Fatality rate hurts Authority";
				newsText = "Too many dead people. Fund Response initiatives and lockdowns to reduce the Fatality rate";
				break;
			case EAuthLoss.AUTH_LOSS_SPREAD:
				titleText = "%s spread hurts Authority";
				newsText = "Too many countries infected. Use Quarantine measures to slow the spread";
				break;
			case EAuthLoss.AUTH_LOSS_COMPLIANCE:
				titleText = "Non-Compliance damaging Authority";
				newsText = "Too much Non-Compliance. Fund economic easing initiatives or disable Quarantine measures";
				break;
			default:
				return;
		}
		// The %s in the title is filled from the disease.name parameter. The same title goes into
		// both the popup and the news item, which is given severity 3.
		var premessage = new ParameterisedString(CLocalisationManager.GetText(titleText), new string[] { "disease.name" });
		var message = new ParameterisedString(CLocalisationManager.GetText(newsText));
		World.instance.popupMessages.Add(new PopupMessage(category, premessage, CGameManager.GetDisplayDate(), message, this));
		World.instance.AddNewsItem(new IGame.NewsItem(premessage, this, null, severity));
	}

	[GameEventFunction]
	public override void SetFungusInfectedFromCountry(Country c)
	{
		LocalDisease l = GetLocalDisease(c);
		Country infectedCountry = GetRandomInfectedCountry(c);
		// Falls back to the nexus when no infected source country is returned, so the field is
		// always given a country.
		if (infectedCountry == null) infectedCountry = nexus;
		l.infectedFromCountry = infectedCountry;
		l.infectionMethod = Country.EInfectionMethod.IM_FUNGALSPORE;
	}

	[GameEventFunction]
	public override void CureVirusWarnDanger()
	{
		List<Country> cl_countries = World.instance.countries;
		for (int i = 0; i < cl_countries.Count; i++)
		{
			LocalDisease l2 = GetLocalDisease(cl_countries[i]);
			// Adds a fresh roll between 0.09 and 0.11 to each country's modifier, and the gains
			// add up if the event fires again.
			l2.compliancePercMod += ModelUtils.FloatRand(0.09f, 0.11f);
		}
	}

	[GameEventFunction]
	public override void CureComboCooperation()
	{
		List<Country> cl_countries = World.instance.countries;
		for (int i = 0; i < cl_countries.Count; i++)
		{
			LocalDisease l2 = GetLocalDisease(cl_countries[i]);
			// Same per-country loop as the warning event, but with a smaller roll between 0.01 and
			// 0.05.
			l2.compliancePercMod += ModelUtils.FloatRand(0.01f, 0.05f);
		}
	}

	[GameEventFunction]
	public override void CureComboSnitches()
	{
		List<Country> cl_countries = World.instance.countries;
		for (int i = 0; i < cl_countries.Count; i++)
		{
			LocalDisease l2 = GetLocalDisease(cl_countries[i]);
			float complianceImprovement = ModelUtils.FloatRand(0.01f, 0.05f);
			// The cap rises by half the roll and never passes 1, and compliance then rises by the
			// full roll clamped to the new cap. With cap 0.8, compliance 0.79 and roll 0.04, the
			// cap becomes 0.82 and compliance becomes min(0.83, 0.82) = 0.82.
			l2.complianceMAX = Mathf.Min(l2.complianceMAX + (complianceImprovement / 2f), 1f);
			l2.compliance = Mathf.Min(l2.compliance + complianceImprovement, l2.complianceMAX);
		}
	}

    public void GameUpdate_FakeNews()
    {
        diseaseData.mutatedThisTurn = false;
        Mutate();
        
        World world = World.instance;

        diseaseData.apeTotalPopulation = world.apeTotalPopulation;

        // Counts turns in a row with no change in evo points. After three such turns the counter
        // goes back to 0 and evoBoost rises by one, so on that turn the bubble check below cannot
        // pass its counter > 0 test.
        if(diseaseData.evoPointsPrevTurn == evoPoints)
        {
            diseaseData.numTurnsWithoutEvoChange++;
        }
        else
        {
            diseaseData.numTurnsWithoutEvoChange = 0;
        }
        diseaseData.evoPointsPrevTurn = evoPoints;
        if (diseaseData.numTurnsWithoutEvoChange >= 3)
        {
            diseaseData.numTurnsWithoutEvoChange = 0;
            diseaseData.evoBoost++;
        }
        // While dnaBubbleShowing stays set, no new bubble spawns here. The rolls below grow with
        // evoBoost and cure progress. For example, the general branch with 2 bubbles, evoBoost 1
        // and cureCompletePercent 0.5 needs a roll below 10 - 2 + 1 + 5 = 14.
        if (infectedCountries.Count > 0 && diseaseData.fakeNewsStarted && world.DiseaseTurn > 10 && diseaseData.numTurnsWithoutEvoChange > 0 && !diseaseData.dnaBubbleShowing)
        {
            bool spawnBubble = false;
            if (diseaseData.diseaseType == EDiseaseType.PARASITE && diseaseData.dnaPointsGained < 200)
            {
                // A parasite that has gained 200 or more DNA points skips this branch and uses the
                // general formula below. This branch rolls over 1 to 150 and does not subtract the
                // number of bubbles already spawned.
                spawnBubble = (ModelUtils.IntRand(1, 150) < 10 + diseaseData.evoBoost + diseaseData.cureCompletePercent * 10f);
            }
            else if (diseaseType == EDiseaseType.NEURAX)
            {
                // Neurax only rolls once more than 25 turns have passed since wormBubbleLastDay.
                if (world.DiseaseTurn - diseaseData.wormBubbleLastDay > 25)
                {
                    spawnBubble = (ModelUtils.IntRand(1, 100) < 10 - diseaseData.numDNABubbles + diseaseData.evoBoost + diseaseData.cureCompletePercent * 10f);
                }
            }
            else
            {
                spawnBubble = (ModelUtils.IntRand(1, 100) < 10 - diseaseData.numDNABubbles + diseaseData.evoBoost + diseaseData.cureCompletePercent * 10f);
            }
            if (spawnBubble)
            {
                diseaseData.numDNABubbles++;
                diseaseData.numDNABubblesWithoutTouch++;
                diseaseData.dnaBubbleShowing = true;
                // The bubble goes to a random country from infectedCountries. That list is still
                // last turn's here, because it is rebuilt further down.
                world.AddBonusIcon(new BonusIcon(this, infectedCountries[UnityEngine.Random.Range(0, infectedCountries.Count)], BonusIcon.EBonusIconType.DNA));
                if (CGameManager.IsTutorialGame && BravoVel.TutorialSystem.IsModuleComplete("4B"))
                {
                    BravoVel.TutorialSystem.CheckModule(() => true, "5A");
                }
            }
        }
        
        SPDiseaseExternal.DiseaseUpdate_FakeNews(diseaseData);
        
		// Early seeding: before turn 40 and while fewer than 25 are infected, the chance is
		// nexusMinInfect + 2 clamped to 2 through 10. With nexusMinInfect 0, the roll must be
		// below 2, and a pass moves one healthy person in the nexus to infected.
		if (world.DiseaseTurn < 40 && diseaseData.totalInfected < 25L && ModelUtils.IntRand(0, 100) < Mathf.Min(10f, Mathf.Max(2f, diseaseData.nexusMinInfect + 2f)))
		{
			nexus.TransferPopulation(1.0, Country.EPopulationType.HEALTHY, this, Country.EPopulationType.INFECTED, 0.0);
		}
		// Keeps the zombie total from before the recount so it can be compared after the country
		// pass.
		long totalZombie = diseaseData.totalZombie;
        
        SPDiseaseExternal.DiseasePrepareTotals(diseaseData);
        
		// The lists are rebuilt from nothing each turn, and the counts below are taken from them.
		infectedCountries = new List<Country>();
		apeLabCountries = new List<Country>();
		apeColonyCountries = new List<Country>();

		for (int i = 0; i < World.instance.countries.Count; i++)
		{
			Country country = World.instance.countries[i];

			LocalDisease localDisease = GetLocalDisease(country);

			SPDiseaseExternal.DiseaseCountryUpdate(diseaseData, ((SPCountry)country).mData, ((SPLocalDisease)localDisease).mData);
            
			if (localDisease.allInfected > 0L)
			{
				infectedCountries.Add(country);
			}
			
			if (country.hasApeLab)
			{
				apeLabCountries.Add(country);
			}
			
			if (country.hasApeColony)
			{
				apeColonyCountries.Add(country);
			}
		}
		diseaseData.infectedCountryCount = infectedCountries.Count;
		diseaseData.uninfectedCountryCount = World.instance.countries.Count - diseaseData.infectedCountryCount;
		// Lab planes being tracked count as labs along with countries that hold a lab.
		diseaseData.apeTotalLabs = apeLabCountries.Count + World.instance.trackedLabPlanes.Count;
		diseaseData.apeTotalColonies = apeColonyCountries.Count;
		diseaseData.totalZombie += diseaseData.apeHordeStash;
		// A total equal to or below last turn's still adds to the decrease streak, and any rise
		// resets it.
		if (totalZombie >= diseaseData.totalZombie)
		{
			diseaseData.zombieDecreaseTurnCount++;
		}
		else
		{
			diseaseData.zombieDecreaseTurnCount = 0;
		}

        SPDiseaseExternal.DiseasePostCountryUpdate_FakeNews(diseaseData, World.instance.countries.Count, World.instance.totalPopulation);

		// Zeroed here and then summed over all countries from H2Z, I2Z and D2Z.
		diseaseData.hiZombifiedPopulation = 0f;
		for (int j = 0; j < World.instance.countries.Count; j++)
		{
			Country country2 = World.instance.countries[j];
			LocalDisease localDisease2 = GetLocalDisease(country2);
			// Local updates run only after the post-country totals, so they see this turn's
			// aggregates. Fake news crosses borders and travels as a disease does.
			SpreadOverLand(country2, localDisease2);
			country2.GameUpdate();
			localDisease2.GameUpdate();
			World.instance.CheckGovernmentActions(country2);
			diseaseData.hiZombifiedPopulation += localDisease2.H2Z + localDisease2.I2Z + localDisease2.D2Z;
		}
		
        SPDiseaseExternal.DiseasePostLocalUpdate_FakeNews(diseaseData, World.instance.totalPopulation);
        
		// Checked after the post-local totals, so both percentages belong to this turn.
		if (globalInfectedPercent > 0.4f && globalDeadPercent > 0.4f)
		{
			World.instance.AddAchievement(EAchievement.A_onTheFence);
		}

		long turnTotal = diseaseData.infectedThisTurn;
		if (turnTotal < 0L) turnTotal = 0L;
		// Running mean with negative turn values clamped to 0: new mean = (old mean × (turnNumber
		// − 1) + this turn) / turnNumber. With a mean of 100, turnNumber 3 and 160 this turn, the
		// result is (200 + 160) / 3 = 120.
		diseaseData.averageInfected = (diseaseData.averageInfected * (double)(diseaseData.turnNumber - 1) + turnTotal) / diseaseData.turnNumber;
		
		turnTotal = diseaseData.deadThisTurn;
		if (turnTotal < 0L) turnTotal = 0L;
		diseaseData.averageDead = (diseaseData.averageDead * (double)(diseaseData.turnNumber - 1) + turnTotal) / diseaseData.turnNumber;
		
		IPlayerInfo localPlayerInfo = CNetworkManager.network.LocalPlayerInfo;
		// Only the local player's disease adds to these tallies. A negative infected change counts
		// as cures only when cureFlag is set.
		if (this == localPlayerInfo.disease)
		{
			if (infectedThisTurn >= 0L)
			{
				accumulatedInfections += infectedThisTurn;
			}
			else if (cureFlag)
			{
				accumulatedCures += -infectedThisTurn;
			}
			if (zombiesThisTurn > 0L && diseaseType == EDiseaseType.NECROA)
			{
				accumulatedZombies += zombiesThisTurn;
			}
			if (infectedApesThisTurn > 0L && diseaseType == EDiseaseType.SIMIAN_FLU)
			{
				accumulatedIntelligentApes += infectedApesThisTurn;
			}
		}
		// Each nuke flag is cleared once its effect has played, so the strike shows a single time.
		// The second argument tells whether this disease is the local player's.
		if (nukeRussia)
		{
			CountryView russiaView = CInterfaceManager.instance.GetCountryView("russia");
			russiaView.NukeStrikeEffect(russiaView.transform.position, this == CNetworkManager.network.LocalPlayerInfo.disease);
			nukeRussia = false;
		}
		if (nukeChina)
		{
			CountryView chinaView = CInterfaceManager.instance.GetCountryView("china");
			chinaView.NukeStrikeEffect(chinaView.transform.position, this == CNetworkManager.network.LocalPlayerInfo.disease);
			nukeChina = false;
		}
	}

    [GameEventFunction]
    public override void FakeNewsCreationConfirmation()
	{
		var hasThemeEvolved    = technologies.FindAll(a => IsTechEvolved(a.id) && a.themeQtyChange > 0);
		var hasMechanicEvolved = technologies.FindAll(a => IsTechEvolved(a.id) && a.mechanicsQtyChange > 0);
		var hasComponentEvolved = technologies.FindAll(a => IsTechEvolved(a.id) && a.componentQtyChange > 0);
		var hasPlayerEvolved    = technologies.FindAll(a => IsTechEvolved(a.id) && a.playerQtyChange > 0);

		// The manifesto popup needs at least one evolved technology that raises each of the theme,
		// mechanics, component and player quantities. The first match of each, in technologies
		// order, gives the listed name.
		if (hasThemeEvolved.Count > 0 && hasMechanicEvolved.Count > 0 && hasComponentEvolved.Count > 0 && hasPlayerEvolved.Count > 0)
		{
			var premessage = new ParameterisedString(CLocalisationManager.GetText("%s manifesto complete!"), new string[] { "disease.name" });
			var message = new ParameterisedString(CLocalisationManager.GetText("%s\n%s\n%s\n%s"), new StringParameter(null, CLocalisationManager.GetText(hasThemeEvolved[0].name)),
			                                                                                      new StringParameter(null, CLocalisationManager.GetText(hasMechanicEvolved[0].name)),
																									  new StringParameter(null, CLocalisationManager.GetText(hasComponentEvolved[0].name)),
																									  new StringParameter(null, CLocalisationManager.GetText(hasPlayerEvolved[0].name))
																			);
			// The four names were already localised one by one through GetText, so the joined
			// message is not run through localisation again.
			message.useLocalisation = false;
			World.instance.popupMessages.Add(new PopupMessage("scenario_fake_news", premessage, CGameManager.GetDisplayDate(), message, this));
		}
	}
}
