using System;
using UnityEngine;

/// <summary>
/// The managed co-op simulation that CoopDiseaseExternal and CoopLocalDiseaseExternal use when the
/// native library "PlagueExternalCoop" cannot be loaded. It works on the same records in place,
/// with the plain model of the single-player local disease: each infected person infects healthy
/// people in proportion to the disease's infectiousness and how well it suits the country, each
/// point of lethality kills a share of the infected, and once the cure is out a share recovers.
/// People move through Country.TransferPopulation, as they do through the library's transfer
/// callback (CoopPluginManager), so the co-op country's two-disease bookkeeping applies. The
/// world takes notice once the disease kills or spreads widely; then priority, awareness and cure
/// research rise, and DNA is paid for new infections and deaths.
/// </summary>
public static class CoopSimulation
{
	/// <summary>New infections per infected person and turn, before infectiousness.</summary>
	private const float BaseSpreadRate = 0.1f;

	/// <summary>Extra new infections per infected person and turn per point of infectiousness.</summary>
	private const float SpreadPerInfectiousness = 0.02f;

	/// <summary>Share of the infected each point of lethality kills per turn.</summary>
	private const float DeathsPerLethality = 0.002f;

	/// <summary>Share of the infected cured per turn once the cure is out.</summary>
	private const float CureRate = 0.05f;

	/// <summary>Cure requirement of a disease whose data leaves it unset.</summary>
	private const double DefaultCureRequirement = 1000.0;

	/// <summary>Turns the cure takes at priority 50 with plain research.</summary>
	private const double CureResearchTurns = 400.0;

	/// <summary>DNA paid for infecting the whole world (so 0.6 per percent of it).</summary>
	private const double InfectedDnaForWorld = 60.0;

	/// <summary>DNA paid for killing the whole world.</summary>
	private const double CorpseDnaForWorld = 30.0;

	#region Disease

	/// <summary>
	/// Starting values the disease's data leaves unset: neutral cure and research multipliers and
	/// the cure requirement; the shadow copies of evo points and turn start in step.
	/// </summary>
	public static void DiseaseInitialise(CoopDiseaseData d)
	{
		if (d.cureBaseMultiplier <= 0.0)
		{
			d.cureBaseMultiplier = 1.0;
		}
		if (d.researchInefficiencyMultiplier <= 0.0)
		{
			d.researchInefficiencyMultiplier = 1.0;
		}
		if (d.cureRequirementBase <= 0.0)
		{
			d.cureRequirementBase = DefaultCureRequirement;
		}
		if (d.cureRequirements <= 0.0)
		{
			d.cureRequirements = d.cureRequirementBase * d.cureBaseMultiplier;
		}
		d._ep2 = d._evoPoints;
		d._t2 = d._turnNumber;
	}

	/// <summary>
	/// The global part of the turn. The world notices the disease once it has killed, once a
	/// quarter of the world is infected, or once severity times the infected share reaches 0.5.
	/// Priority then follows the dead share (four times) and the infected share weighted by
	/// severity, awareness climbs with priority, and cure research grows by 1/400 of the
	/// requirement per turn at priority 50 (0.5 to 1.5 times with priority, scaled by the research
	/// focus and the research inefficiency multiplier, which is 0 for a defeated disease). The
	/// cure is out when research meets the requirement.
	/// </summary>
	public static void DiseaseUpdate(CoopDiseaseData d, long totalPop)
	{
		if (!d.diseaseNoticed && (d.totalKilled > 0L || d.globalInfectedPercent >= 0.25 || d.globalSeverity * d.globalInfectedPercent >= 0.5))
		{
			d.diseaseNoticed = true;
		}
		if (!d.diseaseNoticed)
		{
			d.globalPriority = 0.0;
			d.globalDeadPriority = 0.0;
			d.globalCureResearchThisTurn = 0.0;
			return;
		}
		double severity = Math.Max(0.0, d.globalSeverity);
		d.globalDeadPriority = Math.Min(100.0, 400.0 * d.globalKilledPercent);
		d.globalPriority = Clamp(100.0 * d.globalInfectedPercent * Math.Min(1.0, severity / 20.0) + d.globalDeadPriority + d.bonusPriority, 0.0, 100.0);
		d.globalAwareness = Math.Min(100.0, d.globalAwareness + 1.0 + d.globalPriority / 10.0);
		if (d.cureFlag)
		{
			d.globalCureResearchThisTurn = 0.0;
			d.cureCompletePercent = 1.0;
			return;
		}
		if (d.cureRequirements <= 0.0)
		{
			d.cureRequirements = ((d.cureRequirementBase > 0.0) ? d.cureRequirementBase : DefaultCureRequirement) * ((d.cureBaseMultiplier > 0.0) ? d.cureBaseMultiplier : 1.0);
		}
		double research = d.cureRequirements / CureResearchTurns * (0.5 + d.globalPriority / 100.0) * Math.Max(0.0, 1.0 + d.researchFocusMod) * Math.Max(0.0, d.researchInefficiencyMultiplier);
		d.globalCureResearchThisTurn = research;
		d.globalCureResearch += research;
		d.cureCompletePercent = Clamp(d.globalCureResearch / d.cureRequirements, 0.0, 1.0);
		if (d.cureCompletePercent >= 1.0)
		{
			d.cureFlag = true;
		}
	}

	/// <summary>
	/// The end of the turn: the disease's world totals from its registered local diseases and the
	/// registered countries, the changes of the turn, the world percentages, and the DNA of the
	/// turn: InfectedDnaForWorld for new infections and CorpseDnaForWorld (times the corpse
	/// income multiplier, when set) for new kills, as shares of the world population (the
	/// *TurnDNA fields hold the two parts). Whole points are paid (a defeated disease gets none),
	/// the fraction carries over.
	/// </summary>
	public static void DiseasePostLocalUpdate(CoopDiseaseData d, long totalPop, long controlledOfTotal, long corpsesControlled)
	{
		CoopCountryData[] countries = CoopDiseaseExternal.countries;
		CoopLocalDiseaseData[] locals = CoopDiseaseExternal.localDiseases;
		if (countries == null || locals == null)
		{
			Debug.LogError("CoopSimulation: records not registered for disease " + d.id);
			return;
		}
		long infected = 0L;
		long controlled = 0L;
		long killed = 0L;
		long zombie = 0L;
		long uninfected = 0L;
		long dead = 0L;
		long healthy = 0L;
		double publicOrder = 0.0;
		double allocation = 0.0;
		for (int j = 0; j < countries.Length; j++)
		{
			CoopCountryData c = countries[j];
			int index = d.id * countries.Length + j;
			if (index >= 0 && index < locals.Length)
			{
				CoopLocalDiseaseData ld = locals[index];
				infected += ld._controlledInfected + ld.uncontrolledInfected;
				controlled += ld._controlledInfected;
				killed += ld.killedPopulation;
				zombie += ld.zombie;
				uninfected += ld.uninfectedPopulation;
				allocation += ld.cureResearchAllocation;
			}
			dead += c.deadPopulation;
			healthy += c.healthyPopulation;
			publicOrder += c.publicOrder;
		}
		d.infectedThisTurn = infected - d.totalInfected;
		d.deadThisTurn = killed - d.totalKilled;
		d.zombiesThisTurn = zombie - d.totalZombie;
		d.totalInfected = infected;
		d.totalControlledInfected = controlled;
		d.totalKilled = killed;
		d.totalZombie = zombie;
		d.totalUninfected = uninfected;
		d.totalDead = dead;
		d.totalHealthy = healthy;
		if (countries.Length > 0)
		{
			d.publicOrderAverage = publicOrder / countries.Length;
			d.cureResearchAllocationAverage = allocation / countries.Length;
		}
		double population = Math.Max(1.0, (double)totalPop);
		d.globalInfectedPercent = infected / population;
		d.globalZombiePercent = zombie / population;
		d.globalDeadPercent = dead / population;
		d.globalKilledPercent = killed / population;
		d.globalHealthyPercent = healthy / population;
		d.globalUninfectedPercent = uninfected / population;
		d.globalSeverityPlusLethality = d.globalSeverity + d.globalLethality;

		double infectedDna = Math.Max(0L, d.infectedThisTurn) / population * InfectedDnaForWorld;
		double corpseDna = Math.Max(0L, d.deadThisTurn) / population * CorpseDnaForWorld * ((d.corpseIncomeMultiplier > 0.0) ? d.corpseIncomeMultiplier : 1.0);
		d.infectedPointsPot = infectedDna;
		d.infectedPointsPotAll += infectedDna;
		d.infectedIncome += infectedDna;
		d.corpseIncome += corpseDna;
		double income = d.incomeRemainder + infectedDna + corpseDna;
		int paid = d.isDefeated ? 0 : (int)income;
		d.incomeRemainder = d.isDefeated ? 0.0 : (income - paid);
		d.dnaPointsGained = paid;
		d.infectedIncomeTurnDNA = infectedDna;
		d.corpseIncomeTurnDNA = corpseDna;
		if (paid > 0)
		{
			CoopDiseaseExternal.SetEvoPoints(d, d._evoPoints + paid);
		}
	}

	/// <summary>
	/// The evolve price after genetic drift: a positive price rises by the drift share (0 up to
	/// geneticDriftMax) and is rounded; a refund or zero is left as it is.
	/// </summary>
	public static int GetGeneticDriftCost(CoopDiseaseData d, int cost)
	{
		if (cost <= 0)
		{
			return cost;
		}
		double drift = Clamp(d.geneticDrift, 0.0, Math.Max(0.0, d.geneticDriftMax));
		return (int)Math.Round(cost * (1.0 + drift), MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// The self-test checks the native library, so without it there is nothing to test: the
	/// record is left as it is (the test reports the failures) and the reason is logged.
	/// </summary>
	public static void DiseaseTest(CoopDiseaseData d)
	{
		Debug.LogError("CoopDiseaseExternal.DiseaseTest: PlagueExternalCoop is not available, disease " + d.id + " not tested");
	}

	#endregion

	#region Local disease

	/// <summary>
	/// The disease's course in the country this turn (see the class summary). Infectiousness is
	/// the global value plus the local, disease-specific, gem and government parts, times the gem
	/// multiplier; lethality likewise. Suitability is 1 plus the disease's modifiers for each trait
	/// of the country, at least 0.1. The previous turn's figures are kept first.
	/// </summary>
	public static void LocalDiseaseUpdate(CoopLocalDiseaseData ld, CoopCountryData c, CoopDiseaseData d)
	{
		ld.prevInfected = ld._controlledInfected + ld.uncontrolledInfected;
		ld.prevKilled = ld.killedPopulation;
		ld.prevZombie = ld.zombie;
		ld.originalPopulation = c.originalPopulation;
		Country country = World.instance.GetCountry(ld.countryNumber);
		Disease disease = World.instance.GetDisease(ld.diseaseID);
		if (country == null || disease == null)
		{
			Debug.LogError("CoopSimulation: no country " + ld.countryNumber + " or disease " + ld.diseaseID);
			return;
		}
		long infected = ld._controlledInfected + ld.uncontrolledInfected;
		long alive = c.healthyPopulation + c.totalInfected + c.totalZombie;
		if (infected <= 0L || alive <= 0L)
		{
			return;
		}
		double infectiousness = Math.Max(0.0, (d.globalInfectiousness + ld.localInfectiousness + ld.diseaseSpecificLocalInfectiousness + ld.gemBonusInfectivity + c.govLocalInfectiousness) * GemMultiplier(ld.gemBonusInfectivityMultiplier));
		double healthyShare = (double)c.healthyPopulation / (double)alive;
		double spread = infected * (BaseSpreadRate + SpreadPerInfectiousness * infectiousness) * GetSuitability(c, d) * healthyShare;
		if (spread > 0.0)
		{
			country.TransferPopulation(spread, Country.EPopulationType.HEALTHY, disease, Country.EPopulationType.INFECTED);
		}
		double lethality = Math.Max(0.0, (d.globalLethality + ld.localLethality + ld.diseaseSpecificLocalLethality + ld.gemBonusLethality + c.govLocalLethality) * GemMultiplier(ld.gemBonusLethalityMultiplier));
		if (lethality > 0.0)
		{
			country.TransferPopulation(infected * lethality * DeathsPerLethality, Country.EPopulationType.INFECTED, disease, Country.EPopulationType.DEAD);
		}
		if (d.cureFlag && ld._controlledInfected > 0L)
		{
			country.TransferPopulation(ld._controlledInfected * CureRate + 1.0, Country.EPopulationType.INFECTED, disease, Country.EPopulationType.HEALTHY);
		}
	}

	/// <summary>
	/// The country's figures for the disease after the turn's spread: shares of the original
	/// population infected, killed and turned, the infected share of the living, and the living
	/// this disease has not reached.
	/// </summary>
	public static void LocalDiseaseUpdateSecond(CoopLocalDiseaseData ld, CoopCountryData c, CoopDiseaseData d)
	{
		long infected = ld._controlledInfected + ld.uncontrolledInfected;
		long alive = c.healthyPopulation + c.totalInfected + c.totalZombie;
		ld.originalPopulation = c.originalPopulation;
		ld.uninfectedPopulation = Math.Max(0L, alive - infected - ld.zombie);
		if (c.originalPopulation > 0L)
		{
			ld.infectedPercent = (double)infected / (double)c.originalPopulation;
			ld.deadPercent = (double)ld.killedPopulation / (double)c.originalPopulation;
			ld.zombiePercent = (double)ld.zombie / (double)c.originalPopulation;
		}
		ld.localInfectedPercent = (alive > 0L) ? Math.Min(1.0, (double)infected / (double)alive) : 0.0;
	}

	/// <summary>
	/// Land spread into the country (ld, c) from the neighbour (otherLd, otherC): both borders
	/// must be open, and the chance is the neighbour's infected share of its living, raised by the
	/// disease's land transmission and the world's land route multiplier.
	/// </summary>
	public static bool LandTransfer(CoopDiseaseData d, CoopLocalDiseaseData ld, CoopCountryData c, CoopLocalDiseaseData otherLd, CoopCountryData otherC, double landRoutesMult)
	{
		if (!c.borderStatus || !otherC.borderStatus)
		{
			return false;
		}
		double chance = InfectedShare(otherLd, otherC) * (1.0 + Math.Max(0.0, d.landTransmission)) * landRoutesMult;
		return chance > 0.0 && ModelUtils.FloatRand(0f, 1f) < chance;
	}

	/// <summary>
	/// Whether a plane or boat from (fromLd, fromC) to (toLd, toC) carries the disease: the chance
	/// is the infected share of the living at the start, raised by the route's transmission and,
	/// when set, scaled by the disease's global rate for that route type. Nothing reaches a country
	/// with nobody left alive.
	/// </summary>
	public static bool RouteTransfer(CoopDiseaseData d, CoopLocalDiseaseData fromLd, CoopCountryData fromC, CoopLocalDiseaseData toLd, CoopCountryData toC, double transmission, double globalRate)
	{
		if (toC.healthyPopulation + toC.totalInfected <= 0L)
		{
			return false;
		}
		double chance = InfectedShare(fromLd, fromC) * (1.0 + Math.Max(0.0, transmission)) * ((globalRate > 0.0) ? globalRate : 1.0);
		return chance > 0.0 && ModelUtils.FloatRand(0f, 1f) < chance;
	}

	/// <summary>As DiseaseTest: without the library the record is left as it is.</summary>
	public static void LocalDiseaseTest(CoopLocalDiseaseData ld)
	{
		Debug.LogError("CoopLocalDiseaseExternal.LocalDiseaseTest: PlagueExternalCoop is not available, local disease " + ld.diseaseID + "/" + ld.countryNumber + " not tested");
	}

	private static double InfectedShare(CoopLocalDiseaseData ld, CoopCountryData c)
	{
		long infected = ld._controlledInfected + ld.uncontrolledInfected;
		long alive = c.healthyPopulation + c.totalInfected + c.totalZombie;
		if (infected <= 0L || alive <= 0L)
		{
			return 0.0;
		}
		return Math.Min(1.0, (double)infected / (double)alive);
	}

	private static double GetSuitability(CoopCountryData c, CoopDiseaseData d)
	{
		double suitability = 1.0;
		suitability += c.hot ? d.hot : 0.0;
		suitability += c.cold ? d.cold : 0.0;
		suitability += c.humid ? d.humid : 0.0;
		suitability += c.arid ? d.arid : 0.0;
		suitability += c.wealthy ? d.wealthy : 0.0;
		suitability += c.poverty ? d.poverty : 0.0;
		suitability += c.urban ? d.urban : 0.0;
		suitability += c.rural ? d.rural : 0.0;
		return Math.Max(0.1, suitability);
	}

	/// <summary>A gem multiplier of 0 is one no gem has set, which counts as 1.</summary>
	private static double GemMultiplier(double multiplier)
	{
		return (multiplier > 0.0) ? multiplier : 1.0;
	}

	#endregion

	private static double Clamp(double value, double min, double max)
	{
		return (value < min) ? min : ((value > max) ? max : value);
	}
}
