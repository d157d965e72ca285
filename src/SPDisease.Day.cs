using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The single player disease's day. The simulation library (SPDiseaseExternal, native/) works
/// on the disease's, countries' and local diseases' records: infection, deaths and cure inside
/// each country, priority, the governments' answer, cure research and DNA income. The game
/// keeps the lists, bubbles, travel and statistics around it.
/// </summary>
public partial class SPDisease
{
	/// <summary>
	/// The shared start (devolve costs, chosen techs), then the library fills in the starting
	/// values the disease's data leaves unset.
	/// </summary>
	public override void Initialise()
	{
		base.Initialise();
		SPDiseaseExternal.DiseaseInitialise(diseaseData);
	}

	/// <summary>
	/// One day: the idle-turn counter and evoBoost, the DNA bubble roll, the library's global
	/// step (a bio-weapon first gains its daily lethality), seeding the nexus while the outbreak is tiny, each country's step in the library
	/// (which adds it into the totals) and the infected country lists, world percentages and cure
	/// progress, then for each country the spread over land into it, its traffic (the planes and
	/// boats it sends), its local disease's day and its government actions, then the day's DNA,
	/// the weekly changes, running averages and the local player's statistics. A fake news
	/// disease has its own day (GameUpdate_FakeNews).
	/// </summary>
	public override void GameUpdate()
	{
		if (diseaseType == EDiseaseType.FAKE_NEWS || isFakeNews)
		{
			GameUpdate_FakeNews();
			return;
		}

		diseaseData.mutatedThisTurn = false;
		Mutate();
		World world = World.instance;
		diseaseData.apeTotalPopulation = world.apeTotalPopulation;

		// Counts consecutive turns with unchanged evo points; every third such turn resets the
		// counter and raises evoBoost by one, which makes DNA bubbles more likely.
		if (diseaseData.evoPointsPrevTurn == evoPoints)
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
		RollDnaBubble(world);
		// The bio-weapon grows ever deadlier by itself, day by day.
		if (diseaseType == EDiseaseType.BIO_WEAPON)
		{
			globalLethality += bioweaponLethalityGain;
			globalInfectiousness += bioweaponInfectivityGain;
		}

		SPDiseaseExternal.DiseaseUpdate(diseaseData);

		// Seeds the nexus while the outbreak is still tiny: before turn 40 and under 25 infected,
		// each turn has a chance of Min(10, Max(2, nexusMinInfect + 2)) percent to move one
		// healthy person to infected, so a stalled start can recover.
		if (nexus != null && world.DiseaseTurn < 40 && diseaseData.totalInfected < 25L && ModelUtils.IntRand(0, 100) < Mathf.Min(10f, Mathf.Max(2f, diseaseData.nexusMinInfect + 2f)))
		{
			nexus.TransferPopulation(1.0, Country.EPopulationType.HEALTHY, this, Country.EPopulationType.INFECTED, 0.0);
		}
		long totalZombieBefore = diseaseData.totalZombie;

		SPDiseaseExternal.DiseasePrepareTotals(diseaseData);

		// The lists are rebuilt each turn; anything holding the old lists keeps last turn's.
		infectedCountries = new List<Country>();
		apeLabCountries = new List<Country>();
		apeColonyCountries = new List<Country>();
		for (int i = 0; i < world.countries.Count; i++)
		{
			Country country = world.countries[i];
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
		diseaseData.uninfectedCountryCount = world.countries.Count - diseaseData.infectedCountryCount;
		diseaseData.apeTotalLabs = apeLabCountries.Count + world.trackedLabPlanes.Count;
		diseaseData.apeTotalColonies = apeColonyCountries.Count;
		// Simian Flu's apes have escaped once the first are infected, and are established once
		// they have founded a colony.
		if (diseaseType == EDiseaseType.SIMIAN_FLU)
		{
			apeEscapeFlag = Mathf.Max(apeEscapeFlag, (int)(diseaseData.apeTotalColonies > 0 ? ESimianFluApes.ESTABLISHED : (diseaseData.apeTotalInfected > 0f ? ESimianFluApes.ESCAPED : ESimianFluApes.NONE)));
		}
		diseaseData.totalZombie += diseaseData.apeHordeStash;
		// Equal counts also count as a decrease turn, so a stagnant horde counts like a shrinking one.
		if (totalZombieBefore >= diseaseData.totalZombie)
		{
			diseaseData.zombieDecreaseTurnCount++;
		}
		else
		{
			diseaseData.zombieDecreaseTurnCount = 0;
		}

		SPDiseaseExternal.DiseasePostCountryUpdate(diseaseData, world.countries.Count, world.totalPopulation);

		// Reset before summing this turn's H2Z, I2Z and D2Z across every country.
		diseaseData.hiZombifiedPopulation = 0f;
		for (int j = 0; j < world.countries.Count; j++)
		{
			Country country = world.countries[j];
			LocalDisease localDisease = GetLocalDisease(country);
			SpreadOverLand(country, localDisease);
			country.GameUpdate();
			localDisease.GameUpdate();
			world.CheckGovernmentActions(country);
			diseaseData.hiZombifiedPopulation += localDisease.H2Z + localDisease.I2Z + localDisease.D2Z;
		}

		SPDiseaseExternal.DiseasePostLocalUpdate(diseaseData, world.totalPopulation);

		if (globalInfectedPercent > 0.4f && globalDeadPercent > 0.4f)
		{
			world.AddAchievement(EAchievement.A_onTheFence);
		}
		UpdateWeeklyChanges(diseaseData.totalInfected, diseaseData.totalDead);
		UpdateAverages();
		RecordLocalPlayerStatistics();
	}

	/// <summary>
	/// Once the disease has infected a country, after turn 10, on a turn with no evo point change
	/// and while no DNA bubble shows, a roll may put a DNA bubble on a random infected country
	/// (see GameUpdate_FakeNews for the parasite and Neurax rules).
	/// </summary>
	private void RollDnaBubble(World world)
	{
		if (infectedCountries.Count == 0 || world.DiseaseTurn <= 10 || diseaseData.numTurnsWithoutEvoChange <= 0 || diseaseData.dnaBubbleShowing)
		{
			return;
		}
		bool show = false;
		if (diseaseData.diseaseType == EDiseaseType.PARASITE && diseaseData.dnaPointsGained < 200)
		{
			show = ModelUtils.IntRand(1, 150) < 10 + diseaseData.evoBoost + diseaseData.cureCompletePercent * 10f;
		}
		else if (diseaseType == EDiseaseType.NEURAX)
		{
			if (world.DiseaseTurn - diseaseData.wormBubbleLastDay > 25)
			{
				show = ModelUtils.IntRand(1, 100) < 10 - diseaseData.numDNABubbles + diseaseData.evoBoost + diseaseData.cureCompletePercent * 10f;
			}
		}
		else
		{
			show = ModelUtils.IntRand(1, 100) < 10 - diseaseData.numDNABubbles + diseaseData.evoBoost + diseaseData.cureCompletePercent * 10f;
		}
		if (!show)
		{
			return;
		}
		diseaseData.numDNABubbles++;
		diseaseData.numDNABubblesWithoutTouch++;
		diseaseData.dnaBubbleShowing = true;
		world.AddBonusIcon(new BonusIcon(this, infectedCountries[UnityEngine.Random.Range(0, infectedCountries.Count)], BonusIcon.EBonusIconType.DNA));
		if (CGameManager.IsTutorialGame && BravoVel.TutorialSystem.IsModuleComplete("4B"))
		{
			BravoVel.TutorialSystem.CheckModule(() => true, "5A");
		}
	}

	/// <summary>
	/// A country the disease has not reached yet gets a roll (the library's LandTransfer) from
	/// each infected neighbour; each success brings in 1 to 10 infected.
	/// </summary>
	private void SpreadOverLand(Country country, LocalDisease localDisease)
	{
		if (localDisease.allInfected > 0L || country.currentPopulation <= 0L)
		{
			return;
		}
		SPLocalDiseaseData target = ((SPLocalDisease)localDisease).mData;
		foreach (Country neighbour in country.neighbours)
		{
			LocalDisease source = GetLocalDisease(neighbour);
			if (source == null || source.allInfected < 1L)
			{
				continue;
			}
			if (SPDiseaseExternal.LandTransfer(diseaseData, target, ((SPCountry)country).mData, ((SPLocalDisease)source).mData, ((SPCountry)neighbour).mData, World.instance.landRoutesMult))
			{
				country.TransferPopulation(ModelUtils.IntRand(1, 10), Country.EPopulationType.HEALTHY, this, Country.EPopulationType.INFECTED);
				if (localDisease.allInfected > 0L && localDisease.infectedFromCountry == null)
				{
					localDisease.infectedFromCountry = neighbour;
					localDisease.infectionMethod = Country.EInfectionMethod.IM_LAND;
				}
			}
		}
	}

	/// <summary>
	/// Running means of the day's new infected and dead over turnNumber turns; negative days
	/// (cures) count as none.
	/// </summary>
	private void UpdateAverages()
	{
		int turns = Mathf.Max(1, diseaseData.turnNumber);
		long infected = System.Math.Max(0L, diseaseData.infectedThisTurn);
		long dead = System.Math.Max(0L, diseaseData.deadThisTurn);
		diseaseData.averageInfected = (diseaseData.averageInfected * (turns - 1) + infected) / turns;
		diseaseData.averageDead = (diseaseData.averageDead * (turns - 1) + dead) / turns;
	}

	/// <summary>
	/// The local player's running statistics (infections, cures once the cure is out, zombies,
	/// intelligent apes) and the one-shot nuke effects.
	/// </summary>
	private void RecordLocalPlayerStatistics()
	{
		IPlayerInfo localPlayerInfo = (CNetworkManager.network != null) ? CNetworkManager.network.LocalPlayerInfo : null;
		bool local = localPlayerInfo != null && this == localPlayerInfo.disease;
		if (local)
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
		if (nukeRussia)
		{
			NukeEffect("russia", local);
			nukeRussia = false;
		}
		if (nukeChina)
		{
			NukeEffect("china", local);
			nukeChina = false;
		}
	}

	private static void NukeEffect(string countryId, bool local)
	{
		CountryView view = (CInterfaceManager.instance != null) ? CInterfaceManager.instance.GetCountryView(countryId) : null;
		if (view != null)
		{
			view.NukeStrikeEffect(view.transform.position, local);
		}
	}
}
