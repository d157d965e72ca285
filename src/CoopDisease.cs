/*
 * CoopDisease is one player's disease in a two-disease cooperative game. Almost all of its state
 * lives in a CoopDiseaseData record (mData), which it passes to CoopDiseaseExternal for
 * initialisation, per-turn updates, turn and evo checks, and genetic-drift pricing. Nearly every
 * Disease property is overridden to read and write an mData field, widening floats to the stored
 * doubles and narrowing them back on read. GameUpdate first settles counters, defeat and small DNA
 * incomes, then calls DiseaseUpdate, weighs research focus against the partner, and updates every
 * LocalDisease. After that it calls DiseasePostLocalUpdate with totals gathered from them, then
 * derives averages and control factors. Tech evolution and devolution also change the partner
 * disease's caps and flags, and bonus-icon clicks award DNA only on the server or in AI games,
 * outside replays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CoopDisease : Disease
{
	/// <summary>
	/// Name of the player who owns this disease. It returns the local player's name when this is
	/// myPlayer's disease, otherwise the opponent player's name. If there is no opponent player
	/// object, it falls back to the name of the disease returned by GetTheirDisease. The game is
	/// cast straight to CooperativeGame, so this is only usable while a cooperative game is
	/// running.
	/// </summary>
	public string playerName
	{
		get
		{
			CooperativeGame cooperativeGame = (CooperativeGame)CGameManager.game;
			if (this == cooperativeGame.myPlayer.disease)
			{
				return cooperativeGame.myPlayer.name;
			}
			if (cooperativeGame.opponentPlayer == null)
			{
				return cooperativeGame.GetTheirDisease().name;
			}
			return cooperativeGame.opponentPlayer.name;
		}
	}

	/// <summary>
	/// Self-check of CoopDiseaseExternal that writes its results to the Unity log instead of
	/// throwing. It fills testData and expectedData with identical values, applies the changes the
	/// library's DiseaseTest is expected to make to expectedData only, runs DiseaseTest on
	/// testData, and then compares the two field by field. Each comparison logs a numbered FAIL
	/// warning or a SUCCEED line.
	/// </summary>
	public static void TestLibrary()
	{
		CoopDiseaseData testData = new CoopDiseaseData();
		CoopDiseaseData expectedData = new CoopDiseaseData();

		// Four records with distinct globalInfectedPercent values (0.5, 1.5, 2.5, 3.5), logged
		// before and after DiseaseTest. This shows whether the library's copy set by SetDiseases
		// is left untouched by the test.
		CoopDiseaseData[] diseases = new CoopDiseaseData[4];
		for (int i = 0; i < diseases.Length; i++)
		{
			diseases[i] = new CoopDiseaseData();
			diseases[i].globalInfectedPercent = 0.5f + i;
			Debug.Log("BEFORE " + i + ": " + diseases[i].globalInfectedPercent);
		}

		CoopDiseaseExternal.SetDiseases(diseases);
		// Each chained assignment gives testData and expectedData the same starting value. The
		// exact numbers only matter because the expected deltas below are added on top of them.
		expectedData.globalInfectedPercent = (testData.globalInfectedPercent = 4f);
		expectedData.totalInfected = (testData.totalInfected = 10L);
		expectedData.totalFlaskEmpty = (testData.totalFlaskEmpty = 3);
		expectedData.infectedCountryCount = (testData.infectedCountryCount = 2);
		expectedData.zombiesThisTurn = (testData.zombiesThisTurn = 17L);
		expectedData.hordeWaterSpeed = (testData.hordeWaterSpeed = 5.5);
		expectedData.nexusMinInfect = (testData.nexusMinInfect = 7.3f);
		expectedData.nexusBonus = (testData.nexusBonus = false);
		expectedData.totalControlledInfected = (testData.totalControlledInfected = 18L);
		expectedData.diseaseType = (testData.diseaseType = Disease.EDiseaseType.PRION);
		expectedData.numCheats = (testData.numCheats = 3);
		expectedData.cheatFlags = (testData.cheatFlags = Disease.GetCheatFlag(Disease.ECheatType.IMMUNE) | Disease.GetCheatFlag(Disease.ECheatType.LUCKY_DIP) | Disease.GetCheatFlag(Disease.ECheatType.SHUFFLE));
		expectedData.apeBonusPriorityGlobal = (testData.apeBonusPriorityGlobal = 14f);
		expectedData.populationImmunity = (testData.populationImmunity = 0.1f);
		expectedData.simianNarrativePath = (testData.simianNarrativePath = 3);
		expectedData.recomputePathsFlag = (testData.recomputePathsFlag = 0f);
		expectedData.superCureCountryNumber = (testData.superCureCountryNumber = 23);

		// Expected results of DiseaseTest. For example, totalInfected starts at 10 in both
		// records, so testData must come back as 10 + 57000 = 57010 for test 0 to pass. Fields set
		// outright here (nexusBonus, diseaseType, fortDifficultyModifier, isScenario) must be
		// overwritten by the library to exactly these values.
		expectedData.totalInfected = expectedData.totalInfected + 57000L;
		expectedData.totalFlaskEmpty = expectedData.totalFlaskEmpty + 666;
		expectedData.infectedCountryCount = expectedData.infectedCountryCount + 777;
		expectedData.zombiesThisTurn = expectedData.zombiesThisTurn + 93L;
		expectedData.hordeWaterSpeed = expectedData.hordeWaterSpeed + 0.34f;
		expectedData.nexusMinInfect = expectedData.nexusMinInfect + 0.123f;
		expectedData.nexusBonus = true;
		expectedData.totalControlledInfected = expectedData.totalControlledInfected + 67L;
		expectedData.diseaseType = Disease.EDiseaseType.NECROA;
		expectedData.fortDifficultyModifier = 0.5f;
		expectedData.isScenario = true;
		// TURBO is OR-ed onto the IMMUNE, LUCKY_DIP and SHUFFLE flags, so test 11 passes only if
		// the library adds that one bit and keeps the other three.
		expectedData.cheatFlags |= Disease.GetCheatFlag(Disease.ECheatType.TURBO);
		expectedData.apeBonusPriorityGlobal = expectedData.apeBonusPriorityGlobal + 50f;
		expectedData.populationImmunity = expectedData.populationImmunity + 19f;
		expectedData.simianNarrativePath = expectedData.simianNarrativePath + 2;
		expectedData.recomputePathsFlag = expectedData.recomputePathsFlag + 1f;
		expectedData.superCureCountryNumber = expectedData.superCureCountryNumber + 1;

		// DiseaseTest receives testData only. Every comparison below checks what it changed in
		// that record against the hand-computed expectedData.
		CoopDiseaseExternal.DiseaseTest(testData);
		if (testData.totalInfected != expectedData.totalInfected)
		{
			Debug.LogWarning("DISEASE TEST 0 FAIL: " + testData.totalInfected + " != " + expectedData.totalInfected);
		}
		else
		{
			Debug.Log("DISEASE TEST 0 SUCCEED");
		}
		if (testData.totalFlaskEmpty != expectedData.totalFlaskEmpty)
		{
			Debug.LogWarning("DISEASE TEST 1 FAIL: " + testData.totalFlaskEmpty + " != " + expectedData.totalFlaskEmpty);
		}
		else
		{
			Debug.Log("DISEASE TEST 1 SUCCEED");
		}
		if (testData.infectedCountryCount != expectedData.infectedCountryCount)
		{
			Debug.LogWarning("DISEASE TEST 2 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 2 SUCCEED");
		}
		if (testData.zombiesThisTurn != expectedData.zombiesThisTurn)
		{
			Debug.LogWarning("DISEASE TEST 3 FAIL: " + testData.zombiesThisTurn + " != " + expectedData.zombiesThisTurn);
		}
		else
		{
			Debug.Log("DISEASE TEST 3 SUCCEED");
		}
		if (testData.hordeWaterSpeed != expectedData.hordeWaterSpeed)
		{
			Debug.LogWarning("DISEASE TEST 4 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 4 SUCCEED");
		}
		if (testData.nexusMinInfect != expectedData.nexusMinInfect)
		{
			Debug.LogWarning("DISEASE TEST 5 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 5 SUCCEED");
		}
		if (testData.nexusBonus != expectedData.nexusBonus)
		{
			Debug.LogWarning("DISEASE TEST 6 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 6 SUCCEED");
		}
		if (testData.totalControlledInfected != expectedData.totalControlledInfected)
		{
			Debug.LogWarning("DISEASE TEST 7 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 7 SUCCEED");
		}
		if (testData.diseaseType != expectedData.diseaseType)
		{
			Debug.LogWarning("DISEASE TEST 8 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 8 SUCCEED");
		}
		if (testData.fortDifficultyModifier != expectedData.fortDifficultyModifier)
		{
			Debug.LogWarning("DISEASE TEST 9 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 9 SUCCEED");
		}
		if (testData.isScenario != expectedData.isScenario)
		{
			Debug.LogWarning("DISEASE TEST 10 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 10 SUCCEED");
		}
		if (testData.cheatFlags != expectedData.cheatFlags)
		{
			Debug.LogWarning("DISEASE TEST 11 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 11 SUCCEED");
		}
		if (testData.populationImmunity != expectedData.populationImmunity)
		{
			Debug.LogWarning("DISEASE TEST 12 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 12 SUCCEED");
		}
		if (testData.apeBonusPriorityGlobal != expectedData.apeBonusPriorityGlobal)
		{
			Debug.LogWarning("DISEASE TEST 13 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 13 SUCCEED");
		}
		if (testData.simianNarrativePath != expectedData.simianNarrativePath)
		{
			Debug.LogWarning("DISEASE TEST 14 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 14 SUCCEED");
		}
		if (testData.superCureCountryNumber != expectedData.superCureCountryNumber)
		{
			Debug.LogWarning("DISEASE TEST 15 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 15 SUCCEED");
		}
		// The AFTER values are meant to be set against the BEFORE lines logged above for the same
		// four records.
		for (int j = 0; j < diseases.Length; j++)
		{
			Debug.Log("AFTER " + j + ": " + diseases[j].globalInfectedPercent);
		}
	}

	/// <summary>
	/// Gives a fresh record and the C# side state their starting values. Initialise later hands
	/// mData to CoopDiseaseExternal.DiseaseInitialise, which can change them further. Booleans and
	/// counters that GameUpdate uses as one-shot flags (infectionStarted, deathMessageShown,
	/// isDefeated) start false or zero here.
	/// </summary>
	public CoopDisease()
	{
		mData = new CoopDiseaseData();
		mData.cureRequirementBase = 2.5E+07;
		mData.cureBaseMultiplier = 1.0;
		mData.geneticDriftMax = 1.0;
		mData.nexusMinInfect = 8.0;
		mData.nexusBonusGene = 5.0;
		mData.globalInfectiousnessTopMultipler = 0.1f;
		mData.globalInfectiousnessBottomValue = 1.0;
		mData.globalSeverityTopMultipler = 0.1f;
		mData.globalSeverityBottomValue = 1.0;
		mData.globalLethalityTopMultipler = 0.05f;
		mData.globalLethalityBottomValue = 0.4f;
		mData.cureRequirementBaseMultipler = 1.45f;
		mData.infectedPointsPotChange = 5.0;
		mData.symptomCostIncrease = true;
		mData.abilityCostIncrease = true;
		mData.transmissionCostIncrease = true;
		mData.zdayDead = 1E-07f;
		mData.zombieConversionMod = 0.689999998f;
		mData.zombieDecay = 0.00300000026f;
		mData.zombieInfect = 0.001f;
		mData.zombieDecayTechMultiplier = 1.0;
		mData.globalZombieDecayMultiplier = 1.0;
		mData.hordeSpeed = 3.5;
		mData.hordeSize = 7.0;
		mData.reanimateSize = 0.0350000001f;
		mData.hordeWaterSpeed = 0.25;
		mData.turnsUntilGameEnd = 100;
		mData.lethalityDelayTurns = -1;
		mData.mutationTrigger = 60.0;
		// int.MaxValue is the largest value an int can hold, so these day counts start at the far
		// end of the int range.
		mData.daysUntilMinifortPlaneSpawn = int.MaxValue;
		mData.daysToGameWin = int.MaxValue;
		mData.showExtraPopups = true;
		mData.numCheats = 0;
		mData.cheatFlags = 0;
		mData.countryOrigin = 0;
		mData.apeXSpeciesInfectiousness = 0.0;
		mData.apeInfectiousness = 0.0;
		mData.apeRescueAbility = 1.0;
		mData.apeMaxLabs = 3;
		mData.apeMaxColonies = 2;
		mData.apeDaysSinceLastColonyBubble = 0;
		mData.apeColonyChance = 0;
		mData.labBaseResearch = 25000.0;
		mData.migrationDistanceLandMod = 1.0;
		mData.migrationDistanceWaterMod = 1.0;
		mData.migrationCountryDistanceMax = 0.0;
		mData.apeHordeSpeed = 2.0;
		mData.apeStrength = 1.0;
		mData.droneThreshold = 350;
		mData.noIdeaFlag = 0;
		mData.sporeCounter = 0.0;
		mData.decayPercentReduction = 0.0;
		mData.geneCompressionCounter = 0.0;
		mData.nucleicAcidFlag = 0.0;
		mData.replicationOverloadFlag = 0.0;
		mData.interceptorOverloadFlag = 0.0;
		mData.apeIntelligenceFlag = 0.0;
		mData.recomputePathsFlag = 0.0;
		mData.transcendenceFlag = 0;
		// Neutral control settings: a multiplier of 1 and attack and defence of 0. With these,
		// GameUpdate's controlInfection and controlLethality start at 1 once the disease has
		// infected anyone. Techs and genes then add to the attack and defence values.
		NonControlInfectMod = 1f;
		NonControlInfectAttack = 0f;
		ControlInfectDefence = 0f;
		NonControlLethalMod = 1f;
		NonControlLethalAttack = 0f;
		ControlLethalDefence = 0f;
		nexusBubbleDnaModifier = 0;
		nexusYouSmashDnaModifier = 0;
		nexusOpponentSmashDnaModifier = 0;
		tARandomMutations = false;
		evolveCostMultiplier = 1f;
		corpseIncomeMultiplier = 0f;
		NexusSmashedFlag = 0f;
		lastDiseaseTurn = 0;
		deadIncomeAcc = 0f;
		infectionStarted = false;
		isDefeated = false;
		isPartnerDefeated = false;
		deathMessageShown = false;
		coopLabCounter = 0;
		coopLabsDestroyed = 0;
		accumulatedInfections = 0f;
		accumulatedCures = 0f;
		accumulatedZombies = 0f;
		accumulatedIntelligentApes = 0f;
		bubblesPopped = 0f;
		nuclearCountryChosen = false;
		nukeArmed = false;
		// A timer of 0 makes GameUpdate's nuke branch do nothing. A negative value would start a
		// new countdown instead.
		nukeTimer = 0;
		// A negative fungusSporeTick tells GameUpdate to roll a fresh spore countdown on the next
		// FUNGUS update. 999 matches the cap GameUpdate puts on turnsSinceFungusSporeReleased.
		fungusSporeTick = -1;
		turnsSinceFungusSporeReleased = 999;
		parasiteCorpseIncomeTurnDNA = 0f;
		parasiteSeverityIncBuffer = 0;
		parasiteTotalSeverityFromOther = 0;
		// Queue for techs evolved before CoopDiseaseExternal has a pointer for mData. EvolveTech
		// adds to it instead of applying the tech.
		preload = new List<Technology>();
	}

	/// <summary>
	/// Record shared with CoopDiseaseExternal. Nearly all overridden properties and GameUpdate read
	/// and write it, so replacing the instance drops all of that state at once.
	/// </summary>
	public CoopDiseaseData mData;

	/// <summary>
	/// Plain field, unlike coopLabCounter and the defeat flags, which are stored in mData.
	/// </summary>
	public int coopLabsDestroyed;

	/// <summary>
	/// Summed from each applied gene in ApplyGene. nexusBubbleDnaModifier adds to the single point
	/// a NEXUS_DNA bubble gives.
	/// </summary>
	public int nexusYouSmashDnaModifier;

	public int nexusOpponentSmashDnaModifier;

	public int nexusBubbleDnaModifier;

	/// <summary>
	/// Also summed in ApplyGene. It is not reset by the constructor, so it starts at the float
	/// default of 0.
	/// </summary>
	public float nexusBonusTimeModifier;

	public int currentScore;

	public int spentPoints;

	public double totalAccumilatedPoints;

	public int spontaneousInfectionFlag;

	/// <summary>
	/// Changed by the partner disease: its ApplyEvolveTech adds tech.changeToDominationFlag here
	/// and its ApplyDeEvolveTech subtracts it.
	/// </summary>
	public float DominationFlag;

	/// <summary>
	/// Raised by the partner's ApplyEvolveTech through tech.changeToNexusSmashedFlag.
	/// </summary>
	public float NexusSmashedFlag;

	public bool timeoutRandomPick;

	public bool randomStartLocation;

	/// <summary>
	/// Backing value for the scenario property. Its setter keeps mData.isScenario in step with it.
	/// </summary>
	private string _scenario;

	public string diseaseTypeGui;

	/// <summary>
	/// DiseaseTurn at which the next one-point regular income is due. It starts at 0 and is pushed
	/// forward by a random 7 to 14 turns each time it is reached.
	/// </summary>
	private int regularIncomeTarget;

	/// <summary>
	/// DiseaseTurn seen by the previous GameUpdate. It makes post-defeat income accrue at most once
	/// per turn even if GameUpdate runs again within that turn.
	/// </summary>
	private int lastDiseaseTurn;

	/// <summary>
	/// Fraction of an evo point carried over between turns after defeat. Whole points are moved
	/// into evoPoints as soon as the total reaches 1.
	/// </summary>
	private float deadIncomeAcc;

	/// <summary>
	/// Becomes true the first time totalInfected is positive. Defeat by reaching zero infected can
	/// only happen after that, so the disease is not defeated before it has infected anyone.
	/// </summary>
	private bool infectionStarted;

	/// <summary>
	/// Stops the defeat popup from being raised more than once for this disease.
	/// </summary>
	private bool deathMessageShown;

	/// <summary>
	/// Fractional parasite corpse income carried between turns. GameUpdate moves its whole part
	/// into evoPoints once it exceeds 1.
	/// </summary>
	private float parasiteCorpseIncomeTurnDNAAcc;

	/// <summary>
	/// Kept in mData so the library and CreateLocalDisease (which copies it into diseaseID) see the
	/// same id.
	/// </summary>
	public override int id
	{
		get
		{
			return this.mData.id;
		}
		set
		{
			this.mData.id = value;
		}
	}

	public override int evoPoints
	{
		get
		{
			return this.mData.evoPoints;
		}
		// Every write through this property is recorded as a LOG_MESSAGE in the replay data with
		// the new total. Code that writes mData.evoPoints directly, such as GameUpdate's dead and
		// regular income, leaves no such entry.
		set
		{
			CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, this, "MPDisease[" + this.name + "].data - SET EVO:" + value);
			this.mData.evoPoints = value;
		}
	}

	public override bool closedBordersSpreadEnhance
	{
		get
		{
			return this.mData.closedBordersSpreadEnhance;
		}
		set
		{
			this.mData.closedBordersSpreadEnhance = value;
		}
	}

	public override bool nexusBonus
	{
		get
		{
			return this.mData.nexusBonus;
		}
		set
		{
			this.mData.nexusBonus = value;
		}
	}

	/// <summary>
	/// Values are stored as double and narrowed to float on read, so a reader sees float precision
	/// even when the library keeps more digits.
	/// </summary>
	public override float globalInfectiousness
	{
		get
		{
			return (float)this.mData.globalInfectiousness;
		}
		set
		{
			this.mData.globalInfectiousness = (double)value;
		}
	}

	public override float globalInfectiousnessMax
	{
		get
		{
			return (float)this.mData.globalInfectiousnessMax;
		}
		set
		{
			this.mData.globalInfectiousnessMax = (double)value;
		}
	}

	public override float globalSeverity
	{
		get
		{
			return (float)this.mData.globalSeverity;
		}
		set
		{
			this.mData.globalSeverity = (double)value;
		}
	}

	public override float globalSeverityMax
	{
		get
		{
			return (float)this.mData.globalSeverityMax;
		}
		set
		{
			this.mData.globalSeverityMax = (double)value;
		}
	}

	public override float globalLethality
	{
		get
		{
			return (float)this.mData.globalLethality;
		}
		set
		{
			this.mData.globalLethality = (double)value;
		}
	}

	public override float globalLethalityMax
	{
		get
		{
			return (float)this.mData.globalLethalityMax;
		}
		set
		{
			this.mData.globalLethalityMax = (double)value;
		}
	}

	public override float cureRequirements
	{
		get
		{
			return (float)this.mData.cureRequirements;
		}
		set
		{
			this.mData.cureRequirements = (double)value;
		}
	}

	public override float cureRequirementBase
	{
		get
		{
			return (float)this.mData.cureRequirementBase;
		}
		set
		{
			this.mData.cureRequirementBase = (double)value;
		}
	}

	public override float cureBaseMultiplier
	{
		get
		{
			return (float)this.mData.cureBaseMultiplier;
		}
		set
		{
			this.mData.cureBaseMultiplier = (double)value;
		}
	}

	public override float researchInefficiencyMultiplier
	{
		get
		{
			return (float)this.mData.researchInefficiencyMultiplier;
		}
		set
		{
			this.mData.researchInefficiencyMultiplier = (double)value;
		}
	}

	public override float researchInefficiency
	{
		get
		{
			return (float)this.mData.researchInefficiency;
		}
		set
		{
			this.mData.researchInefficiency = (double)value;
		}
	}

	public override float globalCureResearch
	{
		get
		{
			return (float)this.mData.globalCureResearch;
		}
		set
		{
			this.mData.globalCureResearch = (double)value;
		}
	}

	public override float globalCureResearchThisTurn
	{
		get
		{
			return (float)this.mData.globalCureResearchThisTurn;
		}
		set
		{
			this.mData.globalCureResearchThisTurn = (double)value;
		}
	}

	public override float cureCompletePercent
	{
		get
		{
			return (float)this.mData.cureCompletePercent;
		}
		set
		{
			this.mData.cureCompletePercent = (double)value;
		}
	}

	public override float globalAirRate
	{
		get
		{
			return (float)this.mData.globalAirRate;
		}
		set
		{
			this.mData.globalAirRate = (double)value;
		}
	}

	public override float globalSeaRate
	{
		get
		{
			return (float)this.mData.globalSeaRate;
		}
		set
		{
			this.mData.globalSeaRate = (double)value;
		}
	}

	public override float globalLandRate
	{
		get
		{
			return (float)this.mData.globalLandRate;
		}
		set
		{
			this.mData.globalLandRate = (double)value;
		}
	}

	public override float globalInfectedPercent
	{
		get
		{
			return (float)this.mData.globalInfectedPercent;
		}
		set
		{
			this.mData.globalInfectedPercent = (double)value;
		}
	}

	public override float globalZombiePercent
	{
		get
		{
			return (float)this.mData.globalZombiePercent;
		}
		set
		{
			this.mData.globalZombiePercent = (double)value;
		}
	}

	public override float infectedPointsPotAll
	{
		get
		{
			return (float)this.mData.infectedPointsPotAll;
		}
		set
		{
			this.mData.infectedPointsPotAll = (double)value;
		}
	}

	public override float infectedPointsPot
	{
		get
		{
			return (float)this.mData.infectedPointsPot;
		}
		set
		{
			this.mData.infectedPointsPot = (double)value;
		}
	}

	public override int dnaPointsGained
	{
		get
		{
			return this.mData.dnaPointsGained;
		}
		set
		{
			this.mData.dnaPointsGained = value;
		}
	}

	public override float globalSeverityPlusLethality
	{
		get
		{
			return (float)this.mData.globalSeverityPlusLethality;
		}
		set
		{
			this.mData.globalSeverityPlusLethality = (double)value;
		}
	}

	public override int natCatCounter
	{
		get
		{
			return this.mData.natCatCounter;
		}
		set
		{
			this.mData.natCatCounter = value;
		}
	}

	public override int turnNumber
	{
		get
		{
			return this.mData.turnNumber;
		}
		set
		{
			this.mData.turnNumber = value;
		}
	}

	public override float uncontrolledAttackBias
	{
		get
		{
			return (float)this.mData.uncontrolledAttackBias;
		}
		set
		{
			this.mData.uncontrolledAttackBias = (double)value;
		}
	}

	public override int evoPointsSpent
	{
		get
		{
			return this.mData.evoPointsSpent;
		}
		set
		{
			this.mData.evoPointsSpent = value;
		}
	}

	public override int evoPointsPrevTurn
	{
		get
		{
			return this.mData.evoPointsPrevTurn;
		}
		set
		{
			this.mData.evoPointsPrevTurn = value;
		}
	}

	public override int numTurnsWithoutEvoChange
	{
		get
		{
			return this.mData.numTurnsWithoutEvoChange;
		}
		set
		{
			this.mData.numTurnsWithoutEvoChange = value;
		}
	}

	public override int evoBoost
	{
		get
		{
			return this.mData.evoBoost;
		}
		set
		{
			this.mData.evoBoost = value;
		}
	}

	public override int symptomExtraCost
	{
		get
		{
			return this.mData.symptomExtraCost;
		}
		set
		{
			this.mData.symptomExtraCost = value;
		}
	}

	public override int abilityExtraCost
	{
		get
		{
			return this.mData.abilityExtraCost;
		}
		set
		{
			this.mData.abilityExtraCost = value;
		}
	}

	public override int transmissionExtraCost
	{
		get
		{
			return this.mData.transmissionExtraCost;
		}
		set
		{
			this.mData.transmissionExtraCost = value;
		}
	}

	public override bool symptomCostIncrease
	{
		get
		{
			return this.mData.symptomCostIncrease;
		}
		set
		{
			this.mData.symptomCostIncrease = value;
		}
	}

	public override bool abilityCostIncrease
	{
		get
		{
			return this.mData.abilityCostIncrease;
		}
		set
		{
			this.mData.abilityCostIncrease = value;
		}
	}

	public override bool transmissionCostIncrease
	{
		get
		{
			return this.mData.transmissionCostIncrease;
		}
		set
		{
			this.mData.transmissionCostIncrease = value;
		}
	}

	public override float geneticDrift
	{
		get
		{
			return (float)this.mData.geneticDrift;
		}
		set
		{
			this.mData.geneticDrift = (double)value;
		}
	}

	public override float geneticDriftMax
	{
		get
		{
			return (float)this.mData.geneticDriftMax;
		}
		set
		{
			this.mData.geneticDriftMax = (double)value;
		}
	}

	public override int numDNABubbles
	{
		get
		{
			return this.mData.numDNABubbles;
		}
		set
		{
			this.mData.numDNABubbles = value;
		}
	}

	public override int numDNABubblesWithoutTouch
	{
		get
		{
			return this.mData.numDNABubblesWithoutTouch;
		}
		set
		{
			this.mData.numDNABubblesWithoutTouch = value;
		}
	}

	public override int numCureBubblesWithoutTouch
	{
		get
		{
			return this.mData.numCureBubblesWithoutTouch;
		}
		set
		{
			this.mData.numCureBubblesWithoutTouch = value;
		}
	}

	public override int numInfectBubblesWithoutTouch
	{
		get
		{
			return this.mData.numInfectBubblesWithoutTouch;
		}
		set
		{
			this.mData.numInfectBubblesWithoutTouch = value;
		}
	}

	public override int orangeBubbleMult
	{
		get
		{
			return this.mData.orangeBubbleMult;
		}
		set
		{
			this.mData.orangeBubbleMult = value;
		}
	}

	public override int redBubbleMult
	{
		get
		{
			return this.mData.redBubbleMult;
		}
		set
		{
			this.mData.redBubbleMult = value;
		}
	}

	public override bool blueBubbleBonusDNA
	{
		get
		{
			return this.mData.blueBubbleBonusDNA;
		}
		set
		{
			this.mData.blueBubbleBonusDNA = value;
		}
	}

	public override bool bubbleAutopress
	{
		get
		{
			return this.mData.bubbleAutopress;
		}
		set
		{
			this.mData.bubbleAutopress = value;
		}
	}

	public override bool dnaBubbleShowing
	{
		get
		{
			return this.mData.dnaBubbleShowing;
		}
		set
		{
			this.mData.dnaBubbleShowing = value;
		}
	}

	public override int symptomDevolveCost
	{
		get
		{
			return this.mData.symptomDevolveCost;
		}
		set
		{
			this.mData.symptomDevolveCost = value;
		}
	}

	public override int symptomDevolveCostIncrease
	{
		get
		{
			return this.mData.symptomDevolveCostIncrease;
		}
		set
		{
			this.mData.symptomDevolveCostIncrease = value;
		}
	}

	public override int transmissionDevolveCost
	{
		get
		{
			return this.mData.transmissionDevolveCost;
		}
		set
		{
			this.mData.transmissionDevolveCost = value;
		}
	}

	public override int transmissionDevolveCostIncrease
	{
		get
		{
			return this.mData.transmissionDevolveCostIncrease;
		}
		set
		{
			this.mData.transmissionDevolveCostIncrease = value;
		}
	}

	public override int abilityDevolveCost
	{
		get
		{
			return this.mData.abilityDevolveCost;
		}
		set
		{
			this.mData.abilityDevolveCost = value;
		}
	}

	public override int abilityDevolveCostIncrease
	{
		get
		{
			return this.mData.abilityDevolveCostIncrease;
		}
		set
		{
			this.mData.abilityDevolveCostIncrease = value;
		}
	}

	public override bool cureFlag
	{
		get
		{
			return this.mData.cureFlag;
		}
		set
		{
			this.mData.cureFlag = value;
		}
	}

	public override bool cureFlagOverride
	{
		get
		{
			return this.mData.cureFlagOverride;
		}
		set
		{
			this.mData.cureFlagOverride = value;
		}
	}

	public override bool diseaseNoticed
	{
		get
		{
			return this.mData.diseaseNoticed;
		}
		set
		{
			this.mData.diseaseNoticed = value;
		}
	}

	public override float wealthy
	{
		get
		{
			return (float)this.mData.wealthy;
		}
		set
		{
			this.mData.wealthy = (double)value;
		}
	}

	public override float poverty
	{
		get
		{
			return (float)this.mData.poverty;
		}
		set
		{
			this.mData.poverty = (double)value;
		}
	}

	public override float urban
	{
		get
		{
			return (float)this.mData.urban;
		}
		set
		{
			this.mData.urban = (double)value;
		}
	}

	public override float rural
	{
		get
		{
			return (float)this.mData.rural;
		}
		set
		{
			this.mData.rural = (double)value;
		}
	}

	public override float hot
	{
		get
		{
			return (float)this.mData.hot;
		}
		set
		{
			this.mData.hot = (double)value;
		}
	}

	public override float cold
	{
		get
		{
			return (float)this.mData.cold;
		}
		set
		{
			this.mData.cold = (double)value;
		}
	}

	public override float humid
	{
		get
		{
			return (float)this.mData.humid;
		}
		set
		{
			this.mData.humid = (double)value;
		}
	}

	public override float arid
	{
		get
		{
			return (float)this.mData.arid;
		}
		set
		{
			this.mData.arid = (double)value;
		}
	}

	public override float landTransmission
	{
		get
		{
			return (float)this.mData.landTransmission;
		}
		set
		{
			this.mData.landTransmission = (double)value;
		}
	}

	public override float seaTransmission
	{
		get
		{
			return (float)this.mData.seaTransmission;
		}
		set
		{
			this.mData.seaTransmission = (double)value;
		}
	}

	public override float airTransmission
	{
		get
		{
			return (float)this.mData.airTransmission;
		}
		set
		{
			this.mData.airTransmission = (double)value;
		}
	}

	public override float corpseTransmission
	{
		get
		{
			return (float)this.mData.corpseTransmission;
		}
		set
		{
			this.mData.corpseTransmission = (double)value;
		}
	}

	public override float mutation
	{
		get
		{
			return (float)this.mData.mutation;
		}
		set
		{
			this.mData.mutation = (double)value;
		}
	}

	public override float mutationCounter
	{
		get
		{
			return (float)this.mData.mutationCounter;
		}
		set
		{
			this.mData.mutationCounter = (double)value;
		}
	}

	public override float mutationTrigger
	{
		get
		{
			return (float)this.mData.mutationTrigger;
		}
		set
		{
			this.mData.mutationTrigger = (double)value;
		}
	}

	public override bool transmissionRandomMutations
	{
		get
		{
			return this.mData.transmissionRandomMutations;
		}
		set
		{
			this.mData.transmissionRandomMutations = value;
		}
	}

	public override bool abilityRandomMutations
	{
		get
		{
			return this.mData.abilityRandomMutations;
		}
		set
		{
			this.mData.abilityRandomMutations = value;
		}
	}

	public override bool mutatedThisTurn
	{
		get
		{
			return this.mData.mutatedThisTurn;
		}
		set
		{
			this.mData.mutatedThisTurn = value;
		}
	}

	public override float nexusMinInfect
	{
		get
		{
			return (float)this.mData.nexusMinInfect;
		}
		set
		{
			this.mData.nexusMinInfect = (double)value;
		}
	}

	public override float nexusBonusGene
	{
		get
		{
			return (float)this.mData.nexusBonusGene;
		}
		set
		{
			this.mData.nexusBonusGene = (double)value;
		}
	}

	public override float globalInfectiousnessTopMultipler
	{
		get
		{
			return (float)this.mData.globalInfectiousnessTopMultipler;
		}
		set
		{
			this.mData.globalInfectiousnessTopMultipler = (double)value;
		}
	}

	public override float globalInfectiousnessBottomValue
	{
		get
		{
			return (float)this.mData.globalInfectiousnessBottomValue;
		}
		set
		{
			this.mData.globalInfectiousnessBottomValue = (double)value;
		}
	}

	public override float globalSeverityTopMultipler
	{
		get
		{
			return (float)this.mData.globalSeverityTopMultipler;
		}
		set
		{
			this.mData.globalSeverityTopMultipler = (double)value;
		}
	}

	public override float globalSeverityBottomValue
	{
		get
		{
			return (float)this.mData.globalSeverityBottomValue;
		}
		set
		{
			this.mData.globalSeverityBottomValue = (double)value;
		}
	}

	public override float globalLethalityTopMultipler
	{
		get
		{
			return (float)this.mData.globalLethalityTopMultipler;
		}
		set
		{
			this.mData.globalLethalityTopMultipler = (double)value;
		}
	}

	public override float globalLethalityBottomValue
	{
		get
		{
			return (float)this.mData.globalLethalityBottomValue;
		}
		set
		{
			this.mData.globalLethalityBottomValue = (double)value;
		}
	}

	public override float cureRequirementBaseMultipler
	{
		get
		{
			return (float)this.mData.cureRequirementBaseMultipler;
		}
		set
		{
			this.mData.cureRequirementBaseMultipler = (double)value;
		}
	}

	public override float infectedPointsPotChange
	{
		get
		{
			return (float)this.mData.infectedPointsPotChange;
		}
		set
		{
			this.mData.infectedPointsPotChange = (double)value;
		}
	}

	public override int difficulty
	{
		get
		{
			return this.mData.difficulty;
		}
		set
		{
			this.mData.difficulty = value;
		}
	}

	public override float difficultyVariable
	{
		get
		{
			return (float)this.mData.difficultyVariable;
		}
		set
		{
			this.mData.difficultyVariable = (double)value;
		}
	}

	public override bool zday
	{
		get
		{
			return this.mData.zday;
		}
		set
		{
			this.mData.zday = value;
		}
	}

	public override bool zdayDone
	{
		get
		{
			return this.mData.zdayDone;
		}
		set
		{
			this.mData.zdayDone = value;
		}
	}

	public override bool firstFortSelected
	{
		get
		{
			return this.mData.firstFortSelected;
		}
		set
		{
			this.mData.firstFortSelected = value;
		}
	}

	public override int zdayCounter
	{
		get
		{
			return this.mData.zdayCounter;
		}
		set
		{
			this.mData.zdayCounter = value;
		}
	}

	public override int zombieDecreaseTurnCount
	{
		get
		{
			return this.mData.zombieDecreaseTurnCount;
		}
		set
		{
			this.mData.zombieDecreaseTurnCount = value;
		}
	}

	public override int zdayLength
	{
		get
		{
			return this.mData.zdayLength;
		}
		set
		{
			this.mData.zdayLength = value;
		}
	}

	public override int daysUntilMinifortPlaneSpawn
	{
		get
		{
			return this.mData.daysUntilMinifortPlaneSpawn;
		}
		set
		{
			this.mData.daysUntilMinifortPlaneSpawn = value;
		}
	}

	public override int fortSelectionDay
	{
		get
		{
			return this.mData.fortSelectionDay;
		}
		set
		{
			this.mData.fortSelectionDay = value;
		}
	}

	public override int numAliveForts
	{
		get
		{
			return this.mData.numAliveForts;
		}
		set
		{
			this.mData.numAliveForts = value;
		}
	}

	public override float zdayDead
	{
		get
		{
			return (float)this.mData.zdayDead;
		}
		set
		{
			this.mData.zdayDead = (double)value;
		}
	}

	public override float zdayInfected
	{
		get
		{
			return (float)this.mData.zdayInfected;
		}
		set
		{
			this.mData.zdayInfected = (double)value;
		}
	}

	public override float zombieConversionMod
	{
		get
		{
			return (float)this.mData.zombieConversionMod;
		}
		set
		{
			this.mData.zombieConversionMod = (double)value;
		}
	}

	public override float zombieCombatStrength
	{
		get
		{
			return (float)this.mData.zombieCombatStrength;
		}
		set
		{
			this.mData.zombieCombatStrength = (double)value;
		}
	}

	public override float humanCombatStrength
	{
		get
		{
			return (float)this.mData.humanCombatStrength;
		}
		set
		{
			this.mData.humanCombatStrength = (double)value;
		}
	}

	public override float zombieDecay
	{
		get
		{
			return (float)this.mData.zombieDecay;
		}
		set
		{
			this.mData.zombieDecay = (double)value;
		}
	}

	public override float zombieInfect
	{
		get
		{
			return (float)this.mData.zombieInfect;
		}
		set
		{
			this.mData.zombieInfect = (double)value;
		}
	}

	public override float zombieDecayTechMultiplier
	{
		get
		{
			return (float)this.mData.zombieDecayTechMultiplier;
		}
		set
		{
			this.mData.zombieDecayTechMultiplier = (double)value;
		}
	}

	public override float globalZombieDecayMultiplier
	{
		get
		{
			return (float)this.mData.globalZombieDecayMultiplier;
		}
		set
		{
			this.mData.globalZombieDecayMultiplier = (double)value;
		}
	}

	public override float hiZombifiedPopulation
	{
		get
		{
			return (float)this.mData.hiZombifiedPopulation;
		}
		set
		{
			this.mData.hiZombifiedPopulation = (double)value;
		}
	}

	public override float fortDifficultyModifier
	{
		get
		{
			return (float)this.mData.fortDifficultyModifier;
		}
		set
		{
			this.mData.fortDifficultyModifier = (double)value;
		}
	}

	public override float globalDecayChance
	{
		get
		{
			return (float)this.mData.globalDecayChance;
		}
		set
		{
			this.mData.globalDecayChance = (double)value;
		}
	}

	public override float globalBattleVictoryCount
	{
		get
		{
			return (float)this.mData.globalBattleVictoryCount;
		}
		set
		{
			this.mData.globalBattleVictoryCount = (double)value;
		}
	}

	public override bool hotDecayFlag
	{
		get
		{
			return this.mData.hotDecayFlag;
		}
		set
		{
			this.mData.hotDecayFlag = value;
		}
	}

	public override int _ep2
	{
		get
		{
			return this.mData._ep2;
		}
		set
		{
			this.mData._ep2 = value;
		}
	}

	public override float hordeSpeed
	{
		get
		{
			return (float)this.mData.hordeSpeed;
		}
		set
		{
			this.mData.hordeSpeed = (double)value;
		}
	}

	public override float hordeSize
	{
		get
		{
			return (float)this.mData.hordeSize;
		}
		set
		{
			this.mData.hordeSize = (double)value;
		}
	}

	public override float reanimateSize
	{
		get
		{
			return (float)this.mData.reanimateSize;
		}
		set
		{
			this.mData.reanimateSize = (double)value;
		}
	}

	public override float hordeWaterSpeed
	{
		get
		{
			return (float)this.mData.hordeWaterSpeed;
		}
		set
		{
			this.mData.hordeWaterSpeed = (double)value;
		}
	}

	public override float reanimateZombieCombatStrengthMod
	{
		get
		{
			return (float)this.mData.reanimateZombieCombatStrengthMod;
		}
		set
		{
			this.mData.reanimateZombieCombatStrengthMod = (double)value;
		}
	}

	public override float wimpFlag
	{
		get
		{
			return (float)this.mData.wimpFlag;
		}
		set
		{
			this.mData.wimpFlag = (double)value;
		}
	}

	public override int aaCostModifier
	{
		get
		{
			return this.mData.aaCostModifier;
		}
		set
		{
			this.mData.aaCostModifier = value;
		}
	}

	public override bool zombieWin
	{
		get
		{
			return this.mData.zombieWin;
		}
		set
		{
			this.mData.zombieWin = value;
		}
	}

	public override bool zombieLoss
	{
		get
		{
			return this.mData.zombieLoss;
		}
		set
		{
			this.mData.zombieLoss = value;
		}
	}

	public override bool isSpeedRun
	{
		get
		{
			return this.mData.isSpeedRun;
		}
		set
		{
			this.mData.isSpeedRun = value;
		}
	}

	public override bool showExtraPopups
	{
		get
		{
			return this.mData.showExtraPopups;
		}
		set
		{
			this.mData.showExtraPopups = value;
		}
	}

	public override float wormPlaneChance
	{
		get
		{
			return (float)this.mData.wormPlaneChance;
		}
		set
		{
			this.mData.wormPlaneChance = (double)value;
		}
	}

	public override int wormBubbleLastDay
	{
		get
		{
			return this.mData.wormBubbleLastDay;
		}
		set
		{
			this.mData.wormBubbleLastDay = value;
		}
	}

	public override int numWormBubblesWithoutTouch
	{
		get
		{
			return this.mData.numWormBubblesWithoutTouch;
		}
		set
		{
			this.mData.numWormBubblesWithoutTouch = value;
		}
	}

	public override int daysToGameWin
	{
		get
		{
			return this.mData.daysToGameWin;
		}
		set
		{
			this.mData.daysToGameWin = value;
		}
	}

	public override int wormBubbleHiddenStatus
	{
		get
		{
			return this.mData.wormBubbleHiddenStatus;
		}
		set
		{
			this.mData.wormBubbleHiddenStatus = value;
		}
	}

	public override long totalInfected
	{
		get
		{
			return this.mData.totalInfected;
		}
		set
		{
			this.mData.totalInfected = value;
		}
	}

	public override long totalControlledInfected
	{
		get
		{
			return this.mData.totalControlledInfected;
		}
		set
		{
			this.mData.totalControlledInfected = value;
		}
	}

	public override long totalDead
	{
		get
		{
			return this.mData.totalDead;
		}
		set
		{
			this.mData.totalDead = value;
		}
	}

	public override long totalKilled
	{
		get
		{
			return this.mData.totalKilled;
		}
		set
		{
			this.mData.totalKilled = value;
		}
	}

	public override long totalZombie
	{
		get
		{
			return this.mData.totalZombie;
		}
		set
		{
			this.mData.totalZombie = value;
		}
	}

	public override long totalHealthy
	{
		get
		{
			return this.mData.totalHealthy;
		}
		set
		{
			this.mData.totalHealthy = value;
		}
	}

	public override long totalUninfected
	{
		get
		{
			return this.mData.totalUninfected;
		}
		set
		{
			this.mData.totalUninfected = value;
		}
	}

	public override long infectedThisTurn
	{
		get
		{
			return this.mData.infectedThisTurn;
		}
		set
		{
			this.mData.infectedThisTurn = value;
		}
	}

	public override long deadThisTurn
	{
		get
		{
			return this.mData.deadThisTurn;
		}
		set
		{
			this.mData.deadThisTurn = value;
		}
	}

	public override long zombiesThisTurn
	{
		get
		{
			return this.mData.zombiesThisTurn;
		}
		set
		{
			this.mData.zombiesThisTurn = value;
		}
	}

	public override long infectedApesThisTurn
	{
		get
		{
			return this.mData.infectedApesThisTurn;
		}
		set
		{
			this.mData.infectedApesThisTurn = value;
		}
	}

	public override double averageInfected
	{
		get
		{
			return this.mData.averageInfected;
		}
		set
		{
			this.mData.averageInfected = value;
		}
	}

	public override double averageDead
	{
		get
		{
			return this.mData.averageDead;
		}
		set
		{
			this.mData.averageDead = value;
		}
	}

	public override float globalPriority
	{
		get
		{
			return (float)this.mData.globalPriority;
		}
		set
		{
			this.mData.globalPriority = (double)value;
		}
	}

	public override float globalAwareness
	{
		get
		{
			return (float)this.mData.globalAwareness;
		}
		set
		{
			this.mData.globalAwareness = (double)value;
		}
	}

	public override float cureResearchAllocationAverage
	{
		get
		{
			return (float)this.mData.cureResearchAllocationAverage;
		}
		set
		{
			this.mData.cureResearchAllocationAverage = (double)value;
		}
	}

	public override float publicOrderAverage
	{
		get
		{
			return (float)this.mData.publicOrderAverage;
		}
		set
		{
			this.mData.publicOrderAverage = (double)value;
		}
	}

	public override float bonusPriority
	{
		get
		{
			return (float)this.mData.bonusPriority;
		}
		set
		{
			this.mData.bonusPriority = (double)value;
		}
	}

	public override int priorityCounter
	{
		get
		{
			return this.mData.priorityCounter;
		}
		set
		{
			this.mData.priorityCounter = value;
		}
	}

	public override int recentEventCounter
	{
		get
		{
			return this.mData.recentEventCounter;
		}
		set
		{
			this.mData.recentEventCounter = value;
		}
	}

	public override float globalDeadPercent
	{
		get
		{
			return (float)this.mData.globalDeadPercent;
		}
		set
		{
			this.mData.globalDeadPercent = (double)value;
		}
	}

	public override float globalHealthyPercent
	{
		get
		{
			return (float)this.mData.globalHealthyPercent;
		}
		set
		{
			this.mData.globalHealthyPercent = (double)value;
		}
	}

	public override float globalUninfectedPercent
	{
		get
		{
			return (float)this.mData.globalUninfectedPercent;
		}
		set
		{
			this.mData.globalUninfectedPercent = (double)value;
		}
	}

	public override float globalKilledPercent
	{
		get
		{
			return (float)this.mData.globalKilledPercent;
		}
		set
		{
			this.mData.globalKilledPercent = (double)value;
		}
	}

	public override float globalDeadPriority
	{
		get
		{
			return (float)this.mData.globalDeadPriority;
		}
		set
		{
			this.mData.globalDeadPriority = (double)value;
		}
	}

	public override float researchFocusPriority
	{
		get
		{
			return (float)this.mData.researchFocusPriority;
		}
		set
		{
			this.mData.researchFocusPriority = (double)value;
		}
	}

	public override float researchFocusMod
	{
		get
		{
			return (float)this.mData.researchFocusMod;
		}
		set
		{
			this.mData.researchFocusMod = (double)value;
		}
	}

	public override int infectedCountryCount
	{
		get
		{
			return this.mData.infectedCountryCount;
		}
		set
		{
			this.mData.infectedCountryCount = value;
		}
	}

	public override int uninfectedCountryCount
	{
		get
		{
			return this.mData.uninfectedCountryCount;
		}
		set
		{
			this.mData.uninfectedCountryCount = value;
		}
	}

	public override int lethalityDelayTurns
	{
		get
		{
			return this.mData.lethalityDelayTurns;
		}
		set
		{
			this.mData.lethalityDelayTurns = value;
		}
	}

	public override int turnsUntilGameEnd
	{
		get
		{
			return this.mData.turnsUntilGameEnd;
		}
		// Also copied to World.instance when a world exists, so the world's game-end countdown
		// follows this value. With no world yet, only mData holds it.
		set
		{
			this.mData.turnsUntilGameEnd = value;
			if (World.instance != null)
			{
				World.instance.turnsUntilGameEnd = value;
			}
		}
	}

	public override int totalFlaskBroken
	{
		get
		{
			return this.mData.totalFlaskBroken;
		}
		set
		{
			this.mData.totalFlaskBroken = value;
		}
	}

	public override int totalFlaskResearched
	{
		get
		{
			return this.mData.totalFlaskResearched;
		}
		set
		{
			this.mData.totalFlaskResearched = value;
		}
	}

	public override int totalFlaskEmpty
	{
		get
		{
			return this.mData.totalFlaskEmpty;
		}
		set
		{
			this.mData.totalFlaskEmpty = value;
		}
	}

	public override Disease.EDiseaseType diseaseType
	{
		get
		{
			return this.mData.diseaseType;
		}
		set
		{
			this.mData.diseaseType = value;
		}
	}

	public override float zombieTechMummy
	{
		get
		{
			return (float)this.mData.zombieTechMummy;
		}
		set
		{
			this.mData.zombieTechMummy = (double)value;
		}
	}

	public override int _t2
	{
		get
		{
			return this.mData._t2;
		}
		set
		{
			this.mData._t2 = value;
		}
	}

	public override bool isScenario
	{
		get
		{
			return this.mData.isScenario;
		}
		set
		{
			this.mData.isScenario = value;
		}
	}

	public override int numCheats
	{
		get
		{
			return this.mData.numCheats;
		}
		set
		{
			this.mData.numCheats = value;
		}
	}

	public override int cheatFlags
	{
		get
		{
			return this.mData.cheatFlags;
		}
		set
		{
			this.mData.cheatFlags = value;
		}
	}

	public override int countryOrigin
	{
		get
		{
			return this.mData.countryOrigin;
		}
		set
		{
			this.mData.countryOrigin = value;
		}
	}

	public override float populationImmunity
	{
		get
		{
			return (float)this.mData.populationImmunity;
		}
		set
		{
			this.mData.populationImmunity = (double)value;
		}
	}

	public override float apeTotalHealthy
	{
		get
		{
			return (float)this.mData.apeTotalHealthy;
		}
		set
		{
			this.mData.apeTotalHealthy = (double)value;
		}
	}

	public override float apeTotalInfected
	{
		get
		{
			return (float)this.mData.apeTotalInfected;
		}
		set
		{
			this.mData.apeTotalInfected = (double)value;
		}
	}

	public override float apeTotalDead
	{
		get
		{
			return (float)this.mData.apeTotalDead;
		}
		set
		{
			this.mData.apeTotalDead = (double)value;
		}
	}

	public override float apeTotalAliveGlobal
	{
		get
		{
			return (float)this.mData.apeTotalAliveGlobal;
		}
		set
		{
			this.mData.apeTotalAliveGlobal = (double)value;
		}
	}

	public override float apeTotalHealthyPercent
	{
		get
		{
			return (float)this.mData.apeTotalHealthyPercent;
		}
		set
		{
			this.mData.apeTotalHealthyPercent = (double)value;
		}
	}

	public override float apeTotalInfectedPercent
	{
		get
		{
			return (float)this.mData.apeTotalInfectedPercent;
		}
		set
		{
			this.mData.apeTotalInfectedPercent = (double)value;
		}
	}

	public override float apeTotalDeadPercent
	{
		get
		{
			return (float)this.mData.apeTotalDeadPercent;
		}
		set
		{
			this.mData.apeTotalDeadPercent = (double)value;
		}
	}

	public override float apeXSpeciesInfectiousness
	{
		get
		{
			return (float)this.mData.apeXSpeciesInfectiousness;
		}
		set
		{
			this.mData.apeXSpeciesInfectiousness = (double)value;
		}
	}

	public override float apeInfectiousness
	{
		get
		{
			return (float)this.mData.apeInfectiousness;
		}
		set
		{
			this.mData.apeInfectiousness = (double)value;
		}
	}

	public override float apeRescueAbility
	{
		get
		{
			return (float)this.mData.apeRescueAbility;
		}
		set
		{
			this.mData.apeRescueAbility = (double)value;
		}
	}

	public override float apeStrength
	{
		get
		{
			return (float)this.mData.apeStrength;
		}
		set
		{
			this.mData.apeStrength = (double)value;
		}
	}

	public override float apeLethality
	{
		get
		{
			return (float)this.mData.apeLethality;
		}
		set
		{
			this.mData.apeLethality = (double)value;
		}
	}

	public override float apeIntelligence
	{
		get
		{
			return (float)this.mData.apeIntelligence;
		}
		set
		{
			this.mData.apeIntelligence = (double)value;
		}
	}

	public override float apeSurvival
	{
		get
		{
			return (float)this.mData.apeSurvival;
		}
		set
		{
			this.mData.apeSurvival = (double)value;
		}
	}

	public override float apeSpeed
	{
		get
		{
			return (float)this.mData.apeSpeed;
		}
		set
		{
			this.mData.apeSpeed = (double)value;
		}
	}

	public override float changeToHumanImmunity
	{
		get
		{
			return (float)this.mData.changeToHumanImmunity;
		}
		set
		{
			this.mData.changeToHumanImmunity = (double)value;
		}
	}

	public override long apeHordeStash
	{
		get
		{
			return this.mData.apeHordeStash;
		}
		set
		{
			this.mData.apeHordeStash = value;
		}
	}

	public override float apeHordeSpeed
	{
		get
		{
			return (float)this.mData.apeHordeSpeed;
		}
		set
		{
			this.mData.apeHordeSpeed = (double)value;
		}
	}

	public override int daysSinceGlobalDrone
	{
		get
		{
			return this.mData.daysSinceGlobalDrone;
		}
		set
		{
			this.mData.daysSinceGlobalDrone = value;
		}
	}

	public override float apePriorityLevelGlobal
	{
		get
		{
			return (float)this.mData.apePriorityLevelGlobal;
		}
		set
		{
			this.mData.apePriorityLevelGlobal = (double)value;
		}
	}

	public override float migrationCountryDistanceMax
	{
		get
		{
			return (float)this.mData.migrationCountryDistanceMax;
		}
		set
		{
			this.mData.migrationCountryDistanceMax = (double)value;
		}
	}

	public override float migrationDistanceWaterMod
	{
		get
		{
			return (float)this.mData.migrationDistanceWaterMod;
		}
		set
		{
			this.mData.migrationDistanceWaterMod = (double)value;
		}
	}

	public override float migrationDistanceLandMod
	{
		get
		{
			return (float)this.mData.migrationDistanceLandMod;
		}
		set
		{
			this.mData.migrationDistanceLandMod = (double)value;
		}
	}

	public override int apeNoticed
	{
		get
		{
			return this.mData.apeNoticed;
		}
		set
		{
			this.mData.apeNoticed = value;
		}
	}

	public override int intelligentApeNoticed
	{
		get
		{
			return this.mData.intelligentApeNoticed;
		}
		set
		{
			this.mData.intelligentApeNoticed = value;
		}
	}

	public override int apeTotalLabs
	{
		get
		{
			return this.mData.apeTotalLabs;
		}
		set
		{
			this.mData.apeTotalLabs = value;
		}
	}

	public override int apeMaxLabs
	{
		get
		{
			return this.mData.apeMaxLabs;
		}
		set
		{
			this.mData.apeMaxLabs = value;
		}
	}

	public override int apeTotalColonies
	{
		get
		{
			return this.mData.apeTotalColonies;
		}
		set
		{
			this.mData.apeTotalColonies = value;
		}
	}

	public override int apeMaxColonies
	{
		get
		{
			return this.mData.apeMaxColonies;
		}
		set
		{
			this.mData.apeMaxColonies = value;
		}
	}

	public override int apeDaysSinceLastColonyBubble
	{
		get
		{
			return this.mData.apeDaysSinceLastColonyBubble;
		}
		set
		{
			this.mData.apeDaysSinceLastColonyBubble = value;
		}
	}

	public override int apeColonyChance
	{
		get
		{
			return this.mData.apeColonyChance;
		}
		set
		{
			this.mData.apeColonyChance = value;
		}
	}

	public override int apeNumCreateColonyAAUsed
	{
		get
		{
			return this.mData.apeNumCreateColonyAAUsed;
		}
		set
		{
			this.mData.apeNumCreateColonyAAUsed = value;
		}
	}

	public override float labBaseResearch
	{
		get
		{
			return (float)this.mData.labBaseResearch;
		}
		set
		{
			this.mData.labBaseResearch = (double)value;
		}
	}

	public override int labCounter
	{
		get
		{
			return this.mData.labCounter;
		}
		set
		{
			this.mData.labCounter = value;
		}
	}

	public override int labSpawnThreshold
	{
		get
		{
			return this.mData.labSpawnThreshold;
		}
		set
		{
			this.mData.labSpawnThreshold = value;
		}
	}

	public override float apeBonusPriorityGlobal
	{
		get
		{
			return (float)this.mData.apeBonusPriorityGlobal;
		}
		set
		{
			this.mData.apeBonusPriorityGlobal = (double)value;
		}
	}

	public override int labDayCounter
	{
		get
		{
			return this.mData.labDayCounter;
		}
		set
		{
			this.mData.labDayCounter = value;
		}
	}

	public override int apeTotalDestroyedLabs
	{
		get
		{
			return this.mData.apeTotalDestroyedLabs;
		}
		set
		{
			this.mData.apeTotalDestroyedLabs = value;
		}
	}

	public override int apeEscapeFlag
	{
		get
		{
			return this.mData.apeEscapeFlag;
		}
		set
		{
			this.mData.apeEscapeFlag = value;
		}
	}

	public override int genSysWorking
	{
		get
		{
			return this.mData.genSysWorking;
		}
		set
		{
			this.mData.genSysWorking = value;
		}
	}

	public override int simianNarrativePath
	{
		get
		{
			return this.mData.simianNarrativePath;
		}
		set
		{
			this.mData.simianNarrativePath = value;
		}
	}

	public override float colonyDNABoost
	{
		get
		{
			return (float)this.mData.colonyDNABoost;
		}
		set
		{
			this.mData.colonyDNABoost = (double)value;
		}
	}

	public override float colonyInfectionBoost
	{
		get
		{
			return (float)this.mData.colonyInfectionBoost;
		}
		set
		{
			this.mData.colonyInfectionBoost = (double)value;
		}
	}

	public override int droneAttackFlag
	{
		get
		{
			return this.mData.droneAttackFlag;
		}
		set
		{
			this.mData.droneAttackFlag = value;
		}
	}

	public override int apeHumanResponse
	{
		get
		{
			return this.mData.apeHumanResponse;
		}
		set
		{
			this.mData.apeHumanResponse = value;
		}
	}

	public override int apeColonyBonusPoints
	{
		get
		{
			return this.mData.apeColonyBonusPoints;
		}
		set
		{
			this.mData.apeColonyBonusPoints = value;
		}
	}

	public override int apeSlowDeathFlag
	{
		get
		{
			return this.mData.apeSlowDeathFlag;
		}
		set
		{
			this.mData.apeSlowDeathFlag = value;
		}
	}

	public override int apeInfectiousnessBonusFlag
	{
		get
		{
			return this.mData.apeInfectiousnessBonusFlag;
		}
		set
		{
			this.mData.apeInfectiousnessBonusFlag = value;
		}
	}

	public override int labDestroyDnaFlag
	{
		get
		{
			return this.mData.labDestroyDnaFlag;
		}
		set
		{
			this.mData.labDestroyDnaFlag = value;
		}
	}

	public override int reducedLabResearchFlag
	{
		get
		{
			return this.mData.reducedLabResearchFlag;
		}
		set
		{
			this.mData.reducedLabResearchFlag = value;
		}
	}

	public override int droneThreshold
	{
		get
		{
			return this.mData.droneThreshold;
		}
		set
		{
			this.mData.droneThreshold = value;
		}
	}

	public override long apeTotalPopulation
	{
		get
		{
			return this.mData.apeTotalPopulation;
		}
		set
		{
			this.mData.apeTotalPopulation = value;
		}
	}

	public override int noIdeaFlag
	{
		get
		{
			return this.mData.noIdeaFlag;
		}
		set
		{
			this.mData.noIdeaFlag = value;
		}
	}

	public override float sporeCounter
	{
		get
		{
			return (float)this.mData.sporeCounter;
		}
		set
		{
			this.mData.sporeCounter = (double)value;
		}
	}

	public override float decayPercentReduction
	{
		get
		{
			return (float)this.mData.decayPercentReduction;
		}
		set
		{
			this.mData.decayPercentReduction = (double)value;
		}
	}

	public override float geneCompressionCounter
	{
		get
		{
			return (float)this.mData.geneCompressionCounter;
		}
		set
		{
			this.mData.geneCompressionCounter = (double)value;
		}
	}

	public override float nucleicAcidFlag
	{
		get
		{
			return (float)this.mData.nucleicAcidFlag;
		}
		set
		{
			this.mData.nucleicAcidFlag = (double)value;
		}
	}

	public override float replicationOverloadFlag
	{
		get
		{
			return (float)this.mData.replicationOverloadFlag;
		}
		set
		{
			this.mData.replicationOverloadFlag = (double)value;
		}
	}

	public override float interceptorOverloadFlag
	{
		get
		{
			return (float)this.mData.interceptorOverloadFlag;
		}
		set
		{
			this.mData.interceptorOverloadFlag = (double)value;
		}
	}

	public override float apeIntelligenceFlag
	{
		get
		{
			return (float)this.mData.apeIntelligenceFlag;
		}
		set
		{
			this.mData.apeIntelligenceFlag = (double)value;
		}
	}

	public override float recomputePathsFlag
	{
		get
		{
			return (float)this.mData.recomputePathsFlag;
		}
		set
		{
			this.mData.recomputePathsFlag = (double)value;
		}
	}

	public override int transcendenceFlag
	{
		get
		{
			return this.mData.transcendenceFlag;
		}
		set
		{
			this.mData.transcendenceFlag = value;
		}
	}

	public override int trojanInfectiousness
	{
		get
		{
			return this.mData.trojanInfectiousness;
		}
		set
		{
			this.mData.trojanInfectiousness = value;
		}
	}

	public override int trojanLethality
	{
		get
		{
			return this.mData.trojanLethality;
		}
		set
		{
			this.mData.trojanLethality = value;
		}
	}

	/// <summary>
	/// Stored in mData as an int scaled by 10000, so only four decimal places survive. For example,
	/// 0.123456 is stored as RoundToInt(1234.56) = 1235 and reads back as 0.1235.
	/// </summary>
	public override float trojanPublicOrder
	{
		get
		{
			return (float)this.mData.trojanPublicOrder / 10000f;
		}
		set
		{
			this.mData.trojanPublicOrder = Mathf.RoundToInt(value * 10000f);
		}
	}

	public override int trojanDna
	{
		get
		{
			return this.mData.trojanDna;
		}
		set
		{
			this.mData.trojanDna = value;
		}
	}

	public override int trojanInfected
	{
		get
		{
			return this.mData.trojanInfected;
		}
		set
		{
			this.mData.trojanInfected = value;
		}
	}

	public override int migrationCounter
	{
		get
		{
			return this.mData.migrationCounter;
		}
		set
		{
			this.mData.migrationCounter = value;
		}
	}

	public bool isDefeated
	{
		get
		{
			return this.mData.isDefeated;
		}
		set
		{
			this.mData.isDefeated = value;
		}
	}

	/// <summary>
	/// Kept in mData as the enum's int value and cast back on read.
	/// </summary>
	public Disease.EDefeatType defeatType
	{
		get
		{
			return (Disease.EDefeatType)this.mData.defeatType;
		}
		set
		{
			this.mData.defeatType = (int)value;
		}
	}

	/// <summary>
	/// Set once through SetPartnerDefeated. It lives in mData alongside this disease's own
	/// isDefeated.
	/// </summary>
	public bool isPartnerDefeated
	{
		get
		{
			return this.mData.isPartnerDefeated;
		}
		set
		{
			this.mData.isPartnerDefeated = value;
		}
	}

	public int coopLabCounter
	{
		get
		{
			return this.mData.coopLabCounter;
		}
		set
		{
			this.mData.coopLabCounter = value;
		}
	}

	public float incomeRemainder
	{
		get
		{
			return (float)this.mData.incomeRemainder;
		}
		set
		{
			this.mData.incomeRemainder = (double)value;
		}
	}

	public float infectedIncome
	{
		get
		{
			return (float)this.mData.infectedIncome;
		}
		set
		{
			this.mData.infectedIncome = (double)value;
		}
	}

	public float infectedIncomeTurnDNA
	{
		get
		{
			return (float)this.mData.infectedIncomeTurnDNA;
		}
		set
		{
			this.mData.infectedIncomeTurnDNA = (double)value;
		}
	}

	public float corpseIncome
	{
		get
		{
			return (float)this.mData.corpseIncome;
		}
		set
		{
			this.mData.corpseIncome = (double)value;
		}
	}

	public float corpseIncomeTurnDNA
	{
		get
		{
			return (float)this.mData.corpseIncomeTurnDNA;
		}
		set
		{
			this.mData.corpseIncomeTurnDNA = (double)value;
		}
	}

	public float corpseIncomeMultiplier
	{
		get
		{
			return (float)this.mData.corpseIncomeMultiplier;
		}
		set
		{
			this.mData.corpseIncomeMultiplier = (double)value;
		}
	}

	public override string scenario
	{
		get
		{
			return this._scenario;
		}
		// isScenario follows the name: any non-empty scenario name sets it true, and null or ""
		// sets it false. Assigning this property therefore overrides any value written to
		// isScenario directly.
		set
		{
			this._scenario = value;
			this.mData.isScenario = !string.IsNullOrEmpty(this._scenario);
		}
	}

	public override Country nexus
	{
		// Keeps both the Country object and its countryNumber. mData holds only the number, and
		// null is recorded as -1.
		set
		{
			this._nexusCountry = value;
			if (value == null)
			{
				this.mData.nexusCountryNumber = -1;
				return;
			}
			this.mData.nexusCountryNumber = value.countryNumber;
		}
	}

	public override Country superCureCountry
	{
		// Same pattern as nexus: the object goes to the base field and the number (or -1 for null)
		// to mData.superCureCountryNumber.
		set
		{
			this._superCureCountry = value;
			if (value == null)
			{
				this.mData.superCureCountryNumber = -1;
				return;
			}
			this.mData.superCureCountryNumber = value.countryNumber;
		}
	}

	public override void Initialise()
	{
		// The type's starting values and traits (Disease.Initialise), then the library's.
		base.Initialise();
		CoopDiseaseExternal.DiseaseInitialise(this.mData);
		// Difficulty 2 makes each further devolve cost rise by 5 per step in all three tech grids,
		// and every other difficulty by 2. These values are set after DiseaseInitialise, so they
		// replace whatever the library set for them.
		if (this.difficulty == 2)
		{
			this.transmissionDevolveCostIncrease = 5;
			this.symptomDevolveCostIncrease = 5;
			this.abilityDevolveCostIncrease = 5;
		}
		else
		{
			this.transmissionDevolveCostIncrease = 2;
			this.symptomDevolveCostIncrease = 2;
			this.abilityDevolveCostIncrease = 2;
		}
		// Cheat flags are only reported as an error here. Initialisation still completes with the
		// flags left in place.
		if (this.cheatFlags != 0)
		{
			Debug.LogError("Attempted to create MP disease with cheat flags: " + this.cheatFlags + " - not supported");
		}
	}

	/// <summary>
	/// Per-turn update, run in a fixed order. Evo counters and small incomes are settled first,
	/// CoopDiseaseExternal.DiseaseUpdate runs next, then research focus, the local per-country
	/// updates, and DiseasePostLocalUpdate with totals gathered from them. Averages, control
	/// factors, stats, the nuke timer and parasite income come last. Steps that read
	/// infectedCountries before it is rebuilt see the previous update's list.
	/// </summary>
	public override void GameUpdate()
	{
		// Cleared before Mutate so that a mutation from an earlier turn does not still read as
		// this turn's.
		this.mData.mutatedThisTurn = false;
		this.Mutate();
		World instance = World.instance;
		this.mData.apeTotalPopulation = instance.apeTotalPopulation;
		// Counts consecutive updates in which evoPoints did not change since the previous update's
		// snapshot. evoPointsPrevTurn is taken before this update's dead and regular income are
		// added below, so that income shows up as a change at the next update.
		if (this.mData.evoPointsPrevTurn == this.evoPoints)
		{
			this.mData.numTurnsWithoutEvoChange++;
		}
		else
		{
			this.mData.numTurnsWithoutEvoChange = 0;
		}
		this.mData.evoPointsPrevTurn = this.evoPoints;
		// evoBoost rises on every DiseaseTurn divisible by 3 (0, 3, 6, ...). It raises the DNA
		// bubble chance below until a DNA, NEXUS_DNA or DOUBLE_INFECTED_DNA click resets it to 0.
		if (instance.DiseaseTurn % 3 == 0)
		{
			this.mData.evoBoost++;
		}
		if (!this.infectionStarted && this.totalInfected > 0L)
		{
			this.infectionStarted = true;
		}
		// Defeat type: CURED only when the cure flag is set and at least one healthy person
		// remains; otherwise ELIMINATED. BeDefeated ignores repeat calls, so the first type
		// recorded is kept.
		if (this.infectionStarted && this.totalInfected < 1L)
		{
			this.BeDefeated((!this.cureFlag || this.totalHealthy < 1L) ? Disease.EDefeatType.ELIMINATED : Disease.EDefeatType.CURED);
		}
		// The popup is raised only outside replays and only on the peer whose own disease this is.
		// deathMessageShown is still set on other peers so the check is not repeated.
		if (!this.deathMessageShown && !CGameManager.game.IsReplayActive && World.instance.diseases.Where((Disease d) => this.isDefeated).Count<Disease>() > 0)
		{
			if (this == CGameManager.game.GetMyDisease() && this.isDefeated)
			{
				this.DisplayPlayerDeathMessage(this);
			}
			this.deathMessageShown = true;
		}
		// After defeat, each new DiseaseTurn adds a random ModelUtils.FloatRand(0, 1 +
		// globalKilledPercent) to the accumulator, and whole points move to evoPoints. For
		// example, 0.7 carried plus a roll of 0.6 gives 1.3: one point is paid and 0.3 is kept.
		if (this.isDefeated && instance.DiseaseTurn > this.lastDiseaseTurn)
		{
			this.deadIncomeAcc += ModelUtils.FloatRand(0f, 1f + this.globalKilledPercent);
			if (this.deadIncomeAcc >= 1f)
			{
				this.mData.evoPoints += (int)this.deadIncomeAcc;
				this.deadIncomeAcc -= (float)((int)this.deadIncomeAcc);
			}
		}
		this.lastDiseaseTurn = instance.DiseaseTurn;
		// Regular income. Once infected, reaching the target turn moves the target forward by
		// IntRand(7, 14) from its old value and pays one point, except on turn 0. For example,
		// target 0 at turn 0 moves to 9 and pays nothing; at turn 9 it pays 1 and moves to 9 plus
		// a new roll.
		if (this.totalInfected > 0L && instance.DiseaseTurn >= this.regularIncomeTarget)
		{
			this.regularIncomeTarget += ModelUtils.IntRand(7, 14);
			if (instance.DiseaseTurn > 0)
			{
				this.mData.evoPoints++;
			}
		}
		// Drains the severity increments queued by the partner's ApplyEvolveTech when this is a
		// PARASITE. Each queued increment raises globalSeverityMax by IntRand(0, 2) and records
		// the rise in parasiteTotalSeverityFromOther. A buffer of zero or less skips the loop.
		while (this.parasiteSeverityIncBuffer > 0)
		{
			int severityRise = ModelUtils.IntRand(0, 2);
			this.globalSeverityMax += (float)severityRise;
			this.parasiteTotalSeverityFromOther += severityRise;
			int buffered = this.parasiteSeverityIncBuffer;
			this.parasiteSeverityIncBuffer = buffered - 1;
		}
		// DNA bubble spawn. It needs an infected country from the previous update's list, turn
		// above 10, no evo change since last update, and no DNA bubble already showing, plus a
		// roll IntRand(1, 100) below 10 - numDNABubbles + evoBoost + cureCompletePercent * 10.
		// NEURAX also needs more than 25 turns since wormBubbleLastDay. Example: 4 bubbles so far,
		// evoBoost 3 and cure 0.5 give 10 - 4 + 3 + 5 = 14, so rolls 1 to 13 spawn a bubble.
		if (this.infectedCountries.Count > 0 && instance.DiseaseTurn > 10 && this.mData.numTurnsWithoutEvoChange > 0 && !this.mData.dnaBubbleShowing && ((this.diseaseType == Disease.EDiseaseType.NEURAX && instance.DiseaseTurn - this.mData.wormBubbleLastDay > 25 && ModelUtils.IntRand(1, 100) < 10 - this.mData.numDNABubbles + this.mData.evoBoost + this.mData.cureCompletePercent * 10.0) || (this.diseaseType != Disease.EDiseaseType.NEURAX && ModelUtils.IntRand(1, 100) < 10 - this.mData.numDNABubbles + this.mData.evoBoost + this.mData.cureCompletePercent * 10.0)))
		{
			this.mData.numDNABubbles++;
			this.mData.numDNABubblesWithoutTouch++;
			this.mData.dnaBubbleShowing = true;
			// Spawns the icon in a random infected country. UnityEngine.Random.Range with int
			// bounds excludes the upper bound, so every index from 0 to Count - 1 can be chosen.
			instance.AddBonusIcon(new BonusIcon(this, this.infectedCountries[UnityEngine.Random.Range(0, this.infectedCountries.Count)], BonusIcon.EBonusIconType.DNA));
		}
		// BIO_WEAPON occasionally (only on a roll of 0) raises its lethality cap and its attack
		// against the partner's control.
		if (this.diseaseType == Disease.EDiseaseType.BIO_WEAPON && ModelUtils.IntRand(0, 11) < 1)
		{
			this.globalLethalityMax += 0.65f;
			this.NonControlInfectAttack += 0.11f;
			this.NonControlLethalAttack += 0.065f;
		}
		// Value of the cure flag before the library update, compared after DiseasePostLocalUpdate
		// to pay the partner 10 evo points on the turn the cure flag first becomes set.
		bool cureFlag = this.cureFlag;
		CoopDiseaseExternal.DiseaseUpdate(this.mData, (long)World.instance.totalPopulation);
		// The partner is whichever of World disease indices 0 and 1 is not this one. The cast
		// assumes both diseases are CoopDisease.
		CoopDisease coopDisease = (CoopDisease)((World.instance.GetDisease(0) == this) ? World.instance.GetDisease(1) : World.instance.GetDisease(0));
		if (!this.isDefeated)
		{
			// Full research focus (1) when this disease is noticed and the partner is either
			// defeated or still unnoticed.
			if (this.diseaseNoticed && (coopDisease.isDefeated || !coopDisease.diseaseNoticed))
			{
				this.researchFocusMod = 1f;
			}
			else
			{
				// Otherwise focus is banded by the difference in priority plus dead priority
				// between this disease and the partner. An unnoticed disease is capped at 0, so it
				// can never land in a positive band. Example: 40 + 15 against 20 + 5 gives 30,
				// which falls in the above-20 band, so the mod is 0.45. The same 30 on an
				// unnoticed disease becomes 0, so the mod is 0.
				this.researchFocusPriority = this.globalPriority + this.globalDeadPriority - (coopDisease.globalPriority + coopDisease.globalDeadPriority);
				if (!this.diseaseNoticed)
				{
					this.researchFocusPriority = Mathf.Min(this.researchFocusPriority, 0f);
				}
				if (this.researchFocusPriority > 50f)
				{
					this.researchFocusMod = 0.95f;
				}
				else if (this.researchFocusPriority > 20f)
				{
					this.researchFocusMod = 0.45f;
				}
				else if (this.researchFocusPriority > 10f)
				{
					this.researchFocusMod = 0.2f;
				}
				else if (this.researchFocusPriority > -10f)
				{
					this.researchFocusMod = 0f;
				}
				else if (this.researchFocusPriority > -20f)
				{
					this.researchFocusMod = -0.2f;
				}
				else if (this.researchFocusPriority > -50f)
				{
					this.researchFocusMod = -0.45f;
				}
				else
				{
					this.researchFocusMod = -0.95f;
				}
			}
		}
		else
		{
			// A defeated disease carries no research focus either way.
			this.researchFocusPriority = 0f;
			this.researchFocusMod = 0f;
		}
		// Rebuilt from scratch after every LocalDisease has run its own GameUpdate. A country is
		// listed when this disease's allInfected there is positive.
		this.infectedCountries = new List<Country>();
		for (int i = 0; i < World.instance.countries.Count; i++)
		{
			Country country = World.instance.countries[i];
			LocalDisease localDisease = this.GetLocalDisease(country);
			localDisease.GameUpdate();
			if (localDisease.allInfected > 0L)
			{
				this.infectedCountries.Add(country);
			}
		}
		this.mData.infectedCountryCount = this.infectedCountries.Count;
		this.mData.uninfectedCountryCount = World.instance.countries.Count - this.mData.infectedCountryCount;
		// Totals over every country and every local disease in it, including the partner's:
		// controlled infected across all local diseases, and each country's dead population. Both
		// are passed to DiseasePostLocalUpdate, which therefore has to run after the local loop
		// above.
		long controlledOfTotal = 0L;
		long corpsesControlled = 0L;
		for (int j = 0; j < World.instance.countries.Count; j++)
		{
			Country country = World.instance.countries[j];
			for (int k = 0; k < country.localDiseases.Count; k++)
			{
				controlledOfTotal += country.localDiseases[k].controlledInfected;
			}
			corpsesControlled += country.deadPopulation;
		}
		if (this.diseaseType == Disease.EDiseaseType.FUNGUS)
		{
			// FUNGUS spores. The counter of turns since release is capped at 999. A negative tick
			// rolls a new 15 to 35 turn countdown. At 0, IntRand(50, 2000) infected are moved into
			// a random country this disease has not yet infected, and the countdown restarts.
			this.turnsSinceFungusSporeReleased = Mathf.Min(this.turnsSinceFungusSporeReleased + 1, 999);
			if (this.fungusSporeTick < 0)
			{
				this.fungusSporeTick = ModelUtils.IntRand(15, 35);
			}
			if (this.fungusSporeTick == 0)
			{
				List<Country> uninfectedCountries = new List<Country>();
				for (int l = 0; l < instance.countries.Count; l++)
				{
					if (instance.countries[l].GetLocalDisease(this).allInfected <= 0L)
					{
						uninfectedCountries.Add(instance.countries[l]);
					}
				}
				if (uninfectedCountries.Count > 0)
				{
					CoopCountry coopCountry = (CoopCountry)uninfectedCountries[ModelUtils.IntRand(0, uninfectedCountries.Count - 1)];
					coopCountry.TransferInfected(ModelUtils.IntRand(50, 2000), this);
					CountryView countryView = CInterfaceManager.instance.GetCountryView(coopCountry.id);
					countryView.AddSpreadWave(countryView.GetRandomPositionInsideCountry(), this.id);
					this.fungusSporeTick = ModelUtils.IntRand(15, 35);
					this.turnsSinceFungusSporeReleased = 0;
				}
				else
				{
					// With no uninfected country left, the tick is parked at 9999 and counts down
					// from there like any other tick.
					this.fungusSporeTick = 9999;
				}
			}
			else if (this.globalInfectedPercent > 5E-05f)
			{
				int sporeTick = this.fungusSporeTick;
				this.fungusSporeTick = sporeTick - 1;
			}
		}
		CoopDiseaseExternal.DiseasePostLocalUpdate(this.mData, (long)World.instance.totalPopulation, controlledOfTotal, corpsesControlled);
		if (!cureFlag && this.cureFlag)
		{
			if (this == World.instance.GetDisease(0))
			{
				World.instance.diseases[1].evoPoints += 10;
			}
			else
			{
				World.instance.diseases[0].evoPoints += 10;
			}
		}
		// Set after the library update, so a defeated disease ends every update with this
		// multiplier at 0 whatever the library computed.
		if (this.isDefeated)
		{
			this.researchInefficiencyMultiplier = 0f;
		}
		// Running mean over turns: new = (old * (turn - 1) + value) / turn, with negative values
		// counted as 0. Example: turn 3, old mean 100 and 400 infected this turn give (200 + 400)
		// / 3 = 200. At turn 1 the mean is simply that turn's value. The formula relies on
		// turnNumber being at least 1.
		long turnDelta = this.mData.infectedThisTurn;
		if (turnDelta < 0L)
		{
			turnDelta = 0L;
		}
		this.mData.averageInfected = (this.mData.averageInfected * (double)(this.mData.turnNumber - 1) + (double)turnDelta) / (double)this.mData.turnNumber;
		turnDelta = this.mData.deadThisTurn;
		if (turnDelta < 0L)
		{
			turnDelta = 0L;
		}
		this.mData.averageDead = (this.mData.averageDead * (double)(this.mData.turnNumber - 1) + (double)turnDelta) / (double)this.mData.turnNumber;
		if (this.totalInfected > 0L)
		{
			// Control strength against the partner. The attack counts double when it exceeds the
			// partner's defence, and the result is clamped to 0.01 to 10. Example: mod 1, attack
			// 0.3, partner defence 0.1 give relative 0.2 > 0, so 1 + 2 * 0.3 - 0.1 = 1.5. With
			// nobody infected, all four values are 0.
			this.relativeInfection = this.NonControlInfectAttack - coopDisease.ControlInfectDefence;
			this.controlInfection = Mathf.Clamp(this.NonControlInfectMod + (((this.relativeInfection > 0f) ? 2f : 1f) * this.NonControlInfectAttack - coopDisease.ControlInfectDefence), 0.01f, 10f);
			this.relativeLethality = this.NonControlLethalAttack - coopDisease.ControlLethalDefence;
			this.controlLethality = Mathf.Clamp(this.NonControlLethalMod + (((this.relativeLethality > 0f) ? 2f : 1f) * this.NonControlLethalAttack - coopDisease.ControlLethalDefence), 0.01f, 10f);
		}
		else
		{
			this.relativeInfection = 0f;
			this.controlInfection = 0f;
			this.relativeLethality = 0f;
			this.controlLethality = 0f;
		}
		// Session totals are kept only for the local player's disease. A drop in infected counts
		// as cures only while the cure flag is set. Zombies count only for NECROA and infected
		// apes only for SIMIAN_FLU.
		if (this == CNetworkManager.network.LocalPlayerInfo.disease)
		{
			if (this.infectedThisTurn >= 0L)
			{
				this.accumulatedInfections += (float)this.infectedThisTurn;
			}
			else if (this.cureFlag)
			{
				this.accumulatedCures += (float)(-(float)this.infectedThisTurn);
			}
			if (this.zombiesThisTurn > 0L && this.diseaseType == Disease.EDiseaseType.NECROA)
			{
				this.accumulatedZombies += (float)this.zombiesThisTurn;
			}
			if (this.infectedApesThisTurn > 0L && this.diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
			{
				this.accumulatedIntelligentApes += (float)this.infectedApesThisTurn;
			}
		}
		// Nuke timer states: negative restarts a countdown of lethalBoostCounterMax plus
		// CUtils.IntRand(5, 10), and zero is idle. A positive value counts down; on reaching 0
		// while nukeArmed, the first nuclear country in the current infected list becomes the
		// target and a NUKE icon is spawned that does not hide itself. If no infected country is
		// nuclear, nuclearCountry keeps its previous value.
		if (this.nukeTimer < 0)
		{
			this.nukeTimer = this.lethalBoostCounterMax + CUtils.IntRand(5, 10);
		}
		else if (this.nukeTimer > 0)
		{
			int timer = this.nukeTimer;
			this.nukeTimer = timer - 1;
			if (this.nukeTimer == 0 && this.nukeArmed)
			{
				for (int m = 0; m < this.infectedCountries.Count; m++)
				{
					if (this.infectedCountries[m].isNuclear)
					{
						this.nuclearCountry = this.infectedCountries[m];
						break;
					}
				}
				BonusIcon bonusIcon = new BonusIcon(this, this.nuclearCountry, BonusIcon.EBonusIconType.NUKE);
				bonusIcon.disableAutoHide = true;
				World.instance.AddBonusIcon(bonusIcon);
			}
		}
		if (this.diseaseType == Disease.EDiseaseType.PARASITE)
		{
			// Parasite income is 0.8 of the partner's killed percent per update, accumulated and
			// paid in whole points through the logged evoPoints setter. Example: partner at 0.5
			// adds 0.4 per update, so after three updates 1.2 pays 1 point and leaves 0.2. The
			// strict > 1 means exactly 1.0 waits for the next update.
			this.parasiteCorpseIncomeTurnDNA = coopDisease.globalKilledPercent * 2f * 0.4f;
			this.parasiteCorpseIncomeTurnDNAAcc += this.parasiteCorpseIncomeTurnDNA;
			if (this.parasiteCorpseIncomeTurnDNAAcc > 1f)
			{
				this.evoPoints += (int)this.parasiteCorpseIncomeTurnDNAAcc;
				this.parasiteCorpseIncomeTurnDNAAcc -= (float)((int)this.parasiteCorpseIncomeTurnDNAAcc);
			}
		}
	}

	/// <summary>
	/// Shows the defeat popup. The text depends on this disease's defeat type and on whether died
	/// is the local player's disease. The localisation dictionary fills plague1 with the local
	/// player's disease name and plague2 with the other's. A defeat type other than CURED or
	/// ELIMINATED leaves title and message empty.
	/// </summary>
	private void DisplayPlayerDeathMessage(Disease died)
	{
		string rootName = "popup_disease";
		string title;
		string message = title = "";
		Disease myDisease = CNetworkManager.network.LocalPlayerInfo.disease;
		Disease disease = (myDisease == World.instance.diseases[0]) ? World.instance.diseases[1] : World.instance.diseases[0];
		Dictionary<string, string> dict = new Dictionary<string, string>
		{
			{
				"plague1",
				myDisease.name
			},
			{
				"plague2",
				disease.name
			}
		};
		if (this.defeatType == Disease.EDefeatType.CURED)
		{
			if (died == myDisease)
			{
				title = CLocalisationManager.GetLocalisedText("MP_Coop_Your_Disease_Dead_Cured_Title", dict);
				message = CLocalisationManager.GetLocalisedText("MP_Coop_Your_Disease_Dead_Cured_Text", dict);
			}
			else
			{
				title = CLocalisationManager.GetLocalisedText("MP_Coop_Other_Disease_Dead_Cured_Title", dict);
				message = CLocalisationManager.GetLocalisedText("MP_Coop_Other_Disease_Dead_Cured_Text", dict);
			}
		}
		else if (this.defeatType == Disease.EDefeatType.ELIMINATED)
		{
			if (died == myDisease)
			{
				title = CLocalisationManager.GetLocalisedText("MP_Coop_Your_Disease_Dead_Eradicated_Title", dict);
				message = CLocalisationManager.GetLocalisedText("MP_Coop_Your_Disease_Dead_Eradicated_Text", dict);
			}
			else
			{
				title = CLocalisationManager.GetLocalisedText("MP_Coop_Other_Disease_Dead_Eradicated_Title", dict);
				message = CLocalisationManager.GetLocalisedText("MP_Coop_Other_Disease_Dead_Eradicated_Text", dict);
			}
		}
		CPopupOverlay popupOverlay = CUIManager.instance.popupOverlay;
		popupOverlay.SetMessage(title, message, rootName, null);
		popupOverlay.SetActive(true);
		// The popup is tied to a screen context of this disease's name and the multiplayer HUD,
		// and is told the current screen straight away so it can show or hide accordingly.
		popupOverlay.SetScreenContext(new List<string>
		{
			name,
			"HUDScreenMP"
		});
		popupOverlay.OnScreenChange(CUIManager.instance.GetCurrentScreen());
		// An empty close handler replaces any handler left on the shared overlay from an earlier
		// popup.
		popupOverlay.onClose = delegate()
		{
		};
	}

	/// <summary>
	/// Handles a click on one of this disease's bonus icons. Points are rolled and awarded only
	/// outside replays, and only when the game is against AI or this peer is the server.
	/// SendEvoPoints receives the total before the gain, and the local total is raised afterwards.
	/// Untouched-bubble counters and evoBoost are reset on every peer regardless of where points
	/// are computed.
	/// </summary>
	public override void OnBonusIconClicked(BonusIcon b)
	{
		CooperativeGame cooperativeGame = CGameManager.game as CooperativeGame;
		if (!cooperativeGame.IsReplayActive)
		{
			// Logs the click with the pre-click evo total to the replay data, so a replay can be
			// matched against what the live game awarded.
			cooperativeGame.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, string.Concat(new object[]
			{
				World.instance.DiseaseTurn,
				"/",
				World.instance.eventTurn,
				": MpDisease[",
				this.name,
				"].OnBonusIconClicked[",
				b.type,
				", id:",
				b.id,
				"] - pre evo:",
				this.evoPoints
			}));
		}
		switch (b.type)
		{
		case BonusIcon.EBonusIconType.DNA:
		{
			this.dnaBubbleShowing = false;
			if (!cooperativeGame.IsReplayActive && (cooperativeGame.IsAIGame || CNetworkManager.network.IsServer))
			{
				// DNA bubble: 1 to 3 points. A positive orangeBubbleMult gives a chance of +1
				// (IntRand(0, 7) below the mult) and a negative one a chance of -1, with a floor
				// of 1. Example: mult 2 adds a point on rolls of 0 or 1.
				int points = ModelUtils.IntRand(1, 3);
				if (this.orangeBubbleMult > 0 && ModelUtils.IntRand(0, 7) < this.orangeBubbleMult)
				{
					points++;
				}
				else if (this.orangeBubbleMult < 0 && ModelUtils.IntRand(0, 7) < this.orangeBubbleMult * -1)
				{
					points--;
				}
				points = Mathf.Max(points, 1);
				cooperativeGame.SendEvoPoints(this, this.evoPoints, points, true);
				CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, "----evoPoints:" + this.evoPoints + ", points:" + points);
				this.evoPoints += points;
				this.dnaPointsGained += points;
			}
			this.evoBoost = 0;
			this.numDNABubblesWithoutTouch = 0;
			break;
		}
		case BonusIcon.EBonusIconType.INFECT:
			if (!cooperativeGame.IsReplayActive && (cooperativeGame.IsAIGame || CNetworkManager.network.IsServer))
			{
				float basePoints = 1f;
				// Infect bubble: round(FloatRand(0.4, 1) * ln(globalSeverity) + 1), never below 1.
				// A severity of 0 or less contributes nothing. Example: severity 20 (ln about 3.0)
				// and a roll of 0.7 give round(3.1) = 3. redBubbleMult then nudges it up or down
				// by 1, rolling over 0 to 12 for bonuses and 0 to 11 for penalties.
				float rolledPoints = Mathf.Round(ModelUtils.FloatRand(0.4f, 1f) * ((this.globalSeverity > 0f) ? Mathf.Log(this.globalSeverity) : 0f) * basePoints + basePoints);
				float rawPoints = Mathf.Max(basePoints, rolledPoints);
				if (this.redBubbleMult > 0 && ModelUtils.IntRand(0, 12) < this.redBubbleMult)
				{
					rawPoints += 1f;
				}
				else if (this.redBubbleMult < 0 && ModelUtils.IntRand(0, 11) < -this.redBubbleMult)
				{
					rawPoints -= 1f;
				}
				int points = (int)Mathf.Max(rawPoints, 1f);
				cooperativeGame.SendEvoPoints(this, this.evoPoints, points, false);
				this.evoPoints += points;
			}
			this.numInfectBubblesWithoutTouch = 0;
			break;
		case BonusIcon.EBonusIconType.CURE:
			// Cure bubble: the untouched counter is reset on every peer. Bonus DNA of 2 to 5
			// points is rolled only when blueBubbleBonusDNA is set, while the BottleSmasher
			// achievement is added on the awarding peer either way.
			this.numCureBubblesWithoutTouch = 0;
			if (!cooperativeGame.IsReplayActive && (cooperativeGame.IsAIGame || CNetworkManager.network.IsServer))
			{
				if (this.blueBubbleBonusDNA)
				{
					int points = ModelUtils.IntRand(2, 5);
					UnityEngine.Debug.Log(string.Concat(new object[]
					{
						World.instance.DiseaseTurn,
						"/",
						World.instance.eventTurn,
						": MpDisease[",
						this.name,
						"].OnBonusIconClicked[",
						b.type,
						", id:",
						b.id,
						"] - bonus evo: ",
						points
					}));
					cooperativeGame.SendEvoPoints(this, this.evoPoints, points, true);
					this.evoPoints += points;
				}
				World.instance.AddAchievement(EAchievement.A_BottleSmasher);
			}
			break;
		case BonusIcon.EBonusIconType.NEXUS_DNA:
			if (!cooperativeGame.IsReplayActive && (cooperativeGame.IsAIGame || CNetworkManager.network.IsServer))
			{
				// Nexus DNA gives 1 point plus the gene-summed nexusBubbleDnaModifier, so a
				// modifier of 2 gives 3 points. No floor is applied.
				int points = 1 + this.nexusBubbleDnaModifier;
				CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, "----evoPoints:" + this.evoPoints + ", points:" + points);
				cooperativeGame.SendEvoPoints(this, this.evoPoints, points, false);
				this.evoPoints += points;
			}
			this.evoBoost = 0;
			this.numDNABubblesWithoutTouch = 0;
			break;
		case BonusIcon.EBonusIconType.DOUBLE_INFECTED_DNA:
			if (!cooperativeGame.IsReplayActive && (cooperativeGame.IsAIGame || CNetworkManager.network.IsServer))
			{
				// 2 or 3 points, counted in dnaPointsGained like an ordinary DNA bubble.
				int points = ModelUtils.IntRand(2, 3);
				cooperativeGame.SendEvoPoints(this, this.evoPoints, points, true);
				CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, "----evoPoints:" + this.evoPoints + ", points:" + points);
				this.evoPoints += points;
				this.dnaPointsGained += points;
			}
			this.evoBoost = 0;
			this.numDNABubblesWithoutTouch = 0;
			break;
		case BonusIcon.EBonusIconType.NUKE:
			// Nuke icon: only the owning local player enters NukeStrike targeting, starting the
			// strike path at the icon's spawn position over the nuclear country chosen in
			// GameUpdate.
			if (!cooperativeGame.IsReplayActive && b.disease == CNetworkManager.network.LocalPlayerInfo.disease)
			{
				CountryView countryView = null;
				countryView = (countryView ?? CInterfaceManager.instance.GetCountryView(this.nuclearCountry.id));
				CInterfaceManager.instance.splineStartPosition = b.spawnPosition;
				CInterfaceManager.instance.mpTargetBubbleStart = countryView;
				CHUDScreen.instance.HudInterfaceMode = EHudMode.NukeStrike;
			}
			break;
		default:
			Debug.Log("CoopDisease[" + this.name + "] - BONUS ICON CLICKED BUT NO IDEA WHAT TO DO: " + b.type);
			break;
		}
	}

	/// <summary>
	/// Creates this disease's CoopLocalDisease for country c and registers it in three places: the
	/// country's list, this disease's localDiseases, and countryData keyed by the country. A second
	/// call for the same country overwrites the countryData entry but adds another list entry.
	/// </summary>
	public override LocalDisease CreateLocalDisease(Country c)
	{
		LocalDisease localDisease = new CoopLocalDisease();
		localDisease.disease = this;
		localDisease.country = c;
		localDisease.countryNumber = c.countryNumber;
		localDisease.diseaseID = this.id;
		c.AddLocalDisease(localDisease);
		this.localDiseases.Add(localDisease);
		this.countryData[c] = localDisease;
		return localDisease;
	}

	public override long GetScore(bool won, bool scenario)
	{
		// Score recipe: severity * (2 * unspent evo + spent evo), times a difficulty factor (1, 4,
		// 8, 12 for difficulties 0, 1, 2, 3). That is divided by (cure percent clamped to at least
		// 1, halved) times the floored ModelUtils.Log of turns, and 100 * globalDeadPercent is
		// added. Example: severity 10, evo 20 and 60 spent give 1000, times 4 is 4000; cure 30%
		// gives 15 and turnLog 4 gives 60, so about 66.7, plus 0.5 dead as 50 truncates to 116.
		double baseScore = (double)this.mData.globalSeverity * (double)(this.mData.evoPoints * 2 + this.mData.evoPointsSpent);
		double difficultyMultiplier = 1.0;
		if (this.mData.difficulty == 2)
		{
			difficultyMultiplier = 8.0;
		}
		else if (this.mData.difficulty == 1)
		{
			difficultyMultiplier = 4.0;
		}
		else if (this.mData.difficulty == 3)
		{
			difficultyMultiplier = 12.0;
		}
		double cureFraction = 0.0;
		if (this.mData.cureRequirements > 0.0)
		{
			cureFraction = this.mData.globalCureResearch / this.mData.cureRequirements;
		}
		double curePercent = ModelUtils.Clamp(cureFraction * 100.0, 0.0, 100.0);
		int turnLog = ModelUtils.FloorToInt(ModelUtils.Log((double)this.mData.turnNumber));
		double scaledScore = baseScore * difficultyMultiplier / (ModelUtils.Max(curePercent, 1.0) / 2.0 * (double)turnLog);
		long score = (long)(ModelUtils.Max(0.0, scaledScore) + this.mData.globalDeadPercent * 100.0);
		// A win multiplies the score by 10. A loss replaces it with ModelUtils.Log of the score
		// times 10, never below 0.
		if (won)
		{
			score *= 10L;
		}
		else
		{
			score = (long)ModelUtils.Max(0.0, (double)ModelUtils.Log((double)score) * 10.0);
		}
		if (scenario)
		{
			if (won)
			{
				// Scenario wins ignore the formula above: 1e7 / (turns / 2) * ((1 - cureFraction)
				// / 3 + 1) * the world's scenario multiplier. Example: 200 turns and cure fraction
				// 0.3 give 100000 * 1.2333, about 123333 before the multiplier. Scenario losses
				// score 0.
				score = (long)ModelUtils.Max(0.0, (double)(1E+07f / ((float)this.mData.turnNumber / 2f)) * ((1.0 - cureFraction) / 3.0 + 1.0) * (double)World.instance.scenarioScoreMultiplier);
			}
			else
			{
				score = 0L;
			}
		}
		return score;
	}

	/// <summary>
	/// Price of evolving tech: -tech.cost plus the grid's extra cost. If the partner already has
	/// the tech, ceil(-tech.cost * 1.1 on difficulty 2, else 0.6) + 3 is added on top. Example:
	/// cost -10, difficulty 1, partner has it, and extra 2 give 10 + 2 + 6 + 3 = 21. The result is
	/// then adjusted by CoopDiseaseExternal.GetGeneticDriftCost; 0 is returned only when mData is
	/// missing.
	/// </summary>
	public override int GetEvolveCost(Technology tech)
	{
		int extraCost = 0;
		if (tech.gridType == Technology.ETechType.transmission)
		{
			extraCost = this.transmissionExtraCost;
		}
		else if (tech.gridType == Technology.ETechType.symptom)
		{
			extraCost = this.symptomExtraCost;
		}
		else if (tech.gridType == Technology.ETechType.ability)
		{
			extraCost = this.abilityExtraCost;
		}
		if (CGameManager.game != null)
		{
			Disease otherDisease = (CGameManager.game as CooperativeGame).GetOtherDisease(this);
			if (otherDisease != null && otherDisease.IsTechEvolved(tech))
			{
				extraCost += Mathf.CeilToInt((float)(-(float)tech.cost) * ((this.difficulty == 2) ? 1.1f : 0.6f)) + 3;
			}
		}
		int price = -tech.cost + extraCost;
		if (this.mData == null)
		{
			return 0;
		}
		return CoopDiseaseExternal.GetGeneticDriftCost(this.mData, price);
	}

	/// <summary>
	/// Devolve cost from the grid's devolve value. A positive tech multiplier first makes it
	/// non-negative and scales it down with floor, so -4 with multiplier 1.5 becomes 6. The result
	/// is never allowed below minus the evolve cost: -30 against an evolve cost of 20 becomes -20.
	/// </summary>
	public override int GetDeEvolveCost(Technology tech)
	{
		int devolveCost = 0;
		if (tech.gridType == Technology.ETechType.transmission)
		{
			devolveCost = this.transmissionDevolveCost;
		}
		else if (tech.gridType == Technology.ETechType.symptom)
		{
			devolveCost = this.symptomDevolveCost;
		}
		else if (tech.gridType == Technology.ETechType.ability)
		{
			devolveCost = this.abilityDevolveCost;
		}
		if (tech.devolveCostMultipler > 0f)
		{
			if (devolveCost < 0)
			{
				devolveCost = -devolveCost;
			}
			devolveCost = Mathf.FloorToInt((float)devolveCost * tech.devolveCostMultipler);
		}
		int evolveCost = this.GetEvolveCost(tech);
		if (devolveCost < -evolveCost)
		{
			devolveCost = -evolveCost;
		}
		return devolveCost;
	}

	public override bool CheckEvo()
	{
		// Returns CoopDiseaseExternal's evo check on mData and logs the result each time.
		bool evoUntouched = CoopDiseaseExternal.CheckEvo(this.mData);
		Debug.Log("INFO: Check Evo: " + evoUntouched.ToString());
		return evoUntouched;
	}

	public override bool CheckTurn()
	{
		// Same pattern as CheckEvo, for the library's turn check.
		bool turnUntouched = CoopDiseaseExternal.CheckTurn(this.mData);
		Debug.Log("INFO: Check Turn: " + turnUntouched.ToString());
		return turnUntouched;
	}

	/// <summary>
	/// Sets country c as this disease's start. It records the nexus number in mData, links the
	/// country back to this disease, shifts climate and wealth traits to suit c, and adds c's
	/// starting evo bonus through the logged evoPoints setter. Hot takes precedence over cold,
	/// while urban/rural and wealthy/poverty pairs are applied independently. For example, a
	/// country flagged both urban and rural gives urban 0.8 - 0.8 = 0 and rural -0.5 + 0.8 = 0.3.
	/// </summary>
	public override void SetNexus(Country c)
	{
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			this.name,
			" set nexus: ",
			c
		}));
		this.nexus = c;
		c.diseaseNexus = this;
		if (c.hot)
		{
			this.hot += 0.5f;
			this.cold -= 0.5f;
		}
		else if (c.cold)
		{
			this.hot -= 0.3f;
			this.cold += 0.5f;
		}
		else if (this.globalInfectiousnessMax > 0f)
		{
			// A temperate start raises a set cap; 0 is no cap, which a cap of 2 would replace.
			this.globalInfectiousnessMax += 2f;
		}
		if (c.urban)
		{
			this.urban += 0.8f;
			this.rural -= 0.5f;
		}
		if (c.rural)
		{
			this.urban -= 0.8f;
			this.rural += 0.8f;
		}
		if (c.wealthy)
		{
			this.wealthy += 0.2f;
			this.poverty -= 0.1f;
		}
		if (c.poverty)
		{
			this.poverty += 0.25f;
			this.wealthy -= 0.08f;
		}
		if (c.humid)
		{
			this.humid += 0.1f;
			this.arid -= 0.1f;
		}
		if (c.arid)
		{
			this.arid += 0.1f;
			this.humid -= 0.08f;
		}
		UnityEngine.Debug.Log("---evoPoints:" + this.evoPoints + ", points:" + c.startCountryEvoBonus);
		this.evoPoints += c.startCountryEvoBonus;
	}

	/// <summary>
	/// Adds a gene's nexus DNA modifiers and partner-control attacks to this disease before the
	/// base class applies the rest. Once any gene turns tARandomMutations on, nothing here turns it
	/// off. evolveCostMultiplier compounds, so two 0.9 genes give 0.81.
	/// </summary>
	public override void ApplyGene(Gene gene)
	{
		this.nexusYouSmashDnaModifier += gene.nexusYouSmashDnaModifier;
		this.nexusOpponentSmashDnaModifier += gene.nexusOpponentSmashDnaModifier;
		this.nexusBubbleDnaModifier += gene.nexusBubbleDnaModifier;
		this.nexusBonusTimeModifier += gene.nexusBonusTimeModifier;
		if (gene.tARandomMutations)
		{
			this.tARandomMutations = true;
		}
		this.evolveCostMultiplier *= gene.evolveCostMultiplier;
		this.NonControlLethalAttack += gene.bonusNonControlLethalAttack;
		this.NonControlInfectAttack += gene.bonusNonControlInfectAttack;
		base.ApplyGene(gene);
	}

	/// <summary>
	/// A tech evolved before CoopDiseaseExternal has a pointer for mData is only queued in preload
	/// and not applied yet.
	/// </summary>
	public override void EvolveTech(Technology tech, bool free)
	{
		if (CoopDiseaseExternal.GetPointer(this.mData, false) == IntPtr.Zero)
		{
			this.preload.Add(tech);
			return;
		}
		this.ApplyEvolveTech(tech, free, false);
	}

	/// <summary>
	/// Applies a tech in two halves. The base class changes this disease, and then this method
	/// applies the tech's effects on the cooperative relationship: this disease's attack and
	/// defence, corpse income multiplier and spontaneous-infection flag, plus the partner's stat
	/// caps, cure and research multipliers, and domination and nexus-smashed flags. A PARASITE
	/// partner gets one severity increment queued for its next GameUpdate. Each call appends a
	/// history entry whose index is the history length before the add.
	/// </summary>
	public override void ApplyEvolveTech(Technology tech, bool free, bool skipDevolveIDs = false)
	{
		base.ApplyEvolveTech(tech, free, skipDevolveIDs);
		CoopDisease coopDisease = ((World.instance.diseases[0] == this) ? World.instance.diseases[1] : World.instance.diseases[0]) as CoopDisease;
		this.NonControlInfectAttack += tech.changeToNonControlInfectAttack;
		this.NonControlLethalAttack += tech.changeToNonControlLethalAttack;
		this.ControlInfectDefence += tech.changeToControlInfectDefence;
		this.ControlLethalDefence += tech.changeToControlLethalDefence;
		this.corpseIncomeMultiplier += tech.changeToCorpseIncomeMultiplier;
		coopDisease.globalInfectiousnessMax += tech.changeToOtherInfectiousness;
		coopDisease.globalSeverityMax += tech.changeToOtherSeverity;
		coopDisease.globalLethalityMax += tech.changeToOtherLethality;
		coopDisease.cureBaseMultiplier += tech.changeToOtherCureBaseMultiplier;
		coopDisease.researchInefficiencyMultiplier += tech.changeToOtherResearchInefficiencyMultiplier;
		if (coopDisease.diseaseType == Disease.EDiseaseType.PARASITE)
		{
			coopDisease.parasiteSeverityIncBuffer++;
		}
		// The flag follows the sign of the tech's change: positive enables spontaneous infection,
		// negative disables it, and zero leaves it as is.
		if (tech.changeToAllowSpontaneousInfectionFlag > 0f)
		{
			this.spontaneousInfectionFlag = 1;
		}
		if (tech.changeToAllowSpontaneousInfectionFlag < 0f)
		{
			this.spontaneousInfectionFlag = 0;
		}
		coopDisease.DominationFlag += tech.changeToDominationFlag;
		coopDisease.NexusSmashedFlag += tech.changeToNexusSmashedFlag;
		((CoopWorld)World.instance).allHistory.Add(new TechHistory(tech.id, true, this.turnNumber, ((CoopWorld)World.instance).allHistory.Count, this));
	}

	/// <summary>
	/// Unlike EvolveTech, devolving has no preload queue and is applied at once.
	/// </summary>
	public override void DeEvolveTech(Technology tech, bool free = false)
	{
		this.ApplyDeEvolveTech(tech, free);
	}

	/// <summary>
	/// Undoes the cooperative effects ApplyEvolveTech adds, except that nothing is queued for a
	/// PARASITE partner.
	/// </summary>
	public override void ApplyDeEvolveTech(Technology tech, bool free = false)
	{
		base.ApplyDeEvolveTech(tech, free);
		CoopDisease coopDisease = ((World.instance.diseases[0] == this) ? World.instance.diseases[1] : World.instance.diseases[0]) as CoopDisease;
		this.NonControlInfectAttack -= tech.changeToNonControlInfectAttack;
		this.NonControlLethalAttack -= tech.changeToNonControlLethalAttack;
		this.ControlInfectDefence -= tech.changeToControlInfectDefence;
		this.ControlLethalDefence -= tech.changeToControlLethalDefence;
		this.corpseIncomeMultiplier -= tech.changeToCorpseIncomeMultiplier;
		coopDisease.globalInfectiousnessMax -= tech.changeToOtherInfectiousness;
		coopDisease.globalSeverityMax -= tech.changeToOtherSeverity;
		coopDisease.globalLethalityMax -= tech.changeToOtherLethality;
		coopDisease.cureBaseMultiplier -= tech.changeToOtherCureBaseMultiplier;
		coopDisease.researchInefficiencyMultiplier -= tech.changeToOtherResearchInefficiencyMultiplier;
		// A paid devolve while the partner is still unnoticed shortens the partner's mutation
		// trigger (by 0.75 or 0.82 for a VIRUS, 0.45 or 0.52 otherwise, the lower values on
		// difficulty 2). It then clamps the partner's mutation counter into 35% to 92% of the new
		// trigger. Example: trigger 60 on normal, non-virus, becomes 31.2, and a counter of 40
		// drops to 28.704.
		if (!free && !coopDisease.diseaseNoticed)
		{
			if (this.difficulty == 2)
			{
				coopDisease.mutationTrigger *= ((coopDisease.diseaseType == Disease.EDiseaseType.VIRUS) ? 0.75f : 0.45f);
			}
			else
			{
				coopDisease.mutationTrigger *= ((coopDisease.diseaseType == Disease.EDiseaseType.VIRUS) ? 0.82f : 0.52f);
			}
			if (coopDisease.mutationCounter > coopDisease.mutationTrigger * 0.92f)
			{
				coopDisease.mutationCounter = coopDisease.mutationTrigger * 0.92f;
			}
			else if (coopDisease.mutationCounter < coopDisease.mutationTrigger * 0.35f)
			{
				coopDisease.mutationCounter = coopDisease.mutationTrigger * 0.35f;
			}
		}
		// Reverses the spontaneous-infection setting the tech gave when evolved.
		if (tech.changeToAllowSpontaneousInfectionFlag > 0f)
		{
			this.spontaneousInfectionFlag = 0;
		}
		if (tech.changeToAllowSpontaneousInfectionFlag < 0f)
		{
			this.spontaneousInfectionFlag = 1;
		}
		coopDisease.DominationFlag -= tech.changeToDominationFlag;
		((CoopWorld)World.instance).allHistory.Add(new TechHistory(tech.id, false, this.turnNumber, ((CoopWorld)World.instance).allHistory.Count, this));
	}

	/// <summary>
	/// The history entry is added before the base class counts the use, so its index is the history
	/// length at the moment of use.
	/// </summary>
	public override void RecordActiveAbilityUse(Disease.EAbilityType type)
	{
		((CoopWorld)World.instance).allHistory.Add(new AbilityHistory(type, this.turnNumber, ((CoopWorld)World.instance).allHistory.Count, this));
		base.RecordActiveAbilityUse(type);
	}

	/// <summary>
	/// A type never used is inserted with a count of 0 before being read. On game difficulty 2 the
	/// count reported is double the real number of uses.
	/// </summary>
	public override int GetActiveAbilityUse(Disease.EAbilityType type)
	{
		if (!this.aaUseCount.ContainsKey(type))
		{
			this.aaUseCount[type] = 0;
		}
		return this.aaUseCount[type] * ((CGameManager.game.Difficulty == 2U) ? 2 : 1);
	}

	/// <summary>
	/// Only the first defeat counts. Later calls keep the original type, and corpseIncomeTurnDNA is
	/// set to 1 only then.
	/// </summary>
	public void BeDefeated(Disease.EDefeatType type)
	{
		if (!this.isDefeated)
		{
			this.isDefeated = true;
			this.defeatType = type;
			this.corpseIncomeTurnDNA = 1f;
		}
	}

	/// <summary>
	/// The defeat type is not stored. Only the first call changes anything.
	/// </summary>
	public void SetPartnerDefeated(Disease.EDefeatType type)
	{
		if (!this.isPartnerDefeated)
		{
			this.isPartnerDefeated = true;
		}
	}

	/// <summary>
	/// Relative and control values are recomputed by each GameUpdate from this disease's attacks
	/// and the partner's defences, and are zero while nobody is infected.
	/// </summary>
	public float relativeInfection { get; set; }

	public float controlInfection { get; set; }

	public float relativeLethality { get; set; }

	public float controlLethality { get; set; }

	/// <summary>
	/// Modifier, attack and defence start at 1, 0 and 0 in the constructor. Techs (ApplyEvolveTech,
	/// ApplyDeEvolveTech), genes and BIO_WEAPON updates then adjust them.
	/// </summary>
	public float NonControlInfectMod { get; set; }

	public float NonControlInfectAttack { get; set; }

	public float ControlInfectDefence { get; set; }

	public float NonControlLethalMod { get; set; }

	public float NonControlLethalAttack { get; set; }

	public float ControlLethalDefence { get; set; }

	public int unscheduledCounterMax = 14;

	public int immuneShockCounterMax = 14;

	public int benignCounterMax = 30;

	public int infectBoostCounterMax = 30;

	/// <summary>
	/// Used as the base length of the nuke countdown in GameUpdate, before the random 5 to 10 is
	/// added.
	/// </summary>
	public int lethalBoostCounterMax = 30;
}
