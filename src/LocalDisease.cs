using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The state of one disease in one country: its infected, dead and zombie counts, the local
/// transmission figures the simulation works with, and the local features of the special diseases
/// (ape colonies, castles, forts, compliance in cure mode).
///
/// The virtual properties keep their values here; SPLocalDisease, MPLocalDisease and
/// CoopLocalDisease override them to read and write their native data records instead.
/// </summary>
public class LocalDisease
{
	/// <summary>
	/// Turns looked back over by infectedWeekly and deadWeekly.
	/// </summary>
	private const int WeekLength = 7;

	public Disease disease;

	public Country country;

	/// <summary>
	/// Ids of the government actions taken against this disease here.
	/// </summary>
	public List<string> actionsTaken = new List<string>();

	public Vector3? castlePosition;

	/// <summary>
	/// Change of the infected count over the last week, in percent of the count a week ago.
	/// </summary>
	public float infectedWeekly;

	/// <summary>
	/// Change of the kill count over the last week, in percent of the count a week ago.
	/// </summary>
	public float deadWeekly;

	/// <summary>
	/// Latches once the first infection here has shown its bonus bubble.
	/// </summary>
	public bool infectBonusShown;

	/// <summary>
	/// Where the first infection here came from, and how.
	/// </summary>
	public Country infectedFromCountry;

	public Country.EInfectionMethod infectionMethod;

	private Queue<long> infectedHistory = new Queue<long>();

	private Queue<long> killedHistory = new Queue<long>();

	public virtual int countryNumber { get; set; }

	public virtual int diseaseID { get; set; }

	/// <summary>
	/// People this disease has killed here.
	/// </summary>
	public virtual long killedPopulation { get; set; }

	/// <summary>
	/// Infected people this disease controls (the backing value of controlledInfected).
	/// </summary>
	public virtual long _controlledInfected { get; set; }

	/// <summary>
	/// Zombies of this disease here (Necroa).
	/// </summary>
	public virtual long zombie { get; set; }

	/// <summary>
	/// Infected people this disease shares with another disease that controls them.
	/// </summary>
	public virtual long uncontrolledInfected { get; set; }

	public virtual long prevKilled { get; set; }

	public virtual long prevInfected { get; set; }

	public virtual long prevZombie { get; set; }

	public virtual long prevInfectedApes { get; set; }

	public virtual float localPriority { get; set; }

	public virtual float localBonusPriority { get; set; }

	public virtual float localCureResearch { get; set; }

	public virtual float cureResearchAllocation { get; set; }

	public virtual float localPriorityCounter { get; set; }

	public virtual float localInfectiousness { get; set; }

	public virtual float localSeverity { get; set; }

	public virtual float localLethality { get; set; }

	public virtual float localCorpseTransmission { get; set; }

	public virtual float localInfectedPercent { get; set; }

	public virtual float deadPercent { get; set; }

	public virtual float infectedPercent { get; set; }

	public virtual float zombiePercent { get; set; }

	public virtual float infectedPopulationOverride { get; set; }

	public virtual float deadPopulationOverride { get; set; }

	public virtual float maxDeadChangePerTurn { get; set; }

	/// <summary>
	/// Per-turn transfer figures between population groups: healthy, infected, dead, zombie.
	/// </summary>
	public virtual float H2I { get; set; }

	public virtual float I2D { get; set; }

	public virtual float D2Z { get; set; }

	public virtual float I2Z { get; set; }

	public virtual float H2Z { get; set; }

	public virtual float H2D { get; set; }

	public virtual float Z2D { get; set; }

	public virtual float D2ZOverride { get; set; }

	public virtual float I2ZOverride { get; set; }

	public virtual float H2ZOverride { get; set; }

	public virtual float H2DOverride { get; set; }

	public virtual float Z2DOverride { get; set; }

	public virtual float cureRollout { get; set; }

	public virtual float borderStatusValue { get; set; } = 1f;

	/// <summary>
	/// Turns since the super cure country last sent a cure plane.
	/// </summary>
	public virtual int turnsSinceBluePlane { get; set; }

	/// <summary>
	/// True while the country is the disease's super cure country; refreshed every update.
	/// </summary>
	public virtual bool isSuperCureCountry { get; set; }

	/// <summary>
	/// True while the country is the disease's nexus; refreshed every update.
	/// </summary>
	public virtual bool isNexus { get; set; }

	public virtual int zombieInactivityCounter { get; set; }

	public virtual float localZombieCombatStrength { get; set; }

	public virtual float localZombieCombatStrengthMax { get; set; }

	public virtual float localZombieDecayMultiplier { get; set; } = 1f;

	public virtual float localZombieDecayOverride { get; set; }

	public virtual float maxDecayChangePerTurn { get; set; }

	/// <summary>
	/// The country's population when the local disease was made.
	/// </summary>
	public virtual long originalPopulation { get; set; }

	/// <summary>
	/// Living people here this disease has not infected.
	/// </summary>
	public virtual long uninfectedPopulation { get; set; }

	public virtual int flaskBroken { get; set; }

	public virtual int flaskResearched { get; set; }

	public virtual int flaskEmpty { get; set; }

	public virtual float I2DAdditional { get; set; }

	public virtual long apeHealthyPopulation { get; set; }

	public virtual long apeDeadPopulation { get; set; }

	public virtual long apeInfectedPopulation { get; set; }

	public virtual float healthyImmunePercent { get; set; }

	public virtual float healthySusceptiblePercent { get; set; }

	public virtual float apeTotalAlivePopulation { get; set; }

	public virtual float apeH2I { get; set; }

	public virtual float apeI2D { get; set; }

	public virtual float apeH2D { get; set; }

	public virtual float apePercCaptivity { get; set; }

	public virtual float apeHealthyPercent { get; set; }

	public virtual float apeInfectedPercent { get; set; }

	public virtual float apeDeadPercent { get; set; }

	public virtual float immuneH2D { get; set; }

	public virtual float susceptibleH2D { get; set; }

	public virtual float apePriorityLevelLocal { get; set; }

	public virtual float apePriorityLevelLocalRaw { get; set; }

	public virtual float apeActivityLevel { get; set; }

	public virtual int apeStatusRampage { get; set; }

	public virtual int daysSinceLocalDrone { get; set; }

	public virtual int apeHiddenCounter { get; set; }

	public virtual int apeRampageCounter { get; set; }

	public virtual int apeFirstInfectionEffectDone { get; set; }

	public virtual float apeSuitability { get; set; }

	public virtual int masterLabFlag { get; set; }

	public virtual int apeRampageMission { get; set; }

	public virtual float localApeInfectiousness { get; set; }

	public virtual float localApeLethality { get; set; }

	public virtual float apePopMod { get; set; }

	public virtual float apeInfectionRate { get; set; }

	public virtual float humanStrength { get; set; }

	public virtual float localApeStrength { get; set; }

	public virtual float apeActivityImpact { get; set; }

	public virtual int apeColonyBubbleCounter { get; set; }

	public virtual int droneAttackSuccessFlag { get; set; }

	public virtual float localDroneCounter { get; set; }


	/// <summary>
	/// Share of people following the rules in cure mode, 0 to 1, at most complianceMAX.
	/// </summary>
	public virtual float compliance { get; set; } = 1f;

	public virtual float complianceMAX { get; set; } = 1f;

	public virtual float compliancePercMod { get; set; }

	/// <summary>
	/// Non-zero while vampires are feeding here.
	/// </summary>
	public virtual int consumeFlag { get; set; }

	public virtual float fortHealth { get; set; }

	public virtual float fortHealthMax { get; set; }

	/// <summary>
	/// Whether the cure side knows this disease's figures here (cure mode).
	/// </summary>
	public virtual bool hasIntel { get; set; }

	public virtual float localEstimatedDeathRate { get; set; }

	public virtual float localVampireActivity { get; set; }

	/// <summary>
	/// Authority lost here this turn (cure mode).
	/// </summary>
	public virtual float totalLocalAuthLoss { get; set; }

	public virtual ECastleState castleState { get; set; }

	public long controlledInfected
	{
		get
		{
			return _controlledInfected;
		}
		set
		{
			_controlledInfected = value;
		}
	}

	/// <summary>
	/// Everyone infected with this disease here, controlled or not.
	/// </summary>
	public long allInfected
	{
		get
		{
			return controlledInfected + uncontrolledInfected;
		}
	}

	public long infectedPopulation
	{
		get
		{
			return allInfected;
		}
	}

	public long uninfected
	{
		get
		{
			return uninfectedPopulation;
		}
	}

	/// <summary>
	/// The game's part of a turn of the disease here, after the simulation has moved the
	/// population (in single player the library, SPDiseaseExternal.DiseaseCountryUpdate; the
	/// versus and co-op local diseases override this with their own turn): refreshes the nexus and
	/// super cure flags, shows the infection bubble the first time the country is infected, sends
	/// cure planes from the super cure country once the world takes notice, and updates the
	/// percentages and weekly changes.
	/// </summary>
	public virtual void GameUpdate()
	{
		isSuperCureCountry = disease.superCureCountry == country;
		isNexus = disease.nexus == country;
		UpdatePercentages();
		if (allInfected > 0L && !infectBonusShown)
		{
			infectBonusShown = true;
			disease.numInfectBubblesWithoutTouch++;
			World.instance.AddBonusIcon(new BonusIcon(disease, country, BonusIcon.EBonusIconType.INFECT));
		}
		if (isSuperCureCountry && !disease.cureFlag)
		{
			SendCurePlane();
		}
		UpdateWeekly();
	}

	/// <summary>
	/// How much this disease unsettles the country, 0 to 1: the share dead or turned, plus half the
	/// share infected.
	/// </summary>
	public virtual float GetPublicOrderEffect()
	{
		return Mathf.Clamp01(deadPercent + zombiePercent + infectedPercent * 0.5f);
	}

	/// <summary>
	/// Founds an ape colony of this disease at the given map position.
	/// </summary>
	public void CreateApeColony(Vector3 position)
	{
		country.apeColonyPosition = position;
		country.ChangeApeColonyStateF(EApeColonyState.APE_COLONY_ACTIVE);
		disease.apeNumCreateColonyAAUsed++;
	}

	/// <summary>
	/// Builds a vampire castle at the given map position.
	/// </summary>
	public void CreateCastle(Vector3 position)
	{
		castlePosition = position;
		castleState = ECastleState.CASTLE_ALIVE;
	}

	/// <summary>
	/// Sends the apes here on a rampage; the simulation counts its turns from zero.
	/// </summary>
	public void UseApeRampage()
	{
		apeStatusRampage = 1;
		apeRampageCounter = 0;
	}

	/// <summary>
	/// Vampires here start feeding, which raises the local vampire activity.
	/// </summary>
	public void UseBloodRage()
	{
		consumeFlag = 1;
		localVampireActivity += 1f;
	}

	/// <summary>
	/// After more than 21 turns since the last one, the super cure country rolls each turn to send
	/// a cure plane to an infected country, more likely the more of the world is infected or dead
	/// and the higher the disease's priority.
	/// </summary>
	private void SendCurePlane()
	{
		turnsSinceBluePlane++;
		float worldPopulation = Mathf.Max(1f, (float)World.instance.totalPopulation);
		float impact = ((float)disease.totalInfected + (float)disease.totalDead * 2f) / worldPopulation;
		if (turnsSinceBluePlane > 21 && disease.globalAwareness > 0.5f && country.publicOrder > 0f && ModelUtils.FloatRand(0f, 1.3f) < impact * disease.globalPriority / 100f)
		{
			turnsSinceBluePlane = 0;
			Country target = disease.GetInfectedCountry(country);
			if (target != null)
			{
				Vehicle vehicle = Vehicle.Create();
				vehicle.type = Vehicle.EVehicleType.Airplane;
				vehicle.subType = Vehicle.EVehicleSubType.Cure;
				vehicle.actingDisease = disease;
				vehicle.SetRoute(country, target);
				World.instance.AddVehicle(vehicle);
			}
		}
	}

	private void UpdatePercentages()
	{
		long population = country.originalPopulation;
		if (population <= 0L)
		{
			return;
		}
		infectedPercent = (float)allInfected / (float)population;
		deadPercent = (float)killedPopulation / (float)population;
		zombiePercent = (float)zombie / (float)population;
		localInfectedPercent = (country.currentPopulation > 0L) ? ((float)allInfected / (float)country.currentPopulation) : 0f;
	}

	private void UpdateWeekly()
	{
		infectedHistory.Enqueue(allInfected);
		killedHistory.Enqueue(killedPopulation);
		while (infectedHistory.Count > WeekLength + 1)
		{
			infectedHistory.Dequeue();
		}
		while (killedHistory.Count > WeekLength + 1)
		{
			killedHistory.Dequeue();
		}
		infectedWeekly = WeeklyChange(infectedHistory.Peek(), allInfected);
		deadWeekly = WeeklyChange(killedHistory.Peek(), killedPopulation);
	}

	private static float WeeklyChange(long weekAgo, long now)
	{
		if (weekAgo <= 0L)
		{
			return (now > 0L) ? 100f : 0f;
		}
		return (float)(now - weekAgo) / (float)weekAgo * 100f;
	}
}
