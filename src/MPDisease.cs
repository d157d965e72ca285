/*
 * Runs one of two competing diseases on top of an MPDiseaseData record that is also handed to the
 * MPDiseaseExternal library. Nearly every overridden property reads and writes a field of that
 * record, and values stored as doubles come back cast to float. GameUpdate works through a turn in
 * a fixed order: mutation and DNA-bubble bookkeeping, then MPDiseaseExternal.DiseaseUpdate, then
 * each country's LocalDisease update, then DiseasePostLocalUpdate, and finally values that compare
 * this disease with the opposing one. Bonus icon clicks, tech evolve and devolve, genes and the
 * nexus choice all adjust the same record, and several of them also change the opponent's fields.
 * TestLibrary is a separate self-check that only writes to the Unity log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Disease whose turn state lives in mData. The opponent is always found as whichever of World
/// disease 0 and disease 1 is not this one, and several members read or change that opponent's
/// fields as well as their own.
/// </summary>
public class MPDisease : Disease
{
	/// <summary>
	/// Builds two records with the same starting values and changes many fields of newSchoolDisease
	/// by hand. It then passes only oldSchoolDisease to MPDiseaseExternal.DiseaseTest. Each
	/// numbered check logs SUCCEED when that field of oldSchoolDisease now equals the same field of
	/// newSchoolDisease, so a check passes only if the library produced the same change. Results go
	/// to the log only; nothing is returned or thrown.
	/// </summary>
	public static void TestLibrary()
	{
		MPDiseaseData oldSchoolDisease = new MPDiseaseData();
		MPDiseaseData newSchoolDisease = new MPDiseaseData();

		// Four spare records are registered with the library, and their globalInfectedPercent is
		// logged before and after the test, so any change the test call makes to them shows up in
		// the log.
		MPDiseaseData[] otherDiseases = new MPDiseaseData[4];

		// Fill and set, just for funsies.
		for (int i = 0; i < otherDiseases.Length; i++)
		{
			otherDiseases[i] = new MPDiseaseData();
			// The values 0.5, 1.5, 2.5 and 3.5 make each spare record easy to tell apart in the
			// BEFORE and AFTER lines.
			otherDiseases[i].globalInfectedPercent = 0.5f + i;
			Debug.Log("BEFORE " + i + ": " + otherDiseases[i].globalInfectedPercent);
		}

		// Registered before DiseaseTest runs. The AFTER loop at the end of the method logs the
		// same field again so the two sets of lines can be compared.
		MPDiseaseExternal.SetDiseases(otherDiseases);

		// Load the object with some data.
		oldSchoolDisease.globalInfectedPercent = 4;
		// The paired assignments below give both records identical starting values. Any difference
		// found later can then come only from the hand edits made to newSchoolDisease and from
		// what DiseaseTest does to oldSchoolDisease.
		oldSchoolDisease.totalInfected = 10;

		newSchoolDisease.globalInfectedPercent = 4;
		newSchoolDisease.totalInfected = 10;

		// Integers!
		oldSchoolDisease.totalFlaskEmpty = 3;
		oldSchoolDisease.infectedCountryCount = 2;
		oldSchoolDisease.zombiesThisTurn = 17;

		newSchoolDisease.totalFlaskEmpty = 3;
		newSchoolDisease.infectedCountryCount = 2;
		newSchoolDisease.zombiesThisTurn = 17;

		// Floats!
		oldSchoolDisease.hordeWaterSpeed = 5.5f;
		oldSchoolDisease.nexusMinInfect = 7.3f;

		newSchoolDisease.hordeWaterSpeed = 5.5f;
		newSchoolDisease.nexusMinInfect = 7.3f;

		// Boolean
		oldSchoolDisease.nexusBonus = false;
		newSchoolDisease.nexusBonus = false;

		oldSchoolDisease.totalControlledInfected = 18;
		newSchoolDisease.totalControlledInfected = 18;

		// Enum.
		Disease.EDiseaseType def = Disease.EDiseaseType.PRION;
		oldSchoolDisease.diseaseType = def;
		newSchoolDisease.diseaseType = def;

		// More ints!
		oldSchoolDisease.numCheats = 3;
		newSchoolDisease.numCheats = 3;
		// cheatFlags is a bit set made by OR-ing the results of GetCheatFlag. The TURBO bit is
		// later OR-ed into the new record only, so check 11 passes only if that extra bit also
		// appears in the old record.
		oldSchoolDisease.cheatFlags = Disease.GetCheatFlag(Disease.ECheatType.IMMUNE) | Disease.GetCheatFlag(Disease.ECheatType.LUCKY_DIP) | Disease.GetCheatFlag(Disease.ECheatType.SHUFFLE);
		newSchoolDisease.cheatFlags = oldSchoolDisease.cheatFlags;

		// Doubles.
		oldSchoolDisease.apeBonusPriorityGlobal = 14;
		newSchoolDisease.apeBonusPriorityGlobal = 14;

		// Floats (again).
		oldSchoolDisease.populationImmunity = 0.1f;
		newSchoolDisease.populationImmunity = 0.1f;

		// Ints (again).
		oldSchoolDisease.simianNarrativePath = 3;
		newSchoolDisease.simianNarrativePath = 3;
		
		// Doubles (again).
		oldSchoolDisease.recomputePathsFlag = 0;
		newSchoolDisease.recomputePathsFlag = 0;

		// Ints (again)
		oldSchoolDisease.superCureCountryNumber = 23;
		newSchoolDisease.superCureCountryNumber = 23;

		// Do some work on the new one.
		newSchoolDisease.totalInfected += 57000;
		newSchoolDisease.totalFlaskEmpty += 666;
		newSchoolDisease.infectedCountryCount += 777;
		newSchoolDisease.zombiesThisTurn += 93;
		newSchoolDisease.hordeWaterSpeed += 0.34f;
		newSchoolDisease.nexusMinInfect += 0.123f;
		newSchoolDisease.nexusBonus = true;
		newSchoolDisease.totalControlledInfected += 67;
		newSchoolDisease.diseaseType = Disease.EDiseaseType.NECROA;
		// fortDifficultyModifier and isScenario are set on the new record only, with no matching
		// starting value, so checks 9 and 10 expect the library to produce these values from an
		// untouched record.
		newSchoolDisease.fortDifficultyModifier = 0.5f;
		newSchoolDisease.isScenario = true;
		newSchoolDisease.cheatFlags |= Disease.GetCheatFlag(Disease.ECheatType.TURBO);

		// Doubles
		newSchoolDisease.apeBonusPriorityGlobal += 50;

		// Floats
		newSchoolDisease.populationImmunity += 19;

		// Ints
		newSchoolDisease.simianNarrativePath += 2;

		// Doubles
		newSchoolDisease.recomputePathsFlag += 1;

		// Ints
		newSchoolDisease.superCureCountryNumber += 1;

		// Write them over to the ACTUAL disease
		MPDiseaseExternal.DiseaseTest(oldSchoolDisease);

		// Globals.
		if (oldSchoolDisease.totalInfected != newSchoolDisease.totalInfected)
		{
			// Only some failure branches print both values; the others log the check number alone.
			Debug.LogWarning("DISEASE TEST 0 FAIL: " + oldSchoolDisease.totalInfected + " != " + newSchoolDisease.totalInfected);
		}
		else
		{
			Debug.Log("DISEASE TEST 0 SUCCEED");
		}

		if (oldSchoolDisease.totalFlaskEmpty != newSchoolDisease.totalFlaskEmpty)
		{
			Debug.LogWarning("DISEASE TEST 1 FAIL: " + oldSchoolDisease.totalFlaskEmpty + " != " + newSchoolDisease.totalFlaskEmpty);
		}
		else
		{
			Debug.Log("DISEASE TEST 1 SUCCEED");
		}

		if (oldSchoolDisease.infectedCountryCount != newSchoolDisease.infectedCountryCount)
		{
			Debug.LogWarning("DISEASE TEST 2 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 2 SUCCEED");
		}

		if (oldSchoolDisease.zombiesThisTurn != newSchoolDisease.zombiesThisTurn)
		{
			Debug.LogWarning("DISEASE TEST 3 FAIL: " + oldSchoolDisease.zombiesThisTurn + " != " + newSchoolDisease.zombiesThisTurn);
		}
		else
		{
			Debug.Log("DISEASE TEST 3 SUCCEED");
		}

		// The float and double checks compare exactly, so a value computed with any rounding
		// difference from 5.5 + 0.34 fails the check.
		if (oldSchoolDisease.hordeWaterSpeed != newSchoolDisease.hordeWaterSpeed)
		{
			Debug.LogWarning("DISEASE TEST 4 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 4 SUCCEED");
		}

		if (oldSchoolDisease.nexusMinInfect != newSchoolDisease.nexusMinInfect)
		{
			Debug.LogWarning("DISEASE TEST 5 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 5 SUCCEED");
		}

		if (oldSchoolDisease.nexusBonus != newSchoolDisease.nexusBonus)
		{
			Debug.LogWarning("DISEASE TEST 6 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 6 SUCCEED");
		}

		if (oldSchoolDisease.totalControlledInfected != newSchoolDisease.totalControlledInfected)
		{
			Debug.LogWarning("DISEASE TEST 7 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 7 SUCCEED");
		}


		// diseaseType is expected to go from PRION to NECROA.
		if (oldSchoolDisease.diseaseType != newSchoolDisease.diseaseType)
		{
			Debug.LogWarning("DISEASE TEST 8 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 8 SUCCEED");
		}

		if (oldSchoolDisease.fortDifficultyModifier != newSchoolDisease.fortDifficultyModifier)
		{
			Debug.LogWarning("DISEASE TEST 9 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 9 SUCCEED");
		}

		if (oldSchoolDisease.isScenario != newSchoolDisease.isScenario)
		{
			Debug.LogWarning("DISEASE TEST 10 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 10 SUCCEED");
		}

		if (oldSchoolDisease.cheatFlags != newSchoolDisease.cheatFlags)
		{
			Debug.LogWarning("DISEASE TEST 11 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 11 SUCCEED");
		}

		if (oldSchoolDisease.populationImmunity != newSchoolDisease.populationImmunity)
		{
			Debug.LogWarning("DISEASE TEST 12 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 12 SUCCEED");
		}

		if (oldSchoolDisease.apeBonusPriorityGlobal != newSchoolDisease.apeBonusPriorityGlobal)
		{
			Debug.LogWarning("DISEASE TEST 13 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 13 SUCCEED");
		}

		if (oldSchoolDisease.simianNarrativePath != newSchoolDisease.simianNarrativePath)
		{
			Debug.LogWarning("DISEASE TEST 14 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 14 SUCCEED");
		}

		if (oldSchoolDisease.superCureCountryNumber != newSchoolDisease.superCureCountryNumber)
		{
			Debug.LogWarning("DISEASE TEST 15 FAIL");
		}
		else
		{
			Debug.Log("DISEASE TEST 15 SUCCEED");
		}

		// Logs the spare records a second time so these lines can be set against the BEFORE lines
		// written at the start.
		for (int i = 0; i < otherDiseases.Length; i++)
		{
			Debug.Log("AFTER " + i + ": " + otherDiseases[i].globalInfectedPercent);
		}
	}

	/// <summary>
	/// The record that every overridden property below reads and writes. It is also the argument to
	/// every MPDiseaseExternal call in this class, so a value set through a property is what the
	/// library reads on its next call.
	/// </summary>
	public MPDiseaseData mData;

	public override int id { get { return mData.id; } set { mData.id = value; } }
	/// <summary>
	/// Unlike the other properties, every set of evoPoints writes a replay log event before it
	/// stores the value. That includes the += awards for bonus icons and the opponent's cure
	/// reward. Writes made directly to mData.evoPoints, such as the regular income in GameUpdate,
	/// are not logged. Setting requires CGameManager.game and World.instance to exist.
	/// </summary>
	public override int evoPoints { get { return mData.evoPoints; } 
		set 
		{
			CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, this, "MPDisease[" + name + "].data - SET EVO:" + value); 
			mData.evoPoints = value; 
		} }
	public override bool closedBordersSpreadEnhance { get { return mData.closedBordersSpreadEnhance; } set { mData.closedBordersSpreadEnhance = value; } }
	public override bool nexusBonus { get { return mData.nexusBonus; } set { mData.nexusBonus = value; } }
	/// <summary>
	/// The getters cast to float. Fields that MPDiseaseData holds as double, such as
	/// cureRequirementBase (assigned the double literal 25000000.0 in the constructor), lose
	/// precision on every read, while the setters store the float as given.
	/// </summary>
	public override float globalInfectiousness { get { return (float)mData.globalInfectiousness; } set { mData.globalInfectiousness = value; } }
	public override float globalInfectiousnessMax { get { return (float)mData.globalInfectiousnessMax; } set { mData.globalInfectiousnessMax = value; } }
	public override float globalSeverity { get { return (float)mData.globalSeverity; } set { mData.globalSeverity = value; } }
	public override float globalSeverityMax { get { return (float)mData.globalSeverityMax; } set { mData.globalSeverityMax = value; } }
	public override float globalLethality { get { return (float)mData.globalLethality; } set { mData.globalLethality = value; } }
	public override float globalLethalityMax { get { return (float)mData.globalLethalityMax; } set { mData.globalLethalityMax = value; } }
	public override float cureRequirements { get { return (float)mData.cureRequirements; } set { mData.cureRequirements = value; } }
	public override float cureRequirementBase { get { return (float)mData.cureRequirementBase; } set { mData.cureRequirementBase = value; } }
	public override float cureBaseMultiplier { get { return (float)mData.cureBaseMultiplier; } set { mData.cureBaseMultiplier = value; } }
	public override float researchInefficiencyMultiplier { get { return (float)mData.researchInefficiencyMultiplier; } set { mData.researchInefficiencyMultiplier = value; } }
	public override float researchInefficiency { get { return (float)mData.researchInefficiency; } set { mData.researchInefficiency = value; } }
	public override float globalCureResearch { get { return (float)mData.globalCureResearch; } set { mData.globalCureResearch = value; } }
	public override float globalCureResearchThisTurn { get { return (float)mData.globalCureResearchThisTurn; } set { mData.globalCureResearchThisTurn = value; } }
	public override float cureCompletePercent { get { return (float)mData.cureCompletePercent; } set { mData.cureCompletePercent = value; } }
	public override float globalAirRate { get { return (float)mData.globalAirRate; } set { mData.globalAirRate = value; } }
	public override float globalSeaRate { get { return (float)mData.globalSeaRate; } set { mData.globalSeaRate = value; } }
	public override float globalLandRate { get { return (float)mData.globalLandRate; } set { mData.globalLandRate = value; } }
	public override float globalInfectedPercent { get { return (float)mData.globalInfectedPercent; } set { mData.globalInfectedPercent = value; } }
	public override float globalZombiePercent { get { return (float)mData.globalZombiePercent; } set { mData.globalZombiePercent = value; } }
	public override float infectedPointsPotAll { get { return (float)mData.infectedPointsPotAll; } set { mData.infectedPointsPotAll = value; } }
	public override float infectedPointsPot { get { return (float)mData.infectedPointsPot; } set { mData.infectedPointsPot = value; } }
	/// <summary>
	/// Within this class, only DNA bubble clicks add to this total.
	/// </summary>
	public override int dnaPointsGained { get { return mData.dnaPointsGained; } set { mData.dnaPointsGained = value; } }
	public override float globalSeverityPlusLethality { get { return (float)mData.globalSeverityPlusLethality; } set { mData.globalSeverityPlusLethality = value; } }
	public override int natCatCounter { get { return mData.natCatCounter; } set { mData.natCatCounter = value; } }
	public override int turnNumber { get { return mData.turnNumber; } set { mData.turnNumber = value; } }
	public override float uncontrolledAttackBias { get { return (float)mData.uncontrolledAttackBias; } set { mData.uncontrolledAttackBias = value; } }
	public override int evoPointsSpent { get { return mData.evoPointsSpent; } set { mData.evoPointsSpent = value; } }
	public override int evoPointsPrevTurn { get { return mData.evoPointsPrevTurn; } set { mData.evoPointsPrevTurn = value; } }
	public override int numTurnsWithoutEvoChange { get { return mData.numTurnsWithoutEvoChange; } set { mData.numTurnsWithoutEvoChange = value; } }
	public override int evoBoost { get { return mData.evoBoost; } set { mData.evoBoost = value; } }
	public override int symptomExtraCost { get { return mData.symptomExtraCost; } set { mData.symptomExtraCost = value; } }
	public override int abilityExtraCost { get { return mData.abilityExtraCost; } set { mData.abilityExtraCost = value; } }
	public override int transmissionExtraCost { get { return mData.transmissionExtraCost; } set { mData.transmissionExtraCost = value; } }
	public override bool symptomCostIncrease { get { return mData.symptomCostIncrease; } set { mData.symptomCostIncrease = value; } }
	public override bool abilityCostIncrease { get { return mData.abilityCostIncrease; } set { mData.abilityCostIncrease = value; } }
	public override bool transmissionCostIncrease { get { return mData.transmissionCostIncrease; } set { mData.transmissionCostIncrease = value; } }
	public override float geneticDrift { get { return (float)mData.geneticDrift; } set { mData.geneticDrift = value; } }
	public override float geneticDriftMax { get { return (float)mData.geneticDriftMax; } set { mData.geneticDriftMax = value; } }
	public override int numDNABubbles { get { return mData.numDNABubbles; } set { mData.numDNABubbles = value; } }
	public override int numDNABubblesWithoutTouch { get { return mData.numDNABubblesWithoutTouch; } set { mData.numDNABubblesWithoutTouch = value; } }
	public override int numCureBubblesWithoutTouch { get { return mData.numCureBubblesWithoutTouch; } set { mData.numCureBubblesWithoutTouch = value; } }
	public override int numInfectBubblesWithoutTouch { get { return mData.numInfectBubblesWithoutTouch; } set { mData.numInfectBubblesWithoutTouch = value; } }
	public override int orangeBubbleMult { get { return mData.orangeBubbleMult; } set { mData.orangeBubbleMult = value; } }
	public override int redBubbleMult { get { return mData.redBubbleMult; } set { mData.redBubbleMult = value; } }
	public override bool blueBubbleBonusDNA { get { return mData.blueBubbleBonusDNA; } set { mData.blueBubbleBonusDNA = value; } }
	public override bool bubbleAutopress { get { return mData.bubbleAutopress; } set { mData.bubbleAutopress = value; } }
	public override bool dnaBubbleShowing { get { return mData.dnaBubbleShowing; } set { mData.dnaBubbleShowing = value; } }
	public override int symptomDevolveCost { get { return mData.symptomDevolveCost; } set { mData.symptomDevolveCost = value; } }
	public override int symptomDevolveCostIncrease { get { return mData.symptomDevolveCostIncrease; } set { mData.symptomDevolveCostIncrease = value; } }
	public override int transmissionDevolveCost { get { return mData.transmissionDevolveCost; } set { mData.transmissionDevolveCost = value; } }
	public override int transmissionDevolveCostIncrease { get { return mData.transmissionDevolveCostIncrease; } set { mData.transmissionDevolveCostIncrease = value; } }
	public override int abilityDevolveCost { get { return mData.abilityDevolveCost; } set { mData.abilityDevolveCost = value; } }
	public override int abilityDevolveCostIncrease { get { return mData.abilityDevolveCostIncrease; } set { mData.abilityDevolveCostIncrease = value; } }
	public override bool cureFlag { get { return mData.cureFlag; } set { mData.cureFlag = value; } }
	public override bool cureFlagOverride { get { return mData.cureFlagOverride; } set { mData.cureFlagOverride = value; } }
	public override bool diseaseNoticed { get { return mData.diseaseNoticed; } set { mData.diseaseNoticed = value; } }
	public override float wealthy { get { return (float)mData.wealthy; } set { mData.wealthy = value; } }
	public override float poverty { get { return (float)mData.poverty; } set { mData.poverty = value; } }
	public override float urban { get { return (float)mData.urban; } set { mData.urban = value; } }
	public override float rural { get { return (float)mData.rural; } set { mData.rural = value; } }
	public override float hot { get { return (float)mData.hot; } set { mData.hot = value; } }
	public override float cold { get { return (float)mData.cold; } set { mData.cold = value; } }
	public override float humid { get { return (float)mData.humid; } set { mData.humid = value; } }
	public override float arid { get { return (float)mData.arid; } set { mData.arid = value; } }
	public override float landTransmission { get { return (float)mData.landTransmission; } set { mData.landTransmission = value; } }
	public override float seaTransmission { get { return (float)mData.seaTransmission; } set { mData.seaTransmission = value; } }
	public override float airTransmission { get { return (float)mData.airTransmission; } set { mData.airTransmission = value; } }
	public override float corpseTransmission { get { return (float)mData.corpseTransmission; } set { mData.corpseTransmission = value; } }
	public override float mutation { get { return (float)mData.mutation; } set { mData.mutation = value; } }
	public override float mutationCounter { get { return (float)mData.mutationCounter; } set { mData.mutationCounter = value; } }
	public override float mutationTrigger { get { return (float)mData.mutationTrigger; } set { mData.mutationTrigger = value; } }
	public override bool transmissionRandomMutations { get { return mData.transmissionRandomMutations; } set { mData.transmissionRandomMutations = value; } }
	public override bool abilityRandomMutations { get { return mData.abilityRandomMutations; } set { mData.abilityRandomMutations = value; } }
	public override bool mutatedThisTurn { get { return mData.mutatedThisTurn; } set { mData.mutatedThisTurn = value; } }
	public override float nexusMinInfect { get { return (float)mData.nexusMinInfect; } set { mData.nexusMinInfect = value; } }
	public override float nexusBonusGene { get { return (float)mData.nexusBonusGene; } set { mData.nexusBonusGene = value; } }
	public override float globalInfectiousnessTopMultipler { get { return (float)mData.globalInfectiousnessTopMultipler; } set { mData.globalInfectiousnessTopMultipler = value; } }
	public override float globalInfectiousnessBottomValue { get { return (float)mData.globalInfectiousnessBottomValue; } set { mData.globalInfectiousnessBottomValue = value; } }
	public override float globalSeverityTopMultipler { get { return (float)mData.globalSeverityTopMultipler; } set { mData.globalSeverityTopMultipler = value; } }
	public override float globalSeverityBottomValue { get { return (float)mData.globalSeverityBottomValue; } set { mData.globalSeverityBottomValue = value; } }
	public override float globalLethalityTopMultipler { get { return (float)mData.globalLethalityTopMultipler; } set { mData.globalLethalityTopMultipler = value; } }
	public override float globalLethalityBottomValue { get { return (float)mData.globalLethalityBottomValue; } set { mData.globalLethalityBottomValue = value; } }
	public override float cureRequirementBaseMultipler { get { return (float)mData.cureRequirementBaseMultipler; } set { mData.cureRequirementBaseMultipler = value; } }
	public override float infectedPointsPotChange { get { return (float)mData.infectedPointsPotChange; } set { mData.infectedPointsPotChange = value; } }
	public override int difficulty { get { return mData.difficulty; } set { mData.difficulty = value; } }
	public override float difficultyVariable { get { return (float)mData.difficultyVariable; } set { mData.difficultyVariable = value; } }
	public override bool zday { get { return mData.zday; } set { mData.zday = value; } }
	public override bool zdayDone { get { return mData.zdayDone; } set { mData.zdayDone = value; } }
	public override bool firstFortSelected { get { return mData.firstFortSelected; } set { mData.firstFortSelected = value; } }
	public override int zdayCounter { get { return mData.zdayCounter; } set { mData.zdayCounter = value; } }
	public override int zombieDecreaseTurnCount { get { return mData.zombieDecreaseTurnCount; } set { mData.zombieDecreaseTurnCount = value; } }
	public override int zdayLength { get { return mData.zdayLength; } set { mData.zdayLength = value; } }
	public override int daysUntilMinifortPlaneSpawn { get { return mData.daysUntilMinifortPlaneSpawn; } set { mData.daysUntilMinifortPlaneSpawn = value; } }
	public override int fortSelectionDay { get { return mData.fortSelectionDay; } set { mData.fortSelectionDay = value; } }
	public override int numAliveForts { get { return mData.numAliveForts; } set { mData.numAliveForts = value; } }
	public override float zdayDead { get { return (float)mData.zdayDead; } set { mData.zdayDead = value; } }
	public override float zdayInfected { get { return (float)mData.zdayInfected; } set { mData.zdayInfected = value; } }
	public override float zombieConversionMod { get { return (float)mData.zombieConversionMod; } set { mData.zombieConversionMod = value; } }
	public override float zombieCombatStrength { get { return (float)mData.zombieCombatStrength; } set { mData.zombieCombatStrength = value; } }
	public override float humanCombatStrength { get { return (float)mData.humanCombatStrength; } set { mData.humanCombatStrength = value; } }
	public override float zombieDecay { get { return (float)mData.zombieDecay; } set { mData.zombieDecay = value; } }
	public override float zombieInfect { get { return (float)mData.zombieInfect; } set { mData.zombieInfect = value; } }
	public override float zombieDecayTechMultiplier { get { return (float)mData.zombieDecayTechMultiplier; } set { mData.zombieDecayTechMultiplier = value; } }
	public override float globalZombieDecayMultiplier { get { return (float)mData.globalZombieDecayMultiplier; } set { mData.globalZombieDecayMultiplier = value; } }
	public override float hiZombifiedPopulation { get { return (float)mData.hiZombifiedPopulation; } set { mData.hiZombifiedPopulation = value; } }
	public override float fortDifficultyModifier { get { return (float)mData.fortDifficultyModifier; } set { mData.fortDifficultyModifier = value; } }
	public override float globalDecayChance { get { return (float)mData.globalDecayChance; } set { mData.globalDecayChance = value; } }
	public override float globalBattleVictoryCount { get { return (float)mData.globalBattleVictoryCount; } set { mData.globalBattleVictoryCount = value; } }
	public override bool hotDecayFlag { get { return mData.hotDecayFlag; } set { mData.hotDecayFlag = value; } }
	public override int _ep2 { get { return mData._ep2; } set { mData._ep2 = value; } }
	public override float hordeSpeed { get { return (float)mData.hordeSpeed; } set { mData.hordeSpeed = value; } }
	public override float hordeSize { get { return (float)mData.hordeSize; } set { mData.hordeSize = value; } }
	public override float reanimateSize { get { return (float)mData.reanimateSize; } set { mData.reanimateSize = value; } }
	public override float hordeWaterSpeed { get { return (float)mData.hordeWaterSpeed; } set { mData.hordeWaterSpeed = value; } }
	public override float reanimateZombieCombatStrengthMod { get { return (float)mData.reanimateZombieCombatStrengthMod; } set { mData.reanimateZombieCombatStrengthMod = value; } }
	public override float wimpFlag { get { return (float)mData.wimpFlag; } set { mData.wimpFlag = value; } }
	public override int aaCostModifier { get { return mData.aaCostModifier; } set { mData.aaCostModifier = value; } }
	public override bool zombieWin { get { return mData.zombieWin; } set { mData.zombieWin = value; } }
	public override bool zombieLoss { get { return mData.zombieLoss; } set { mData.zombieLoss = value; } }
	public override bool isSpeedRun { get { return mData.isSpeedRun; } set { mData.isSpeedRun = value; } }
	public override bool showExtraPopups { get { return mData.showExtraPopups; } set { mData.showExtraPopups = value; } }
	public override float wormPlaneChance { get { return (float)mData.wormPlaneChance; } set { mData.wormPlaneChance = value; } }
	public override int wormBubbleLastDay { get { return mData.wormBubbleLastDay; } set { mData.wormBubbleLastDay = value; } }
	public override int numWormBubblesWithoutTouch { get { return mData.numWormBubblesWithoutTouch; } set { mData.numWormBubblesWithoutTouch = value; } }
	public override int daysToGameWin { get { return mData.daysToGameWin; } set { mData.daysToGameWin = value; } }
	public override int wormBubbleHiddenStatus { get { return mData.wormBubbleHiddenStatus; } set { mData.wormBubbleHiddenStatus = value; } }
	/// <summary>
	/// The long counters pass through unchanged, with no float cast.
	/// </summary>
	public override long totalInfected { get { return mData.totalInfected; } set { mData.totalInfected = value; } }
	public override long totalControlledInfected { get { return mData.totalControlledInfected; } set { mData.totalControlledInfected = value; } }
	public override long totalDead { get { return mData.totalDead; } set { mData.totalDead = value; } }
	public override long totalKilled { get { return mData.totalKilled; } set { mData.totalKilled = value; } }
	public override long totalZombie { get { return mData.totalZombie; } set { mData.totalZombie = value; } }
	public override long totalHealthy { get { return mData.totalHealthy; } set { mData.totalHealthy = value; } }
	public override long totalUninfected { get { return mData.totalUninfected; } set { mData.totalUninfected = value; } }
	public override long infectedThisTurn { get { return mData.infectedThisTurn; } set { mData.infectedThisTurn = value; } }
	public override long deadThisTurn { get { return mData.deadThisTurn; } set { mData.deadThisTurn = value; } }
	public override long zombiesThisTurn { get { return mData.zombiesThisTurn; } set { mData.zombiesThisTurn = value; } }
	public override long infectedApesThisTurn { get { return mData.infectedApesThisTurn; } set { mData.infectedApesThisTurn = value; } }
	public override double averageInfected { get { return mData.averageInfected; } set { mData.averageInfected = value; } }
	public override double averageDead { get { return mData.averageDead; } set { mData.averageDead = value; } }
	public override float globalPriority { get { return (float)mData.globalPriority; } set { mData.globalPriority = value; } }
	public override float globalAwareness { get { return (float)mData.globalAwareness; } set { mData.globalAwareness = value; } }
	public override float cureResearchAllocationAverage { get { return (float)mData.cureResearchAllocationAverage; } set { mData.cureResearchAllocationAverage = value; } }
	public override float publicOrderAverage { get { return (float)mData.publicOrderAverage; } set { mData.publicOrderAverage = value; } }
	public override float bonusPriority { get { return (float)mData.bonusPriority; } set { mData.bonusPriority = value; } }
	public override int priorityCounter { get { return mData.priorityCounter; } set { mData.priorityCounter = value; } }
	public override int recentEventCounter { get { return mData.recentEventCounter; } set { mData.recentEventCounter = value; } }
	public override float globalDeadPercent { get { return (float)mData.globalDeadPercent; } set { mData.globalDeadPercent = value; } }
	public override float globalHealthyPercent { get { return (float)mData.globalHealthyPercent; } set { mData.globalHealthyPercent = value; } }
	public override float globalUninfectedPercent { get { return (float)mData.globalUninfectedPercent; } set { mData.globalUninfectedPercent = value; } }
	public override float globalKilledPercent { get { return (float)mData.globalKilledPercent; } set { mData.globalKilledPercent = value; } }
	public override float globalDeadPriority { get { return (float)mData.globalDeadPriority; } set { mData.globalDeadPriority = value; } }
	public override float researchFocusPriority { get { return (float)mData.researchFocusPriority; } set { mData.researchFocusPriority = value; } }
	public override float researchFocusMod { get { return (float)mData.researchFocusMod; } set { mData.researchFocusMod = value; } }
	public override int infectedCountryCount { get { return mData.infectedCountryCount; } set { mData.infectedCountryCount = value; } }
	public override int uninfectedCountryCount { get { return mData.uninfectedCountryCount; } set { mData.uninfectedCountryCount = value; } }
	public override int lethalityDelayTurns { get { return mData.lethalityDelayTurns; } set { mData.lethalityDelayTurns = value; } }
	/// <summary>
	/// Besides storing the value, this setter copies it into World.instance whenever a world
	/// exists, so the two counts stay equal. A set made before the world exists changes only mData.
	/// </summary>
	public override int turnsUntilGameEnd { get { return mData.turnsUntilGameEnd; } set { mData.turnsUntilGameEnd = value; if (World.instance != null) World.instance.turnsUntilGameEnd = value; } }
	public override int totalFlaskBroken { get { return mData.totalFlaskBroken; } set { mData.totalFlaskBroken = value; } }
	public override int totalFlaskResearched { get { return mData.totalFlaskResearched; } set { mData.totalFlaskResearched = value; } }
	public override int totalFlaskEmpty { get { return mData.totalFlaskEmpty; } set { mData.totalFlaskEmpty = value; } }
	public override EDiseaseType diseaseType { get { return mData.diseaseType; } set { mData.diseaseType = value; } }
	public override float zombieTechMummy { get { return (float)mData.zombieTechMummy; } set { mData.zombieTechMummy = value; } }
	public override int _t2 { get { return mData._t2; } set { mData._t2 = value; } }
	public override bool isScenario { get { return mData.isScenario; } set { mData.isScenario = value; } }
	public override int numCheats { get { return mData.numCheats; } set { mData.numCheats = value; } }
	/// <summary>
	/// Initialise logs an error for any non-zero value but leaves it in place.
	/// </summary>
	public override int cheatFlags { get { return mData.cheatFlags; } set { mData.cheatFlags = value; } }
	public override int countryOrigin { get { return mData.countryOrigin; } set { mData.countryOrigin = value; } }
	public override float populationImmunity { get { return (float)mData.populationImmunity; } set { mData.populationImmunity = value; } }
	public override float apeTotalHealthy { get { return (float)mData.apeTotalHealthy; } set { mData.apeTotalHealthy = value; } }
	public override float apeTotalInfected { get { return (float)mData.apeTotalInfected; } set { mData.apeTotalInfected = value; } }
	public override float apeTotalDead { get { return (float)mData.apeTotalDead; } set { mData.apeTotalDead = value; } }
	public override float apeTotalAliveGlobal { get { return (float)mData.apeTotalAliveGlobal; } set { mData.apeTotalAliveGlobal = value; } }
	public override float apeTotalHealthyPercent { get { return (float)mData.apeTotalHealthyPercent; } set { mData.apeTotalHealthyPercent = value; } }
	public override float apeTotalInfectedPercent { get { return (float)mData.apeTotalInfectedPercent; } set { mData.apeTotalInfectedPercent = value; } }
	public override float apeTotalDeadPercent { get { return (float)mData.apeTotalDeadPercent; } set { mData.apeTotalDeadPercent = value; } }
	public override float apeXSpeciesInfectiousness { get { return (float)mData.apeXSpeciesInfectiousness; } set { mData.apeXSpeciesInfectiousness = value; } }
	public override float apeInfectiousness { get { return (float)mData.apeInfectiousness; } set { mData.apeInfectiousness = value; } }
	public override float apeRescueAbility { get { return (float)mData.apeRescueAbility; } set { mData.apeRescueAbility = value; } }
	public override float apeStrength { get { return (float)mData.apeStrength; } set { mData.apeStrength = value; } }
	public override float apeLethality { get { return (float)mData.apeLethality; } set { mData.apeLethality = value; } }
	public override float apeIntelligence { get { return (float)mData.apeIntelligence; } set { mData.apeIntelligence = value; } }
	public override float apeSurvival { get { return (float)mData.apeSurvival; } set { mData.apeSurvival = value; } }
	public override float apeSpeed { get { return (float)mData.apeSpeed; } set { mData.apeSpeed = value; } }
	public override float changeToHumanImmunity { get { return (float)mData.changeToHumanImmunity; } set { mData.changeToHumanImmunity = value; } }
	public override long apeHordeStash { get { return mData.apeHordeStash; } set { mData.apeHordeStash = value; } }
	public override float apeHordeSpeed { get { return (float)mData.apeHordeSpeed; } set { mData.apeHordeSpeed = value; } }
	public override int daysSinceGlobalDrone { get { return mData.daysSinceGlobalDrone; } set { mData.daysSinceGlobalDrone = value; } }
	public override float apePriorityLevelGlobal { get { return (float)mData.apePriorityLevelGlobal; } set { mData.apePriorityLevelGlobal = value; } }
	public override float migrationCountryDistanceMax { get { return (float)mData.migrationCountryDistanceMax; } set { mData.migrationCountryDistanceMax = value; } }
	public override float migrationDistanceWaterMod { get { return (float)mData.migrationDistanceWaterMod; } set { mData.migrationDistanceWaterMod = value; } }
	public override float migrationDistanceLandMod { get { return (float)mData.migrationDistanceLandMod; } set { mData.migrationDistanceLandMod = value; } }
	public override int apeNoticed { get { return mData.apeNoticed; } set { mData.apeNoticed = value; } }
	public override int intelligentApeNoticed { get { return mData.intelligentApeNoticed; } set { mData.intelligentApeNoticed = value; } }
	public override int apeTotalLabs { get { return mData.apeTotalLabs; } set { mData.apeTotalLabs = value; } }
	public override int apeMaxLabs { get { return mData.apeMaxLabs; } set { mData.apeMaxLabs = value; } }
	public override int apeTotalColonies { get { return mData.apeTotalColonies; } set { mData.apeTotalColonies = value; } }
	public override int apeMaxColonies { get { return mData.apeMaxColonies; } set { mData.apeMaxColonies = value; } }
	public override int apeDaysSinceLastColonyBubble { get { return mData.apeDaysSinceLastColonyBubble; } set { mData.apeDaysSinceLastColonyBubble = value; } }
	public override int apeColonyChance { get { return mData.apeColonyChance; } set { mData.apeColonyChance = value; } }
	public override int apeNumCreateColonyAAUsed { get { return mData.apeNumCreateColonyAAUsed; } set { mData.apeNumCreateColonyAAUsed = value; } }
	public override float labBaseResearch { get { return (float)mData.labBaseResearch; } set { mData.labBaseResearch = value; } }
	public override int labCounter { get { return mData.labCounter; } set { mData.labCounter = value; } }
	public override int labSpawnThreshold { get { return mData.labSpawnThreshold; } set { mData.labSpawnThreshold = value; } }
	public override float apeBonusPriorityGlobal { get { return (float)mData.apeBonusPriorityGlobal; } set { mData.apeBonusPriorityGlobal = value; } }
	public override int labDayCounter { get { return mData.labDayCounter; } set { mData.labDayCounter = value; } }
	public override int apeTotalDestroyedLabs { get { return mData.apeTotalDestroyedLabs; } set { mData.apeTotalDestroyedLabs = value; } }
	public override int apeEscapeFlag { get { return mData.apeEscapeFlag; } set { mData.apeEscapeFlag = value; } }
	public override int genSysWorking { get { return mData.genSysWorking; } set { mData.genSysWorking = value; } }
	public override int simianNarrativePath { get { return mData.simianNarrativePath; } set { mData.simianNarrativePath = value; } }
	public override float colonyDNABoost { get { return (float)mData.colonyDNABoost; } set { mData.colonyDNABoost = value; } }
	public override float colonyInfectionBoost { get { return (float)mData.colonyInfectionBoost; } set { mData.colonyInfectionBoost = value; } }
	public override int droneAttackFlag { get { return mData.droneAttackFlag; } set { mData.droneAttackFlag = value; } }
	public override int apeHumanResponse { get { return mData.apeHumanResponse; } set { mData.apeHumanResponse = value; } }
	public override int apeColonyBonusPoints { get { return mData.apeColonyBonusPoints; } set { mData.apeColonyBonusPoints = value; } }
	public override int apeSlowDeathFlag { get { return mData.apeSlowDeathFlag; } set { mData.apeSlowDeathFlag = value; } }
	public override int apeInfectiousnessBonusFlag { get { return mData.apeInfectiousnessBonusFlag; } set { mData.apeInfectiousnessBonusFlag = value; } }
	public override int labDestroyDnaFlag { get { return mData.labDestroyDnaFlag; } set { mData.labDestroyDnaFlag = value; } }
	public override int reducedLabResearchFlag { get { return mData.reducedLabResearchFlag; } set { mData.reducedLabResearchFlag = value; } }
	public override int droneThreshold { get { return mData.droneThreshold; } set { mData.droneThreshold = value; } }
	public override long apeTotalPopulation { get { return mData.apeTotalPopulation; } set { mData.apeTotalPopulation = value; } }
	public override int noIdeaFlag { get { return mData.noIdeaFlag; } set { mData.noIdeaFlag = value; } }
	public override float sporeCounter { get { return (float)mData.sporeCounter; } set { mData.sporeCounter = value; } }
	public override float decayPercentReduction { get { return (float)mData.decayPercentReduction; } set { mData.decayPercentReduction = value; } }
	public override float geneCompressionCounter { get { return (float)mData.geneCompressionCounter; } set { mData.geneCompressionCounter = value; } }
	public override float nucleicAcidFlag { get { return (float)mData.nucleicAcidFlag; } set { mData.nucleicAcidFlag = value; } }
	public override float replicationOverloadFlag { get { return (float)mData.replicationOverloadFlag; } set { mData.replicationOverloadFlag = value; } }
	public override float interceptorOverloadFlag { get { return (float)mData.interceptorOverloadFlag; } set { mData.interceptorOverloadFlag = value; } }
	public override float apeIntelligenceFlag { get { return (float)mData.apeIntelligenceFlag; } set { mData.apeIntelligenceFlag = value; } }
	public override float recomputePathsFlag { get { return (float)mData.recomputePathsFlag; } set { mData.recomputePathsFlag = value; } }
	public override int transcendenceFlag { get { return mData.transcendenceFlag; } set { mData.transcendenceFlag = value; } }
	
	public override int trojanInfectiousness { get { return mData.trojanInfectiousness; } set { mData.trojanInfectiousness = value; } }
	public override int trojanLethality { get { return mData.trojanLethality; } set { mData.trojanLethality = value; } }
	/// <summary>
	/// Stored as an integer scaled by 10000, so only four decimal places survive. For example,
	/// setting 0.123456 stores RoundToInt(1234.56) = 1235 and reads back as 0.1235.
	/// </summary>
	public override float trojanPublicOrder { get { return mData.trojanPublicOrder / 10000f; } set { mData.trojanPublicOrder = Mathf.RoundToInt(value * 10000f); } }
	public override int trojanDna { get { return mData.trojanDna; } set { mData.trojanDna = value; } }
	public override int trojanInfected { get { return mData.trojanInfected; } set { mData.trojanInfected = value; } }

	public override int migrationCounter { get { return mData.migrationCounter; } set { mData.migrationCounter = value; } }

	/// <summary>
	/// These six income values are not overrides; they exist only on this class. The parasite
	/// branch of GameUpdate reads the opponent's corpseIncomeTurnDNA.
	/// </summary>
	public float incomeRemainder { get { return (float)mData.incomeRemainder; } set { mData.incomeRemainder = value; } }
	public float infectedIncome { get { return (float)mData.infectedIncome; } set { mData.infectedIncome = value; } }
	public float infectedIncomeTurnDNA { get { return (float)mData.infectedIncomeTurnDNA; } set { mData.infectedIncomeTurnDNA = value; } }
	public float corpseIncome { get { return (float)mData.corpseIncome; } set { mData.corpseIncome = value; } }
	public float corpseIncomeTurnDNA { get { return (float)mData.corpseIncomeTurnDNA; } set { mData.corpseIncomeTurnDNA = value; } }
	public float corpseIncomeMultiplier { get { return (float)mData.corpseIncomeMultiplier; } set { mData.corpseIncomeMultiplier = value; } }

	/// <summary>
	/// The scenario name is kept on the object, not in mData.
	/// </summary>
	private string _scenario;
	/// <summary>
	/// Setting a scenario also derives isScenario: any non-empty name makes it true, and null or ""
	/// makes it false. A value written straight to isScenario is therefore overwritten the next
	/// time scenario is set.
	/// </summary>
	public override string scenario { get { return _scenario; } set { _scenario = value; mData.isScenario = !string.IsNullOrEmpty(_scenario); } }
	/// <summary>
	/// Write-only overrides. Each one stores the country through the base setter and also records
	/// its countryNumber in mData, or -1 when the value is null.
	/// </summary>
	public override Country nexus { set { base.nexus = value; if (value == null) mData.nexusCountryNumber = -1; else mData.nexusCountryNumber = value.countryNumber; } }
	public override Country superCureCountry { set { base.superCureCountry = value; if (value == null) mData.superCureCountryNumber = -1; else mData.superCureCountryNumber = value.countryNumber; } }

	public string diseaseTypeGui;

	/// <summary>
	/// GameUpdate recomputes these four values at the end of every turn from the attack and defence
	/// values, so anything written through their setters lasts only until the next update.
	/// </summary>
	public float relativeInfection { get; set; }
	public float controlInfection { get; set; }
	public float relativeLethality { get; set; }
	public float controlLethality { get; set; }
	/// <summary>
	/// Attack and modifier values start at 1 and 0 in the constructor. They grow or shrink through
	/// genes, BIO_WEAPON rolls and tech evolve or devolve, and the opponent reads the
	/// Control*Defence values when it works out its own control multipliers.
	/// </summary>
	public float NonControlInfectMod { get; set; }
	public float NonControlInfectAttack { get; set; }
	public float ControlInfectDefence { get; set; }
	public float NonControlLethalMod { get; set; }
	public float NonControlLethalAttack { get; set; }
	public float ControlLethalDefence { get; set; }
	/// <summary>
	/// Nexus DNA modifiers summed from genes. A NEXUS_FOUND click adds this disease's YouSmash
	/// value plus the opponent's OpponentSmash value, and a NEXUS_DNA click adds the bubble value.
	/// </summary>
	public int nexusYouSmashDnaModifier;
	public int nexusOpponentSmashDnaModifier;
	public int nexusBubbleDnaModifier;
	public float nexusBonusTimeModifier;
	public int currentScore;
	public int spentPoints;
	public double totalAccumilatedPoints;
	/// <summary>
	/// Set to 1 or 0 by ApplyEvolveTech according to the sign of the tech's change, and set the
	/// other way by ApplyDeEvolveTech.
	/// </summary>
	public int spontaneousInfectionFlag;
	/// <summary>
	/// Both flags are changed by the opponent's tech evolves. NexusSmashedFlag is also set to 1
	/// when the opponent clicks NEXUS_FOUND on the country that holds this disease's nexus.
	/// </summary>
	public float DominationFlag;
	public float NexusSmashedFlag;
	public bool timeoutRandomPick;
	public bool randomStartLocation;

	/// <summary>
	/// The DiseaseTurn at which GameUpdate next grants a free evo point. It starts at 0, so the
	/// first update moves it forward at once, but no point is granted on turn 0.
	/// </summary>
	private int regularIncomeTarget;

	/// <summary>
	/// Fractional parasite DNA carried from turn to turn until a whole point can be paid out.
	/// </summary>
	private float parasiteCorpseIncomeTurnDNAAcc;

	/// <summary>
	/// immuneShockCounterMax is the base of the nuke countdown that GameUpdate starts whenever
	/// nukeTimer is negative.
	/// </summary>
	public int unscheduledCounterMax = 14;
	public int immuneShockCounterMax = 14;
	public int benignCounterMax = 35;

	public MPDisease()
	{
		// A fresh record. Every default below is written into it before Initialise passes it to
		// the library.
		mData = new MPDiseaseData();

		mData.cureRequirementBase = 25000000.0;
		mData.cureBaseMultiplier = 1;
		mData.geneticDriftMax = 1;
		mData.nexusMinInfect = 8;
		mData.nexusBonusGene = 5;
		mData.globalInfectiousnessTopMultipler = 0.1f;
		mData.globalInfectiousnessBottomValue = 1.0f;
		mData.globalSeverityTopMultipler = 0.1f;
		mData.globalSeverityBottomValue = 1.0f;
		mData.globalLethalityTopMultipler = 0.05f;
		mData.globalLethalityBottomValue = 0.4f;
		mData.cureRequirementBaseMultipler = 1.45f;
		mData.infectedPointsPotChange = 5;
		mData.symptomCostIncrease = true;
		mData.abilityCostIncrease = true;
		mData.transmissionCostIncrease = true;
		mData.zdayDead = 0.0000001f;
		mData.zombieConversionMod = 0.69f;
		mData.zombieDecay = 0.003f;
		mData.zombieInfect = 0.001f;
		mData.zombieDecayTechMultiplier = 1.0f;
		mData.globalZombieDecayMultiplier = 1.0f;
		mData.hordeSpeed = 3.5f;
		mData.hordeSize = 7;
		mData.reanimateSize = 0.035f;
		mData.hordeWaterSpeed = 0.25f;
		mData.turnsUntilGameEnd = 100;
		mData.lethalityDelayTurns = -1;
		mData.mutationTrigger = 60;
		// int.MaxValue puts these day counts at the largest int until something else sets them.
		mData.daysUntilMinifortPlaneSpawn = int.MaxValue;
		mData.daysToGameWin = int.MaxValue;
		mData.showExtraPopups = true;
		mData.numCheats = 0;
		mData.cheatFlags = 0;
		mData.countryOrigin = 0;
		mData.apeXSpeciesInfectiousness = 0.0f;
		mData.apeInfectiousness = 0.0f;
		mData.apeRescueAbility = 1.0f;
		mData.apeMaxLabs = 3;
		mData.apeMaxColonies = 2;
		mData.apeDaysSinceLastColonyBubble = 0;
		mData.apeColonyChance = 0;
		mData.labBaseResearch = 25000.0;
		mData.migrationDistanceLandMod = 1.0;
		mData.migrationDistanceWaterMod = 1.0;
		mData.migrationCountryDistanceMax = 0;
		mData.apeHordeSpeed = 2;
		mData.apeStrength = 1;
		mData.droneThreshold = 350;
		mData.noIdeaFlag = 0;

		mData.sporeCounter = 0;
		mData.decayPercentReduction = 0;
		mData.geneCompressionCounter = 0;
		mData.nucleicAcidFlag = 0;
		mData.replicationOverloadFlag = 0;
		mData.interceptorOverloadFlag = 0;
		mData.apeIntelligenceFlag = 0;
		mData.recomputePathsFlag = 0;
		mData.transcendenceFlag = 0;

		NonControlInfectMod = 1;
		NonControlInfectAttack = 0;
		ControlInfectDefence = 0;
		NonControlLethalMod = 1;
		NonControlLethalAttack = 0;
		ControlLethalDefence = 0;
		// MP MODIFIERS
		nexusBubbleDnaModifier = 0;
		nexusYouSmashDnaModifier = 0;
		nexusOpponentSmashDnaModifier = 0;
		// MP MODIFIERS
		tARandomMutations = false;
		// The evolve cost multiplier starts at 1 because ApplyGene multiplies genes into it; a
		// start of 0 would keep it at 0.
		evolveCostMultiplier = 1;
		nexusVisibility = false;
		corpseIncomeMultiplier = 0;

		NexusSmashedFlag = 0;
		accumulatedInfections = 0;
		accumulatedCures = 0;
		accumulatedZombies = 0;
		accumulatedIntelligentApes = 0;
		bubblesPopped = 0;
		nuclearCountryChosen = false;
		nukeArmed = false;
		nukeTimer = 0;

		// A negative tick tells the fungus branch of GameUpdate to draw a new countdown. The 999
		// start matches the cap that GameUpdate applies to the turns-since-release counter.
		fungusSporeTick = -1;
		turnsSinceFungusSporeReleased = 999;
		parasiteCorpseIncomeTurnDNA = 0;
		parasiteSeverityIncBuffer = 0;
		parasiteTotalSeverityFromOther = 0;

		// Holds techs evolved before the library has a pointer for mData; EvolveTech adds to it
		// instead of applying the tech.
		preload = new List<Technology>();
	}

	public override void Initialise()
	{
		// The type's starting values and traits (Disease.Initialise), then the library's.
		base.Initialise();
		// The base type's setup runs first, and then the record goes to the library.
		MPDiseaseExternal.DiseaseInitialise(mData);
		// These are set after both calls, so the value 2 is in place when Initialise returns,
		// whatever the earlier calls wrote to these fields.
		transmissionDevolveCostIncrease = 2;
		symptomDevolveCostIncrease = 2;
		abilityDevolveCostIncrease = 2;
		if(cheatFlags != 0)
		{
			Debug.LogError("Attempted to create MP disease with cheat flags: " + cheatFlags + " - not supported");
		}
	}

	/// <summary>
	/// One disease turn. Several steps depend on the order: cureFlag is saved before the library
	/// update, infectedCountries is rebuilt only after the bubble step (so that step sees last
	/// turn's list), and the combat and research values use the opponent's state as it stands at
	/// that point of the turn.
	/// </summary>
	public override void GameUpdate()
	{
		mData.mutatedThisTurn = false;
		// mutatedThisTurn is cleared before Mutate runs, so afterwards it reflects only this turn.
		Mutate();
		World globalWorld = World.instance;
		// Copies the world's ape population into the record before the library update reads the
		// record.
		mData.apeTotalPopulation = globalWorld.apeTotalPopulation;
		//TECH
		if (mData.evoPointsPrevTurn == evoPoints)
		{
			mData.numTurnsWithoutEvoChange++;
		}

		mData.evoPointsPrevTurn = evoPoints;

		// On every third turn (0, 3, 6 and so on) evoBoost rises by one. Clicking a DNA or nexus
		// icon resets it to 0, and it raises the DNA bubble chance below.
		if (globalWorld.DiseaseTurn % 3 == 0)
		{
			mData.evoBoost++;
		}

		// Regular income. When the turn reaches the target, the target moves forward by IntRand(7,
		// 14) and one point is written straight to mData, so no replay log entry is made. For
		// example, a target of 0 on turn 0 moves to, say, 9 with no point paid; on turn 9 it moves
		// again and one point is paid.
		if (globalWorld.DiseaseTurn >= regularIncomeTarget)
		{
			regularIncomeTarget += ModelUtils.IntRand(7, 14);
			// Turn 0 only schedules the first target and pays nothing.
			if (globalWorld.DiseaseTurn > 0)
				mData.evoPoints += 1;
		}
		
		// Drains increments queued by the opponent's tech evolves. Each queued step adds
		// IntRand(0, 2) to globalSeverityMax and records the same amount in
		// parasiteTotalSeverityFromOther.
		while (parasiteSeverityIncBuffer > 0)
		{
			int add = ModelUtils.IntRand(0, 2);
			globalSeverityMax += add;
			parasiteTotalSeverityFromOther += add;
			parasiteSeverityIncBuffer--;
		}


		// A DNA bubble can appear only when last turn's infectedCountries list is non-empty, the
		// turn is past 10, at least one turn has passed with no change in evo points, and no DNA
		// bubble is already showing.
		if (infectedCountries.Count > 0 && globalWorld.DiseaseTurn > 10 && mData.numTurnsWithoutEvoChange > 0)
		{
			if (dnaBubbleShowing == false)
			{
				bool shouldShowBubble = false;
				if (diseaseType != EDiseaseType.NEURAX)
				{
					// The roll is compared with (10 - bubbles shown so far) + evoBoost +
					// cureCompletePercent * 10. For example, with 2 bubbles so far, evoBoost 4 and
					// cureCompletePercent 0.5, the roll must fall below 8 + 4 + 5 = 17. Each
					// bubble shown lowers later chances, while cure progress and turns without a
					// click raise them.
					shouldShowBubble = ModelUtils.IntRand(1, 100) < (10 - mData.numDNABubbles) + mData.evoBoost + mData.cureCompletePercent * 10;
				}
				else if (globalWorld.DiseaseTurn - mData.wormBubbleLastDay > 25)
				{
					shouldShowBubble = ModelUtils.IntRand(1, 100) < (10 - mData.numDNABubbles) + mData.evoBoost + mData.cureCompletePercent * 10;
				}

				if(shouldShowBubble)
				{
					mData.numDNABubbles++;
					mData.numDNABubblesWithoutTouch++;
					mData.dnaBubbleShowing = true;
					// The icon goes to a random infected country. Unity's integer Random.Range
					// excludes its upper bound, so the index always falls inside the list.
					globalWorld.AddBonusIcon(new BonusIcon(this, infectedCountries[UnityEngine.Random.Range(0, infectedCountries.Count)], BonusIcon.EBonusIconType.DNA));
				}
			}
		}

		if(diseaseType == MPDisease.EDiseaseType.BIO_WEAPON)
		{
			// Only a roll of 0 passes, and it raises this disease's lethality cap and both of its
			// non-control attack values.
			if (ModelUtils.IntRand(0, 11) < 1)
			{
				globalLethalityMax += 0.7f;
				NonControlInfectAttack += 0.11f;
				NonControlLethalAttack += 0.065f;
			}
		}

		// Saved before the library update so that a change of cureFlag to true during this turn
		// can be detected further down.
		bool prevCureFlag = cureFlag;
		MPDiseaseExternal.DiseaseUpdate(mData, World.instance.totalPopulation);

		// The opponent is whichever of disease 0 and disease 1 is not this one. The cast requires
		// both diseases to be MPDisease.
		MPDisease otherDisease = (MPDisease)(World.instance.GetDisease(0) == this ? World.instance.GetDisease(1) : World.instance.GetDisease(0));

		//Set the research allocation value for the disease
		researchFocusPriority = globalPriority + globalDeadPriority - (otherDisease.globalPriority + otherDisease.globalDeadPriority);
		// The difference between this disease's priority sums and the opponent's is mapped to a
		// step value. For example, 60 gives 0.99, 25 gives 0.45, 0 gives 0 and -30 gives -0.45. A
		// value exactly on a boundary drops to the lower band, so exactly 50 gives 0.45. A
		// positive result also raises the benign_mimic cost in GetActiveAbilityCost.
		if(researchFocusPriority > 50)
		{
			researchFocusMod = 0.99f;
		}
		else if(researchFocusPriority > 20)
		{
			researchFocusMod = 0.45f;
		}
		else if(researchFocusPriority > 10)
		{
			researchFocusMod = 0.2f;
		}
		else if(researchFocusPriority > -10)
		{
			researchFocusMod = 0;
		}
		else if(researchFocusPriority > -20)
		{
			researchFocusMod = -0.2f;
		}
		else if(researchFocusPriority > -50)
		{
			researchFocusMod = -0.45f;
		}
		else
		{
			researchFocusMod = -0.99f;
		}

		//LOCAL
		infectedCountries = new List<Country>();
		// infectedCountries is rebuilt from scratch. Every country's LocalDisease for this disease
		// is updated in world order, and a country is kept when it still has any infected after
		// its update.
		for (int i = 0; i < globalWorld.countries.Count; ++i)
		{
			Country c = globalWorld.countries[i];
			LocalDisease ld = GetLocalDisease(c);
			ld.GameUpdate();
			if (ld.allInfected > 0)
			{
				infectedCountries.Add(c);
			}
		}
		mData.infectedCountryCount = infectedCountries.Count;
		// The uninfected count is derived, so the two counts always add up to the world's country
		// total.
		mData.uninfectedCountryCount = World.instance.countries.Count - mData.infectedCountryCount;

		// Sums controlledInfected over every local disease in every country, including entries
		// that belong to the opponent, and passes the total to the post-local library update.
		long numExtraInfecteds = 0;
		for (int i = 0; i < globalWorld.countries.Count; ++i)
		{
			Country kCountry = globalWorld.countries[i];

			//FIND LOCAL DISEASE
			for (int j = 0; j < kCountry.localDiseases.Count; ++j)
			{
				LocalDisease pLocalDisease = kCountry.localDiseases[j];
				numExtraInfecteds += pLocalDisease.controlledInfected;
			}
		}

		//Calculate Fungus spread chance per turn - occurs even off screen
		if (diseaseType == EDiseaseType.FUNGUS)
		{
			// Counts up one per fungus turn and stops at 999.
			turnsSinceFungusSporeReleased = Mathf.Min(turnsSinceFungusSporeReleased + 1, 999);

			// A negative tick means no countdown is running, so a new one of IntRand(15, 35) turns
			// is drawn.
			if (fungusSporeTick < 0)
			{
				//~15 to 35 turns each time
				fungusSporeTick = ModelUtils.IntRand(15, 35);
			}

			// When the countdown reaches zero, the spore goes to a random country where this
			// disease has no infected: IntRand(50, 2000) people are transferred and a spread wave
			// is shown there. The countdown is then redrawn. If every country is already infected,
			// the tick is set to 9999, which puts the next check far away.
			if (fungusSporeTick == 0)
			{
				List<Country> eligibleCountries = new List<Country>();
				for(int i = 0; i < globalWorld.countries.Count; ++i)
				{
					if(globalWorld.countries[i].GetLocalDisease(this).allInfected <= 0)
					{
						eligibleCountries.Add(globalWorld.countries[i]);
					}
				}

				if(eligibleCountries.Count > 0)
				{
					MPCountry randCountry = (MPCountry)eligibleCountries[ModelUtils.IntRand(0, eligibleCountries.Count - 1)];
					randCountry.TransferInfected(ModelUtils.IntRand(50, 2000), this);

					// The spread wave is added to the country view whether or not that country is
					// on screen.
					CountryView randCountryView = CInterfaceManager.instance.GetCountryView(randCountry.id);
					randCountryView.AddSpreadWave(randCountryView.GetRandomPositionInsideCountry(), id);

					fungusSporeTick = ModelUtils.IntRand(15, 35);
					turnsSinceFungusSporeReleased = 0;
				}
				else
				{
					//no need to check anymore
					fungusSporeTick = 9999;
				}
			}
			else if (globalInfectedPercent > 0.00005f)
			{
				// The countdown advances only once the global infected value is above 0.00005, and
				// never on the turn a spore is released.
				fungusSporeTick--;
			}
		}

		// The post-local library step runs after every country update, with the
		// controlled-infected total gathered above.
		MPDiseaseExternal.DiseasePostLocalUpdate(mData, World.instance.totalPopulation, numExtraInfecteds);

		// Fires only on the turn cureFlag changes from false to true. The opponent then gains 10
		// evo points through its logged setter.
		if (prevCureFlag != cureFlag && cureFlag == true)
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

		// Negative per-turn counts are clamped to 0, and both running means use new = (old * (n -
		// 1) + x) / n with n = turnNumber. For example, an average of 100 over 3 turns followed by
		// 200 on turn 4 gives (300 + 200) / 4 = 125.
		long absInfectedThisTurn = mData.infectedThisTurn;
		if (absInfectedThisTurn < 0)
			absInfectedThisTurn = 0;

		mData.averageInfected
				= ((mData.averageInfected * (mData.turnNumber - 1)) + absInfectedThisTurn) / mData.turnNumber;
		long absDeadThisTurn = mData.deadThisTurn;
		if (absDeadThisTurn < 0)
			absDeadThisTurn = 0;

		mData.averageDead
			= ((mData.averageDead * (mData.turnNumber - 1)) + absDeadThisTurn) / mData.turnNumber;



		// Store combat values for ease of GUI read.
		// Opposition determines change in attack.
		// Mod determines base multiplier.
		relativeInfection = NonControlInfectAttack - otherDisease.ControlInfectDefence;
		// The attack counts double when it beats the opponent's defence. With mod 1, attack 0.3
		// and defence 0.1, the relative value is 0.2, so the result is 1 + 2 * 0.3 - 0.1 = 1.5.
		// With attack 0.1 and defence 0.3 it is 1 + 0.1 - 0.3 = 0.8. Results are clamped to the
		// range 0.01 to 10.
		controlInfection = Mathf.Clamp(
			NonControlInfectMod + ((relativeInfection > 0 ? 2 : 1) * NonControlInfectAttack - otherDisease.ControlInfectDefence),
			0.01f, 10
		);
		relativeLethality = NonControlLethalAttack - otherDisease.ControlLethalDefence;
		controlLethality = Mathf.Clamp(
			NonControlLethalMod + ((relativeLethality > 0 ? 2 : 1) * NonControlLethalAttack - otherDisease.ControlLethalDefence),
			0.01f, 10
		);

		// For multiplayer DNA-per-activity calculation.
		if(this == CNetworkManager.network.LocalPlayerInfo.disease)
		{
			// Only the local player's disease accumulates these totals. A non-negative infected
			// count adds to infections, while a negative count adds its absolute value to cures,
			// but only once cureFlag is set. Zombies count only for NECROA and apes only for
			// SIMIAN_FLU.
			if(infectedThisTurn >= 0)
				accumulatedInfections += infectedThisTurn;
			else if(cureFlag)
				accumulatedCures += -infectedThisTurn;

			if(zombiesThisTurn > 0 && diseaseType == EDiseaseType.NECROA)
				accumulatedZombies += zombiesThisTurn;
			if (infectedApesThisTurn > 0 && diseaseType == EDiseaseType.SIMIAN_FLU)
				accumulatedIntelligentApes += infectedApesThisTurn;
		}

		// A negative timer starts a countdown of immuneShockCounterMax + CUtils.IntRand(5, 10). A
		// positive timer counts down by one each turn. A timer of zero stays idle until something
		// sets it again.
		if (nukeTimer < 0)
			nukeTimer = immuneShockCounterMax + CUtils.IntRand(5, 10);
		else if (nukeTimer > 0)
		{
			// The strike icon appears only on the turn the countdown reaches zero while nukeArmed
			// is set.
			if ( --nukeTimer == 0 && nukeArmed)
			{
				// Find the infected nuclear country and spawn the strike bubble there.
				for (int i = 0; i < infectedCountries.Count; ++i)
				{
					// The first nuclear country in infectedCountries is chosen. If none is found,
					// nuclearCountry keeps whatever value it had before.
					if (infectedCountries[i].isNuclear)
					{
						nuclearCountry = infectedCountries[i];
						break;
					}
				} 
				BonusIcon icon = new BonusIcon(this, nuclearCountry, BonusIcon.EBonusIconType.NUKE);
				// disableAutoHide keeps the strike icon on screen until it is clicked.
				icon.disableAutoHide = true;
				World.instance.AddBonusIcon(icon);
			}
		}

		if (diseaseType == EDiseaseType.PARASITE)
		{
			// Percentage of other disease's corpse income
			parasiteCorpseIncomeTurnDNA = otherDisease.corpseIncomeTurnDNA * 0.45f;
			// The parasite earns 45% of the opponent's corpse DNA each turn, and only whole points
			// are paid out. At 0.45 a turn the accumulator reads 0.45, then 0.9, then 1.35, at
			// which point 1 point is added and 0.35 is kept. An accumulator of exactly 1 waits for
			// the next turn because the test is strictly greater than 1.
			parasiteCorpseIncomeTurnDNAAcc += parasiteCorpseIncomeTurnDNA;
			if(parasiteCorpseIncomeTurnDNAAcc > 1)
            {
				evoPoints += (int)parasiteCorpseIncomeTurnDNAAcc;
				parasiteCorpseIncomeTurnDNAAcc -= (int)parasiteCorpseIncomeTurnDNAAcc;
            }
		}
	}

	/// <summary>
	/// Handles a click on a bonus icon. Random DNA awards are rolled only outside replay and only
	/// in AI games or on the server, and the result goes out through SendEvoPoints with the evo
	/// total before the award. Counter resets such as evoBoost and the without-touch counts run on
	/// every side, so replay and client stay in step for those.
	/// </summary>
	public override void OnBonusIconClicked(BonusIcon b)
	{
		Debug.Log("[" + World.instance.DiseaseTurn + "][" + World.instance.eventTurn + "] - [seed:" + UnityEngine.Random.seed + "], b.d:" + b.disease.name + ", b.t:" + b.type);
		MultiplayerGame game = CGameManager.game as MultiplayerGame;
		if(!game.IsReplayActive)
			game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, World.instance.DiseaseTurn + "/" + World.instance.eventTurn + ": MpDisease[" + name + "].OnBonusIconClicked[" + b.type + ", id:" + b.id + "] - pre evo:" + evoPoints);

		switch (b.type)
		{
			// A cure bubble pays 2 to 5 bonus evo only when blueBubbleBonusDNA is set, but the
			// achievement is granted on every server-side click.
			case BonusIcon.EBonusIconType.CURE:
				numCureBubblesWithoutTouch = 0;
				if(!game.IsReplayActive && (game.IsAIGame || CNetworkManager.network.IsServer))
				{
					if (blueBubbleBonusDNA)
					{
						int evo = ModelUtils.IntRand(2, 5);
						Debug.Log(World.instance.DiseaseTurn + "/" + World.instance.eventTurn + ": MpDisease[" + name + "].OnBonusIconClicked[" + b.type + ", id:" + b.id + "] - bonus evo: " + evo);
						game.SendEvoPoints(this, evoPoints, evo, true);
						evoPoints += evo;
					}
					World.instance.AddAchievement(EAchievement.A_BottleSmasher);
				}
				break;
			case BonusIcon.EBonusIconType.INFECT:
				if(!game.IsReplayActive)
				{
					if(game.IsAIGame || CNetworkManager.network.IsServer)
					{
						float baseReturnPoints = 1;

						// The award is Round(r * ln(severity) + 1) with r drawn from 0.4 to 1.0.
						// For example, severity 20 (ln ≈ 3.0) with r = 0.8 gives Round(3.4) = 3. A
						// severity of 0 or less uses 0 in place of the log, and a result below 1
						// is raised to 1.
						float evoPointsToAdd = Mathf.Round((ModelUtils.FloatRand(0.4f, 1.0f) * ((globalSeverity > 0 ? Mathf.Log(globalSeverity) : 0) * baseReturnPoints)) + baseReturnPoints);
						float evoPointsReturned = Mathf.Max(baseReturnPoints, evoPointsToAdd);

						// A positive redBubbleMult m adds a point when IntRand(0, 12) < m, and a
						// negative one removes a point when IntRand(0, 11) < -m. The cast below
						// still keeps the award at 1 or more.
						if (redBubbleMult > 0 && ModelUtils.IntRand(0, 12) < redBubbleMult)
						{
							evoPointsReturned += 1;
						}
						else if (redBubbleMult < 0 && ModelUtils.IntRand(0, 11) < -redBubbleMult)
						{
							evoPointsReturned -= 1;
						}

						Debug.Log("---evoPointsToAdd:" + evoPointsReturned);
						int intEvolutionPoints = (int)Mathf.Max(evoPointsReturned, 1);
						game.SendEvoPoints(this, evoPoints, intEvolutionPoints, false);
						evoPoints += intEvolutionPoints;
					}
				}
				numInfectBubblesWithoutTouch = 0;
				break;
			case BonusIcon.EBonusIconType.DNA:
				// Cleared on every side so that GameUpdate may offer a new DNA bubble.
				dnaBubbleShowing = false;
				if(!game.IsReplayActive)
				{
					if(game.IsAIGame || CNetworkManager.network.IsServer)
					{
						// Starts at IntRand(1, 3) and is nudged by one when IntRand(0, 7) is below
						// the size of orangeBubbleMult, in the direction of its sign. It never
						// drops below 1, and the same amount is added to dnaPointsGained.
						int evoPointsReturned = ModelUtils.IntRand(1, 3);
						if (orangeBubbleMult > 0 && ModelUtils.IntRand(0, 7) < orangeBubbleMult)
						{
							evoPointsReturned += 1;
						}
						else if (orangeBubbleMult < 0 && ModelUtils.IntRand(0, 7) < (orangeBubbleMult * -1))
						{
							evoPointsReturned -= 1;
						}
						evoPointsReturned = Mathf.Max(evoPointsReturned, 1);
						game.SendEvoPoints(this, evoPoints, evoPointsReturned, true);
						game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, "----evoPoints:" + evoPoints + ", points:" + evoPointsReturned);
						evoPoints += evoPointsReturned;
						dnaPointsGained += evoPointsReturned;
					}
				}
				evoBoost = 0;
				numDNABubblesWithoutTouch = 0;
				break;
			case BonusIcon.EBonusIconType.NEXUS_FOUND:
				if(!game.IsReplayActive)
				{
					if(game.IsAIGame || CNetworkManager.network.IsServer)
					{
						MPDisease otherDisease = (World.instance.GetDisease(0) == this ? World.instance.GetDisease(1) : World.instance.GetDisease(0)) as MPDisease;
						// The award is 15, plus this disease's YouSmash modifier, plus the
						// opponent's OpponentSmash modifier, plus the time modifier times the
						// turn, cast to int. For example, modifiers 2 and -5 with a time modifier
						// of 0.1 on turn 42 give 15 + 2 - 5 + 4 = 16. A negative total becomes 0.
						int evoPointsReturned = 15 + nexusYouSmashDnaModifier + otherDisease.nexusOpponentSmashDnaModifier + (int)(nexusBonusTimeModifier * World.instance.DiseaseTurn);
						if (evoPointsReturned < 0)
						{
							evoPointsReturned = 0;
						}
						game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, "----evoPoints:" + evoPoints + ", points:" + evoPointsReturned);
						game.SendEvoPoints(this, evoPoints, evoPointsReturned, false);
						evoPoints += evoPointsReturned;
					}
				}

				evoBoost = 0;
				numDNABubblesWithoutTouch = 0;
				// When the clicked country holds the opponent's nexus, the opponent's
				// NexusSmashedFlag is set and the interface marks that nexus as found.
				if (b.country.diseaseNexus != null && b.country.diseaseNexus != this)
				{
					(b.country.diseaseNexus as MPDisease).NexusSmashedFlag = 1;
					CInterfaceManager.instance.SetNexusFound(b.country as MPCountry);
				}
				break;
			case BonusIcon.EBonusIconType.NEXUS_DNA:
				if(!game.IsReplayActive)
				{
					if(game.IsAIGame || CNetworkManager.network.IsServer)
					{
						// A nexus DNA bubble pays 2 plus the gene modifier, with no lower limit.
						int evoPointsReturned = 2 + nexusBubbleDnaModifier;
						game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, "----evoPoints:" + evoPoints + ", points:" + evoPointsReturned);
						game.SendEvoPoints(this, evoPoints, evoPointsReturned, false);
						evoPoints += evoPointsReturned;
					}
				}
				evoBoost = 0;
				numDNABubblesWithoutTouch = 0;
				break;
			case BonusIcon.EBonusIconType.NUKE:
				
				// Only the local player's own strike icon, outside replay, switches the HUD into
				// strike mode. The HUD targets the view of the country that GameUpdate stored in
				// nuclearCountry, starting from the icon's spawn position.
				if (!game.IsReplayActive && b.disease == CNetworkManager.network.LocalPlayerInfo.disease)
				{
					CountryView currentTopCountry = null;
					currentTopCountry = currentTopCountry ?? CInterfaceManager.instance.GetCountryView(nuclearCountry.id);
					CInterfaceManager.instance.splineStartPosition = b.spawnPosition;
					CInterfaceManager.instance.mpTargetBubbleStart = currentTopCountry;
					CHUDScreen.instance.HudInterfaceMode = EHudMode.NukeStrike;
				}
				break;
			default:
				Debug.Log("MpDisease[" + name + "] - BONUS ICON CLICKED BUT NO IDEA WHAT TO DO: " + b.type);
				break;
		}
	}

	/// <summary>
	/// Creates the per-country disease as an MPLocalDisease and registers it in three places: the
	/// country's list, this disease's localDiseases and the countryData lookup. Those are the
	/// places GameUpdate and GetLocalDisease later read from.
	/// </summary>
	public override LocalDisease CreateLocalDisease(Country c)
	{
		LocalDisease ld = new MPLocalDisease();
		ld.disease = this;
		ld.country = c;
		ld.countryNumber = c.countryNumber;
		ld.diseaseID = id;
		c.AddLocalDisease(ld);
		localDiseases.Add(ld);
		countryData[c] = ld;
		return ld;
	}

	/// <summary>
	/// The raw score is severity * (2 * evoPoints + evoPointsSpent), times 4, 8 or 12 for
	/// difficulty 1, 2 or 3 (1 otherwise). It is then divided by max(cure %, 1) / 2 times the
	/// floored log of turnNumber, and globalDeadPercent * 100 is added. For example, severity 10,
	/// evo 20, spent 60 and difficulty 1 give 4000; with cure at 30% and a floored log of 2 that is
	/// 4000 / 30 = 133, plus 50 for 0.5 dead, so 183. A win multiplies this by 10, making it 1830,
	/// while a loss replaces it with 10 times its log.
	/// </summary>
	public override long GetScore(bool won, bool scenario)
	{
		double score = mData.globalSeverity * ((evoPoints * 2) + mData.evoPointsSpent);
		double difficultyMod = 1.0;
		if (mData.difficulty == 2)
		{
			difficultyMod = 8.0;
		}
		else if (mData.difficulty == 1)
		{
			difficultyMod = 4.0;
		}
		else if (mData.difficulty == 3)
		{
			difficultyMod = 12.0;
		}

		double cureResearchPercentOfRequired = 0;
		// With no cure requirement yet, cure progress counts as 0.
		if (mData.cureRequirements > 0.0)
		{
			cureResearchPercentOfRequired = mData.globalCureResearch / mData.cureRequirements;
		}

		double cureProgress = ModelUtils.Clamp(cureResearchPercentOfRequired * 100.0, 0.0, 100.0);

		int turnScoreSlowerRate = ModelUtils.FloorToInt(ModelUtils.Log((double)mData.turnNumber));
		long finalScore = (long)(ModelUtils.Max(0.0, (score * difficultyMod) / (ModelUtils.Max(cureProgress, 1.0) / 2 * turnScoreSlowerRate)) + (mData.globalDeadPercent * 100));
		if (won == false)
		{
			finalScore = (long)ModelUtils.Max(0.0, ModelUtils.Log((double)finalScore) * 10.0);
		}
		else
		{
			finalScore *= 10;
		}

		// Scenario results replace the score. A win scores 10,000,000 / (turns / 2) * ((1 - cure
		// fraction) / 3 + 1), times the world's scenario multiplier; for example, 200 turns at a
		// 0.4 cure fraction give 100,000 * 1.2 = 120,000 before the multiplier. A loss scores 0.
		if (scenario)
		{
			if (won)
			{
				finalScore = (long)ModelUtils.Max(0.0, (10000000.0f / (mData.turnNumber / 2.0f) * ((1.0 - cureResearchPercentOfRequired) / 3.0 + 1.0)) * World.instance.scenarioScoreMultiplier);
			}
			else
			{
				finalScore = 0;
			}
		}

		return finalScore;
	}

	/// <summary>
	/// The per-grid extra cost is added to the negated base cost before the library applies genetic
	/// drift. For example, a symptom tech costing 10 with symptomExtraCost 3 passes -7. Techs from
	/// other grids add nothing, and a missing record returns 0.
	/// </summary>
	public override int GetEvolveCost(Technology tech)
	{
		int costInc = 0;
		if (tech.gridType == Technology.ETechType.transmission)
		{
			costInc = transmissionExtraCost;
		}
		else if (tech.gridType == Technology.ETechType.symptom)
		{
			costInc = symptomExtraCost;
		}
		else if (tech.gridType == Technology.ETechType.ability)
		{
			costInc = abilityExtraCost;
		}

		int cost = -(tech.cost) + costInc;
		if (mData == null)
			return 0;

		return MPDiseaseExternal.GetGeneticDriftCost(mData, cost);
	}

	/// <summary>
	/// The devolve cost comes from the grid's devolve cost. When the tech has a positive
	/// devolveCostMultipler, that cost is first made non-negative and then scaled down to an
	/// integer, so -4 with 1.5 becomes 6. The result is never allowed below the negated evolve
	/// cost: with an evolve cost of 5, a value of -8 becomes -5.
	/// </summary>
	public override int GetDeEvolveCost(Technology tech)
	{
		int costInc = 0;
		if (tech.gridType == Technology.ETechType.transmission)
		{
			costInc = transmissionDevolveCost;
		}
		else if (tech.gridType == Technology.ETechType.symptom)
		{
			costInc = symptomDevolveCost;
		}
		else if (tech.gridType == Technology.ETechType.ability)
		{
			costInc = abilityDevolveCost;
		}

		if(tech.devolveCostMultipler > 0)
        {
			if (costInc < 0)
			{
				costInc = -costInc;
			}
			costInc = Mathf.FloorToInt(costInc * tech.devolveCostMultipler);
		}

		int minCost = GetEvolveCost(tech);
		if (costInc < (-minCost))
		{
			costInc = -minCost;
		}
		return costInc;
	}

	public override bool CheckEvo()
	{
		// The library decides, and the result is logged before it is returned.
		bool retVal = MPDiseaseExternal.CheckEvo(mData);
		Debug.Log("INFO: Check Evo: " + retVal);
		return retVal;
	}

	public override bool CheckTurn()
	{
		// The library decides, and the result is logged before it is returned.
		bool retVal = MPDiseaseExternal.CheckTurn(mData);
		Debug.Log("INFO: Check Turn: " + retVal);
		return retVal;
	}

	public override void SetNexus(Country c)
	{
		// Goes through the nexus setter, so mData also records the country number. c must be
		// non-null, because its diseaseNexus is set next.
		nexus = c;
		c.diseaseNexus = this;

		// The climate bonus is chosen in order: hot wins over cold, and a country with neither
		// gets +2 to the infectiousness cap instead. The urban/rural, wealthy/poverty and
		// humid/arid pairs are checked separately, so a country flagged both ways gets both
		// adjustments.
		if (c.hot != false)
		{
			hot += 0.5f;
			cold -= 0.5f;
		}
		else if (c.cold != false)
		{
			hot -= 0.3f;
			cold += 0.5f;
		}
		else
		{
			globalInfectiousnessMax += 2.0f;
		}

		if (c.urban != false)
		{
			urban += 0.8f;
			rural -= 0.5f;
		}
		if (c.rural != false)
		{
			urban -= 0.8f;
			rural += 0.8f;
		}

		if (c.wealthy != false)
		{
			wealthy += 0.2f;
			poverty -= 0.1f;
		}
		if (c.poverty != false)
		{
			poverty += 0.25f;
			wealthy -= 0.08f;
		}

		if (c.humid != false)
		{
			humid += 0.1f;
			arid -= 0.1f;
		}
		if (c.arid != false)
		{
			arid += 0.1f;
			humid -= 0.08f;
		}
		
		// Paid through the logged evoPoints setter.
		evoPoints += c.startCountryEvoBonus;
	}

	/// <summary>
	/// Gene modifiers are added to the running totals. The tA and visibility flags can only be
	/// switched on here, and the cost multiplier is multiplied, so genes of 0.9 and 0.8 leave 0.72.
	/// The base gene handling runs last.
	/// </summary>
	public override void ApplyGene(Gene gene)
	{

		nexusYouSmashDnaModifier += gene.nexusYouSmashDnaModifier;
		nexusOpponentSmashDnaModifier += gene.nexusOpponentSmashDnaModifier;
		nexusBubbleDnaModifier += gene.nexusBubbleDnaModifier;
		nexusBonusTimeModifier += gene.nexusBonusTimeModifier;
		if (gene.tARandomMutations == true)
		{
			this.tARandomMutations = true;
		}
		this.evolveCostMultiplier *= gene.evolveCostMultiplier;
		if (gene.nexusVisibility == true)
		{
			nexusVisibility = true;
		}

		this.NonControlLethalAttack += gene.bonusNonControlLethalAttack;
		this.NonControlInfectAttack += gene.bonusNonControlInfectAttack;

		base.ApplyGene(gene);
	}

	// 0.90 preload - handy for switching for game selection screens
	public override void EvolveTech(Technology tech, bool free)
	{
		// Until the library has a pointer for mData, a tech is only queued in preload and none of
		// its effects are applied.
		if(MPDiseaseExternal.GetPointer(mData) == System.IntPtr.Zero)
		{
			preload.Add(tech);
			return;
		}
		ApplyEvolveTech(tech, free);
	}

	// v1.35 add skipDevolveIDs - so that traits for a tech are not consumed when local simulation triggers BeforeEvolveMP
	// e.g. devolving Adaptive Response would consume the traits needed by Neural Overload when it's selected
	public override void ApplyEvolveTech(Technology tech, bool free, bool skipDevolveIDs = false)
	{
		// The base evolve runs first. The tech's deltas are then added to this disease's attack,
		// defence and corpse income, and to the opponent's caps and cure and research multipliers.
		// Each evolve while the opponent is PARASITE queues one severity step that the opponent
		// drains in its GameUpdate. Last, a history entry is appended whose index is the list
		// count at that moment.
		base.ApplyEvolveTech(tech, free, skipDevolveIDs);
		MPDisease otherDisease = (World.instance.diseases[0] == this ? World.instance.diseases[1] : World.instance.diseases[0]) as MPDisease;
		NonControlInfectAttack += tech.changeToNonControlInfectAttack;
		NonControlLethalAttack += tech.changeToNonControlLethalAttack;
		ControlInfectDefence += tech.changeToControlInfectDefence;
		ControlLethalDefence += tech.changeToControlLethalDefence;

		corpseIncomeMultiplier += tech.changeToCorpseIncomeMultiplier;

		otherDisease.globalInfectiousnessMax += tech.changeToOtherInfectiousness;
		otherDisease.globalSeverityMax += tech.changeToOtherSeverity;
		otherDisease.globalLethalityMax += tech.changeToOtherLethality;
		otherDisease.cureBaseMultiplier += tech.changeToOtherCureBaseMultiplier;
		otherDisease.researchInefficiencyMultiplier += tech.changeToOtherResearchInefficiencyMultiplier;
		if (otherDisease.diseaseType == EDiseaseType.PARASITE)
		{
			otherDisease.parasiteSeverityIncBuffer++;
		}

		if (tech.changeToAllowSpontaneousInfectionFlag > 0)
		{
			// A positive change enables spontaneous infection and a negative one disables it; zero
			// leaves the flag as it is.
			spontaneousInfectionFlag = 1;
		}
		if (tech.changeToAllowSpontaneousInfectionFlag < 0)
		{
			spontaneousInfectionFlag = 0;
		}
		otherDisease.DominationFlag += tech.changeToDominationFlag;
		otherDisease.NexusSmashedFlag += tech.changeToNexusSmashedFlag;

		((MPWorld)World.instance).allHistory.Add(new TechHistory(tech.id, true, turnNumber, (int)((MPWorld)World.instance).allHistory.Count, this));
	}

	public override void DeEvolveTech(Technology tech, bool free = false)
	{
		// Applied directly, without the preload check that EvolveTech makes.
		ApplyDeEvolveTech(tech, free);
	}

	public override void ApplyDeEvolveTech(Technology tech, bool free = false)
	{
		// Reverses the evolve deltas after the base devolve runs: the changes to this disease and
		// the opponent are subtracted, the spontaneous flag is set the opposite way, and a history
		// entry marked false is appended.
		base.ApplyDeEvolveTech(tech, free);
		MPDisease otherDisease = (World.instance.diseases[0] == this ? World.instance.diseases[1] : World.instance.diseases[0]) as MPDisease;
		NonControlInfectAttack -= tech.changeToNonControlInfectAttack;
		NonControlLethalAttack -= tech.changeToNonControlLethalAttack;
		ControlInfectDefence -= tech.changeToControlInfectDefence;
		ControlLethalDefence -= tech.changeToControlLethalDefence;

		corpseIncomeMultiplier -= tech.changeToCorpseIncomeMultiplier;

		otherDisease.globalInfectiousnessMax -= tech.changeToOtherInfectiousness;
		otherDisease.globalSeverityMax -= tech.changeToOtherSeverity;
		otherDisease.globalLethalityMax -= tech.changeToOtherLethality;
		otherDisease.cureBaseMultiplier -= tech.changeToOtherCureBaseMultiplier;
		otherDisease.researchInefficiencyMultiplier -= tech.changeToOtherResearchInefficiencyMultiplier;

		if (tech.changeToAllowSpontaneousInfectionFlag > 0)
		{
			spontaneousInfectionFlag = 0;
		}
		if (tech.changeToAllowSpontaneousInfectionFlag < 0)
		{
			spontaneousInfectionFlag = 1;
		}
		otherDisease.DominationFlag -= tech.changeToDominationFlag;

		((MPWorld)World.instance).allHistory.Add(new TechHistory(tech.id, false, turnNumber, (int)((MPWorld)World.instance).allHistory.Count, this));
	}

	public override void RecordActiveAbilityUse(EAbilityType type)
	{
		((MPWorld)World.instance).allHistory.Add(new AbilityHistory(type, turnNumber, (int)((MPWorld)World.instance).allHistory.Count, this));
		// The multiplayer history entry is appended before the base type records the use.
		base.RecordActiveAbilityUse(type);
	}

	public override float GetActiveAbilityCost(ActiveAbility ability, EAbilityType abilityType)
	{
		float costResult = base.GetActiveAbilityCost(ability, abilityType);
		// A positive research focus makes benign_mimic dearer by ceil(mod * 4): 0.2 adds 1, 0.45
		// adds 2 and 0.99 adds 4. A zero or negative focus leaves the base cost unchanged.
		if(abilityType == EAbilityType.benign_mimic && researchFocusMod > 0)
        {
            costResult += Mathf.CeilToInt(researchFocusMod * 4);
        }
		return costResult;
	}
}
