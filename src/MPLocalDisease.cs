/*
 * Keeps one disease's state inside one country for the multiplayer model, and advances it once per
 * tick. Almost every overridden property stores its value in mData, and GameUpdate passes that
 * object, together with the country's and the disease's data, to the MPLocalDiseaseExternal update
 * calls. Each GameUpdate first rebuilds the gem bonuses from the country's active gem effects. It
 * then runs the first external update, tries to seed infection from infected neighbours, may
 * launch a cure plane, and runs the second external update. Last, it sets the first-infection
 * flags and counts down the ability timers that ImmuneShock, UnscheduledFlight and BenignMimic
 * start. TestLibrary checks MPLocalDiseaseExternal.LocalDiseaseTest against a table of expected
 * field values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// LocalDisease subclass whose overridden properties keep no state in the object itself; they
/// forward to mData, so whatever the external calls write there is what callers read back.
/// </summary>
public class MPLocalDisease : LocalDisease
{
	/// <summary>
	/// Holds the values behind nearly every property below. The constructor creates it and sets its
	/// non-zero defaults, and GameUpdate hands it to each MPLocalDiseaseExternal call.
	/// </summary>
	public MPLocalDiseaseData mData;

	/// <summary>
	/// Casts the base disease to MPDisease on every read; if the disease is some other type, the
	/// cast throws InvalidCastException.
	/// </summary>
	private MPDisease mpDisease
	{ get { return (MPDisease)disease; } }
	/// <summary>
	/// Same cast pattern for the country; GameUpdate declares a local of the same name that hides
	/// this property inside that method.
	/// </summary>
	private MPCountry mpCountry
	{ get { return (MPCountry)country; } }

	public bool isVisible;

	/// <summary>
	/// Counts how many times BenignMimic has been called; this class only ever increments it and
	/// never resets it.
	/// </summary>
	public int benignMimicCount;

	public double dominationCounter;

    /// <summary>
    /// From here on, each override reads and writes the mData field of the same name, so setting
    /// one of these properties changes what the next external update sees.
    /// </summary>
    public override int countryNumber
    { set { mData.countryNumber = value; } get { return mData.countryNumber; } }
    public override int diseaseID
    { set {mData.diseaseID = value;} get {return mData.diseaseID;}}
    public override long killedPopulation
    { set {mData.killedPopulation = value;} get {return mData.killedPopulation;}}
    /// <summary>
    /// A negative value is logged as an error but is still stored; the setter never clamps it.
    /// </summary>
    public override long _controlledInfected
    {
        set {
            if (value < 0)
                Debug.LogError("Negative controlled infected!");
            mData._controlledInfected = value;
        }
        get {  return mData._controlledInfected;}
    }
    public override long zombie
    { set {mData.zombie = value;} get {return mData.zombie;}}
    /// <summary>
    /// Same rule as the controlled count: a negative value logs an error and is stored anyway.
    /// </summary>
    public override long uncontrolledInfected
    {
        set {
            if (value < 0)
                Debug.LogError("Negative uncontrolled infected!");
            mData.uncontrolledInfected = value;
        }
        get {return mData.uncontrolledInfected;}
    }

	/// <summary>
	/// These six modifiers are plain auto-properties outside mData, so none of the external calls
	/// in this file receive them. The constructor starts the Mod values at 1 and the Attack and
	/// Defence values at 0.
	/// </summary>
	public float NonControlInfectMod { get; set; }

	public float LocalNonControlInfectAttack { get; set; }

	public float ControlInfectDefence { get; set; }

	public float NonControlLethalMod { get; set; }

	public float NonControlLethalAttack { get; set; }

	public float ControlLethalDefence { get; set; }

	/// <summary>
	/// Set in GameUpdate when this disease becomes infected in the country before any other local
	/// disease there has this flag.
	/// </summary>
	public bool isFirstInfected;

	/// <summary>
	/// Set when this disease is the first in the country whose infected count plus the country's
	/// dead reaches the original population.
	/// </summary>
	public bool isFirstFullInfected;

	/// <summary>
	/// Latches once the full-infection condition has been met, so that the check and its loop over
	/// the other diseases stop running. Until then it is retried every tick.
	/// </summary>
	public bool checkedFirstFullInfection;

    public override long prevKilled
    {
        set {
            mData.prevKilled = value;
        }
        get {return mData.prevKilled;}
    }
    public override long prevInfected
    {
        set {mData.prevInfected = value;}
        get {return mData.prevInfected;}
    }
    public override long prevZombie
    { set {mData.prevZombie = value;} get {return mData.prevZombie;}}
    public override long prevInfectedApes
    { set {mData.prevInfectedApes = value;} get {return mData.prevInfectedApes;}}
    /// <summary>
    /// The mData fields behind these float properties are doubles (TestLibrary assigns double
    /// literals to them). Reading narrows to float and writing widens, so a value read back has
    /// only float precision.
    /// </summary>
    public override float localPriority
    { set {mData.localPriority = value;} get {return (float)mData.localPriority;}}
    public override float localBonusPriority
    { set {mData.localBonusPriority = value;} get {return (float)mData.localBonusPriority;}}
    public override float localCureResearch
    { set {mData.localCureResearch = value;} get {return (float)mData.localCureResearch;}}
    public override float cureResearchAllocation
    { set {mData.cureResearchAllocation = value;} get {return (float)mData.cureResearchAllocation;}}
    public override float localPriorityCounter
    { set {mData.localPriorityCounter = value;} get {return (float)mData.localPriorityCounter;}}
    public override float localInfectiousness
    { set {mData.localInfectiousness = value;} get {return (float)mData.localInfectiousness;}}
    public override float localSeverity
    { set {mData.localSeverity = value;} get {return (float)mData.localSeverity;}}
    public override float localLethality
    { set {mData.localLethality = value;} get {return (float)mData.localLethality;}}
    public override float localCorpseTransmission
    { set {mData.localCorpseTransmission = value;} get {return (float)mData.localCorpseTransmission;}}
    public override float localInfectedPercent
    { set {mData.localInfectedPercent = value;} get {return (float)mData.localInfectedPercent;}}
    public override float deadPercent
    { set {mData.deadPercent = value;} get {return (float)mData.deadPercent;}}
    public override float infectedPercent
    { set {mData.infectedPercent = value;} get {return (float)mData.infectedPercent;}}
    public override float zombiePercent
    { set {mData.zombiePercent = value;} get {return (float)mData.zombiePercent;}}
    public override float infectedPopulationOverride
    { set {mData.infectedPopulationOverride = value;} get {return (float)mData.infectedPopulationOverride;}}
    public override float deadPopulationOverride
    { set {mData.deadPopulationOverride = value;} get {return (float)mData.deadPopulationOverride;}}
    public override float maxDeadChangePerTurn
    { set {mData.maxDeadChangePerTurn = value;} get {return (float)mData.maxDeadChangePerTurn;}}
    public override float H2I
    { set {mData.H2I = value;} get {return (float)mData.H2I;}}
    public override float I2D
    { set {mData.I2D = value;} get {return (float)mData.I2D;}}
    public override float D2Z
    { set {mData.D2Z = value;} get {return (float)mData.D2Z;}}
    public override float I2Z
    { set {mData.I2Z = value;} get {return (float)mData.I2Z;}}
    public override float H2Z
    { set {mData.H2Z = value;} get {return (float)mData.H2Z;}}
    public override float H2D
    { set {mData.H2D = value;} get {return (float)mData.H2D;}}
    public override float Z2D
    { set {mData.Z2D = value;} get {return (float)mData.Z2D;}}
    public override float D2ZOverride
    { set {mData.D2ZOverride = value;} get {return (float)mData.D2ZOverride;}}
    public override float I2ZOverride
    { set {mData.I2ZOverride = value;} get {return (float)mData.I2ZOverride;}}
    public override float H2ZOverride
    { set {mData.H2ZOverride = value;} get {return (float)mData.H2ZOverride;}}
    public override float H2DOverride
    { set {mData.H2DOverride = value;} get {return (float)mData.H2DOverride;}}
    public override float Z2DOverride
    { set {mData.Z2DOverride = value;} get {return (float)mData.Z2DOverride;}}
    public override float cureRollout
    { set {mData.cureRollout = value;} get {return (float)mData.cureRollout;}}
    public override float borderStatusValue
    { set {mData.borderStatusValue = value;} get {return (float)mData.borderStatusValue;}}
    /// <summary>
    /// The int, long and bool overrides pass straight through with no conversion.
    /// </summary>
    public override int turnsSinceBluePlane
    { set {mData.turnsSinceBluePlane = value;} get {return mData.turnsSinceBluePlane;}}
    public override bool isSuperCureCountry
    { set {mData.isSuperCureCountry = value;} get {return mData.isSuperCureCountry;}}
    public override bool isNexus
    { set {mData.isNexus = value;} get {return mData.isNexus;}}
    public override int zombieInactivityCounter
    { set {mData.zombieInactivityCounter = value;} get {return mData.zombieInactivityCounter;}}
    public override float localZombieCombatStrength
    { set {mData.localZombieCombatStrength = value;} get {return (float)mData.localZombieCombatStrength;}}
    public override float localZombieCombatStrengthMax
    { set {mData.localZombieCombatStrengthMax = value;} get {return (float)mData.localZombieCombatStrengthMax;}}
    public override float localZombieDecayMultiplier
    { set {mData.localZombieDecayMultiplier = value;} get {return (float)mData.localZombieDecayMultiplier;}}
    public override float localZombieDecayOverride
    { set {mData.localZombieDecayOverride = value;} get {return (float)mData.localZombieDecayOverride;}}
    public override float maxDecayChangePerTurn
    { set {mData.maxDecayChangePerTurn = value;} get {return (float)mData.maxDecayChangePerTurn;}}
    public override long originalPopulation
    { set {mData.originalPopulation = value;} get {return mData.originalPopulation;}}
    public override long uninfectedPopulation
    { set {mData.uninfectedPopulation = value;} get {return mData.uninfectedPopulation;}}
    public override int flaskBroken
    { set {mData.flaskBroken = value;} get {return mData.flaskBroken;}}
    public override int flaskResearched
    { set {mData.flaskResearched = value;} get {return mData.flaskResearched;}}
    public override int flaskEmpty
    { set {mData.flaskEmpty = value;} get {return mData.flaskEmpty;}}
    public override float I2DAdditional
    { set {mData.I2DAdditional = value;} get {return (float)mData.I2DAdditional;}}
    public override long apeHealthyPopulation
    { set {mData.apeHealthyPopulation = value;} get {return mData.apeHealthyPopulation;}}
    public override long apeDeadPopulation
    { set {mData.apeDeadPopulation = value;} get {return mData.apeDeadPopulation;}}
    public override long apeInfectedPopulation
    { set {mData.apeInfectedPopulation = value;} get {return mData.apeInfectedPopulation;}}
    public override float healthyImmunePercent
    { set {mData.healthyImmunePercent = value;} get {return (float)mData.healthyImmunePercent;}}
    public override float healthySusceptiblePercent
    { set {mData.healthySusceptiblePercent = value;} get {return (float)mData.healthySusceptiblePercent;}}
    public override float apeTotalAlivePopulation
    { set {mData.apeTotalAlivePopulation = value;} get {return (float)mData.apeTotalAlivePopulation;}}
    public override float apeH2I
    { set {mData.apeH2I = value;} get {return (float)mData.apeH2I;}}
    public override float apeI2D
    { set {mData.apeI2D = value;} get {return (float)mData.apeI2D;}}
    public override float apeH2D
    { set {mData.apeH2D = value;} get {return (float)mData.apeH2D;}}
    public override float apePercCaptivity
    { set {mData.apePercCaptivity = value;} get {return (float)mData.apePercCaptivity;}}
    public override float apeHealthyPercent
    { set {mData.apeHealthyPercent = value;} get {return (float)mData.apeHealthyPercent;}}
    public override float apeInfectedPercent
    { set {mData.apeInfectedPercent = value;} get {return (float)mData.apeInfectedPercent;}}
    public override float apeDeadPercent
    { set {mData.apeDeadPercent = value;} get {return (float)mData.apeDeadPercent;}}
    public override float immuneH2D
    { set {mData.immuneH2D = value;} get {return (float)mData.immuneH2D;}}
    public override float susceptibleH2D
    { set {mData.susceptibleH2D = value;} get {return (float)mData.susceptibleH2D;}}
    public override float apePriorityLevelLocal
    { set {mData.apePriorityLevelLocal = value;} get {return (float)mData.apePriorityLevelLocal;}}
    public override float apePriorityLevelLocalRaw
    { set {mData.apePriorityLevelLocalRaw = value;} get {return (float)mData.apePriorityLevelLocalRaw;}}
    public override float apeActivityLevel
    { set {mData.apeActivityLevel = value;} get {return (float)mData.apeActivityLevel;}}
    public override int apeStatusRampage
    { set {mData.apeStatusRampage = value;} get {return mData.apeStatusRampage;}}
    public override int daysSinceLocalDrone
    { set {mData.daysSinceLocalDrone = value;} get {return mData.daysSinceLocalDrone;}}
    public override int apeHiddenCounter
    { set {mData.apeHiddenCounter = value;} get {return mData.apeHiddenCounter;}}
    public override int apeRampageCounter
    { set {mData.apeRampageCounter = value;} get {return mData.apeRampageCounter;}}
    public override int apeFirstInfectionEffectDone
    { set {mData.apeFirstInfectionEffectDone = value;} get {return mData.apeFirstInfectionEffectDone;}}
    public override float apeSuitability
    { set {mData.apeSuitability = value;} get {return (float)mData.apeSuitability;}}
    public override int masterLabFlag
    { set {mData.masterLabFlag = value;} get {return mData.masterLabFlag;}}
    public override int apeRampageMission
    { set {mData.apeRampageMission = value;} get {return mData.apeRampageMission;}}
    public override float localApeInfectiousness
    { set {mData.localApeInfectiousness = value;} get {return (float)mData.localApeInfectiousness;}}
    public override float localApeLethality
    { set {mData.localApeLethality = value;} get {return (float)mData.localApeLethality;}}
    public override float apePopMod
    { set {mData.apePopMod = value;} get {return (float)mData.apePopMod;}}
    public override float apeInfectionRate
    { set {mData.apeInfectionRate = value;} get {return (float)mData.apeInfectionRate;}}
    public override float humanStrength
    { set {mData.humanStrength = value;} get {return (float)mData.humanStrength;}}
    public override float localApeStrength
    { set {mData.localApeStrength = value;} get {return (float)mData.localApeStrength;}}
    public override float apeActivityImpact
    { set {mData.apeActivityImpact = value;} get {return (float)mData.apeActivityImpact;}}
    public override int apeColonyBubbleCounter
    { set {mData.apeColonyBubbleCounter = value;} get {return mData.apeColonyBubbleCounter;}}
    public override int droneAttackSuccessFlag
    { set {mData.droneAttackSuccessFlag = value;} get {return mData.droneAttackSuccessFlag;}}
    public override float localDroneCounter
    { set {mData.localDroneCounter = value;} get {return (float)mData.localDroneCounter;}}

    /// <summary>
    /// The gem bonus properties are exposed as double with no narrowing. GameUpdate resets and
    /// recomputes all eight of them at the start of every tick, so a value set from outside lasts
    /// only until the next update.
    /// </summary>
    public double gemBonusInfectivity
    {get {return mData.gemBonusInfectivity;} set {mData.gemBonusInfectivity = value;}}
    public double gemBonusSeverity
    {get {return mData.gemBonusSeverity;} set {mData.gemBonusSeverity = value;}}
    public double gemBonusLethality
    {get {return mData.gemBonusLethality;} set {mData.gemBonusLethality = value;}}
    public double gemBonusInfectivityMultiplier
    {get {return mData.gemBonusInfectivityMultiplier;} set {mData.gemBonusInfectivityMultiplier = value;}}
    public double gemBonusSeverityMultiplier
    {get {return mData.gemBonusSeverityMultiplier;} set {mData.gemBonusSeverityMultiplier = value;}}
    public double gemBonusLethalityMultiplier
    {get {return mData.gemBonusLethalityMultiplier;} set {mData.gemBonusLethalityMultiplier = value;}}
    public double gemBonusLocalConditionMultiplierMin
    {get {return mData.gemBonusLocalConditionMultiplierMin;} set {mData.gemBonusLocalConditionMultiplierMin = value;}}
    public double gemBonusLocalConditionMultiplierMax
    {get {return mData.gemBonusLocalConditionMultiplierMax;} set {mData.gemBonusLocalConditionMultiplierMax = value;}}

    /// <summary>
    /// Zero means immune shock is inactive. ImmuneShock sets it to 1, and GameUpdate increments it
    /// until it passes the disease's immuneShockCounterMax.
    /// </summary>
    public int immuneShockCounter
    {get {return mData.immuneShockCounter;} set {mData.immuneShockCounter = value;}}
    /// <summary>
    /// Ticks of unscheduled flight left. UnscheduledFlight adds to it, and GameUpdate subtracts one
    /// per tick down to zero.
    /// </summary>
    public int unscheduledFlightCounter
    {get {return mData.unscheduledFlightCounter;} set {mData.unscheduledFlightCounter = value;}}
    /// <summary>
    /// Ticks of benign mimic left. When GameUpdate decrements it to zero, or the infected count
    /// hits zero, BenignMimicEnd runs.
    /// </summary>
    public int benignMimicCounter
    {get {return mData.benignMimicCounter;} set {mData.benignMimicCounter = value;}}
    public int bmLethalReductionsApplied;

    /// <summary>
    /// Raised by the abilities: ImmuneShock adds 2 to the lethality value and UnscheduledFlight
    /// adds 1 to the infectiousness value. Nothing in this class lowers either.
    /// </summary>
    public float diseaseSpecificLocalInfectiousness
    {get {return (float)mData.diseaseSpecificLocalInfectiousness;} set {mData.diseaseSpecificLocalInfectiousness = value;}}
    public float diseaseSpecificLocalLethality
    {get {return (float)mData.diseaseSpecificLocalLethality;} set {mData.diseaseSpecificLocalLethality = value;}}

	/// <summary>
	/// Fills two data objects with the same inputs and turns the second into the expected result.
	/// It seeds Unity's random generator, runs LocalDiseaseTest on the first, and logs a pass or
	/// fail for each compared field.
	/// </summary>
	public static void TestLibrary()
	{
		MPLocalDiseaseData cSharp = new MPLocalDiseaseData();
		MPLocalDiseaseData swig = new MPLocalDiseaseData();

		// Each chained assignment gives both objects the same starting value. For example,
		// countryNumber starts at 999999 in both, so the expected value becomes 999999 + 1024 =
		// 1001023.
		cSharp.countryNumber = swig.countryNumber = 999999;
		cSharp.diseaseID = swig.diseaseID = 2;
		cSharp.killedPopulation = swig.killedPopulation = 3;
		cSharp.controlledInfected = swig.controlledInfected = 4;
		cSharp.zombie = swig.zombie = 5;
		cSharp.uncontrolledInfected = swig.uncontrolledInfected = 6;
		cSharp.prevKilled = swig.prevKilled = 7;
		cSharp.prevInfected = swig.prevInfected = 8;
		cSharp.prevZombie = swig.prevZombie = 9;
		cSharp.prevInfectedApes = swig.prevInfectedApes = 10;
		cSharp.localPriority = swig.localPriority = 11.01;
		cSharp.localBonusPriority = swig.localBonusPriority = 12.01;
		cSharp.localCureResearch = swig.localCureResearch = 13.01;
		cSharp.cureResearchAllocation = swig.cureResearchAllocation = 14.01;
		cSharp.localPriorityCounter = swig.localPriorityCounter = 15.01;
		cSharp.localInfectiousness = swig.localInfectiousness = 16.01;
		cSharp.localSeverity = swig.localSeverity = 17.01;
		cSharp.localLethality = swig.localLethality = 18.01;
		cSharp.localCorpseTransmission = swig.localCorpseTransmission = 19.01;
		cSharp.localInfectedPercent = swig.localInfectedPercent = 20.01;
		cSharp.deadPercent = swig.deadPercent = 21.01;
		cSharp.infectedPercent = swig.infectedPercent = 22.01;
		cSharp.zombiePercent = swig.zombiePercent = 23.01;
		cSharp.infectedPopulationOverride = swig.infectedPopulationOverride = 24.01;
		cSharp.deadPopulationOverride = swig.deadPopulationOverride = 25.01;
		cSharp.maxDeadChangePerTurn = swig.maxDeadChangePerTurn = 26.01;
		cSharp.H2I = swig.H2I = 27.01;
		cSharp.I2D = swig.I2D = 28.01;
		cSharp.D2Z = swig.D2Z = 29.01;
		cSharp.I2Z = swig.I2Z = 30.01;
		cSharp.H2Z = swig.H2Z = 31.01;
		cSharp.H2D = swig.H2D = 32.01;
		cSharp.Z2D = swig.Z2D = 33.01;
		cSharp.D2ZOverride = swig.D2ZOverride = 27.01;
		cSharp.I2ZOverride = swig.I2ZOverride = 28.01;
		cSharp.H2ZOverride = swig.H2ZOverride = 29.01;
		cSharp.H2DOverride = swig.H2DOverride = 30.01;
		cSharp.Z2DOverride = swig.Z2DOverride = 31.01;
		cSharp.cureRollout = swig.cureRollout = 32.01;
		cSharp.borderStatusValue = swig.borderStatusValue = 33.01;
		cSharp.turnsSinceBluePlane = swig.turnsSinceBluePlane = 34;
		cSharp.isSuperCureCountry = swig.isSuperCureCountry = true;
		cSharp.isNexus = swig.isNexus = true;
		cSharp.originalPopulation = swig.originalPopulation = 35;
		cSharp.uninfectedPopulation = swig.uninfectedPopulation = 36;
		cSharp.flaskBroken = swig.flaskBroken = 37;
		cSharp.flaskResearched = swig.flaskResearched = 38;
		cSharp.flaskEmpty = swig.flaskEmpty = 39;
		cSharp.I2DAdditional = swig.I2DAdditional = 40.1;

		// From here only the expected object changes: integer fields gain 1024 (diseaseID gains
		// 2048), doubles are scaled, and both bools flip to false.
		swig.countryNumber += 1024;
		swig.diseaseID += 2048;
		swig.killedPopulation += 1024;
		swig.controlledInfected += 1024;
		swig.zombie += 1024;
		swig.uncontrolledInfected += 1024;
		swig.prevKilled += 1024;
		swig.prevInfected += 1024;
		swig.prevZombie += 1024;
		swig.prevInfectedApes += 1024;
		// 2.45f is a float literal widened to double, so the factor is the float nearest 2.45
		// rather than 2.45 exactly. With the exact comparisons below, LocalDiseaseTest has to
		// produce the same product bit for bit.
		swig.localPriority *= 2.45f;
		swig.localBonusPriority *= 2.45f;
		swig.localCureResearch *= 2.45f;
		swig.cureResearchAllocation *= 2.45f;
		swig.localPriorityCounter *= 2.45f;
		swig.localInfectiousness *= 2.45f;
		swig.localSeverity *= 2.45f;
		swig.localLethality *= 2.45f;
		swig.localCorpseTransmission *= 2.45f;
		swig.localInfectedPercent *= 2.45f;
		swig.deadPercent *= 2.45f;
		swig.infectedPercent *= 2.45f;
		swig.zombiePercent *= 2.45f;
		swig.infectedPopulationOverride *= 2.45f;
		swig.deadPopulationOverride *= 2.45f;
		swig.maxDeadChangePerTurn *= 2.45f;
		swig.H2I *= 2.45f;
		swig.I2D *= 2.45f;
		swig.D2Z *= 2.45f;
		swig.I2Z *= 2.45f;
		swig.H2Z *= 2.45f;
		swig.H2D *= 2.45f;
		swig.Z2D *= 2.45f;
		swig.D2ZOverride *= 2.45f;
		swig.I2ZOverride *= 2.45f;
		swig.H2ZOverride *= 2.45f;
		swig.H2DOverride *= 2.45f;
		swig.Z2DOverride *= 2.45f;
		swig.cureRollout *= 2.45f;
		swig.borderStatusValue *= 2.45f;
		swig.turnsSinceBluePlane += 1024;
		// Both flags start true in each object, so these checks pass only if LocalDiseaseTest
		// clears them.
		swig.isSuperCureCountry = false;
		swig.isNexus = false;
		swig.originalPopulation += 1024;
		swig.uninfectedPopulation += 1024;
		swig.flaskBroken += 1024;
		swig.flaskResearched += 1024;
		swig.flaskEmpty += 1024;
		swig.I2DAdditional *= 2.45f;
        // These gem fields were never set on either object, so the expected value is whatever
        // default MPLocalDiseaseData gives plus the constant. For example, the infectivity bonus
        // must rise by 31.01.
        swig.gemBonusInfectivity += 31.01;
        swig.gemBonusSeverity += 31.02;
        swig.gemBonusLethality += 31.03;
        swig.gemBonusInfectivityMultiplier += 31.04;
        swig.gemBonusSeverityMultiplier += 31.05;
        swig.gemBonusLethalityMultiplier += 31.06;
        swig.gemBonusLocalConditionMultiplierMin += 31.07;
        swig.gemBonusLocalConditionMultiplierMax += 31.08;

		// A fixed seed makes any UnityEngine.Random draws inside the test repeat the same sequence
		// on every run.
		UnityEngine.Random.seed = 1;
		// Only the first object is processed; the second is left unchanged as the expected answer.
		MPLocalDiseaseExternal.LocalDiseaseTest(cSharp);

		// Test values
		if (cSharp.diseaseID != swig.diseaseID)
			Debug.LogWarning("LocalDisease.diseaseID: TEST FAIL");
		else
			Debug.Log("LocalDisease.diseaseID: TEST SUCCEED");

		if (cSharp.countryNumber != swig.countryNumber)
			Debug.LogWarning("LocalDisease.countryNumber: TEST FAIL");
		else
			Debug.Log("LocalDisease.countryNumber: TEST SUCCEED");

		if (cSharp.killedPopulation != swig.killedPopulation)
			Debug.LogWarning("LocalDisease.killedPopulation: TEST FAIL");
		else
			Debug.Log("LocalDisease.killedPopulation: TEST SUCCEED");

		if (cSharp.controlledInfected != swig.controlledInfected)
			Debug.LogWarning("LocalDisease.controlledInfected: TEST FAIL");
		else
			Debug.Log("LocalDisease.controlledInfected: TEST SUCCEED");

		if (cSharp.zombie != swig.zombie)
			Debug.LogWarning("LocalDisease.zombie: TEST FAIL");
		else
			Debug.Log("LocalDisease.zombie: TEST SUCCEED");

		if (cSharp.uncontrolledInfected != swig.uncontrolledInfected)
			Debug.LogWarning("LocalDisease.uncontrolledInfected: TEST FAIL");
		else
			Debug.Log("LocalDisease.uncontrolledInfected: TEST SUCCEED");

		if (cSharp.prevKilled != swig.prevKilled)
			Debug.LogWarning("LocalDisease.prevKilled: TEST FAIL");
		else
			Debug.Log("LocalDisease.prevKilled: TEST SUCCEED");

		if (cSharp.prevInfected != swig.prevInfected)
			Debug.LogWarning("LocalDisease.prevInfected: TEST FAIL");
		else
			Debug.Log("LocalDisease.prevInfected: TEST SUCCEED");

		if (cSharp.prevZombie != swig.prevZombie)
			Debug.LogWarning("LocalDisease.prevZombie: TEST FAIL");
		else
			Debug.Log("LocalDisease.prevZombie: TEST SUCCEED");

		if (cSharp.prevInfectedApes != swig.prevInfectedApes)
			Debug.LogWarning("LocalDisease.prevInfectedApes: TEST FAIL");
		else
			Debug.Log("LocalDisease.prevInfectedApes: TEST SUCCEED");

		// Doubles are compared with exact inequality, so even a last-bit difference logs a
		// warning.
		if (cSharp.localPriority != swig.localPriority)
			Debug.LogWarning("LocalDisease.localPriority: TEST FAIL");
		else
			Debug.Log("LocalDisease.localPriority: TEST SUCCEED");

		if (cSharp.localBonusPriority != swig.localBonusPriority)
			Debug.LogWarning("LocalDisease.localBonusPriority: TEST FAIL");
		else
			Debug.Log("LocalDisease.localBonusPriority: TEST SUCCEED");

		if (cSharp.localCureResearch != swig.localCureResearch)
			Debug.LogWarning("LocalDisease.localCureResearch: TEST FAIL");
		else
			Debug.Log("LocalDisease.localCureResearch: TEST SUCCEED");

		if (cSharp.localCureResearch != swig.localCureResearch)
			Debug.LogWarning("LocalDisease.localCureResearch: TEST FAIL");
		else
			Debug.Log("LocalDisease.localCureResearch: TEST SUCCEED");

		if (cSharp.cureResearchAllocation != swig.cureResearchAllocation)
			Debug.LogWarning("LocalDisease.cureResearchAllocation: TEST FAIL");
		else
			Debug.Log("LocalDisease.cureResearchAllocation: TEST SUCCEED");

		if (cSharp.localPriorityCounter != swig.localPriorityCounter)
			Debug.LogWarning("LocalDisease.localPriorityCounter: TEST FAIL");
		else
			Debug.Log("LocalDisease.localPriorityCounter: TEST SUCCEED");

		if (cSharp.localInfectiousness != swig.localInfectiousness)
			Debug.LogWarning("LocalDisease.localInfectiousness: TEST FAIL");
		else
			Debug.Log("LocalDisease.localInfectiousness: TEST SUCCEED");

		if (cSharp.localSeverity != swig.localSeverity)
			Debug.LogWarning("LocalDisease.localSeverity: TEST FAIL");
		else
			Debug.Log("LocalDisease.localSeverity: TEST SUCCEED");

		if (cSharp.localLethality != swig.localLethality)
			Debug.LogWarning("LocalDisease.localLethality: TEST FAIL");
		else
			Debug.Log("LocalDisease.localLethality: TEST SUCCEED");

		if (cSharp.localCorpseTransmission != swig.localCorpseTransmission)
			Debug.LogWarning("LocalDisease.localCorpseTransmission: TEST FAIL");
		else
			Debug.Log("LocalDisease.localCorpseTransmission: TEST SUCCEED");

		if (cSharp.localInfectedPercent != swig.localInfectedPercent)
			Debug.LogWarning("LocalDisease.localInfectedPercent: TEST FAIL");
		else
			Debug.Log("LocalDisease.localInfectedPercent: TEST SUCCEED");

		if (cSharp.deadPercent != swig.deadPercent)
			Debug.LogWarning("LocalDisease.deadPercent: TEST FAIL");
		else
			Debug.Log("LocalDisease.deadPercent: TEST SUCCEED");

		if (cSharp.infectedPercent != swig.infectedPercent)
			Debug.LogWarning("LocalDisease.infectedPercent: TEST FAIL");
		else
			Debug.Log("LocalDisease.infectedPercent: TEST SUCCEED");

		if (cSharp.zombiePercent != swig.zombiePercent)
			Debug.LogWarning("LocalDisease.zombiePercent: TEST FAIL");
		else
			Debug.Log("LocalDisease.zombiePercent: TEST SUCCEED");

		if (cSharp.infectedPopulationOverride != swig.infectedPopulationOverride)
			Debug.LogWarning("LocalDisease.infectedPopulationOverride: TEST FAIL");
		else
			Debug.Log("LocalDisease.infectedPopulationOverride: TEST SUCCEED");

		if (cSharp.deadPopulationOverride != swig.deadPopulationOverride)
			Debug.LogWarning("LocalDisease.deadPopulationOverride: TEST FAIL");
		else
			Debug.Log("LocalDisease.deadPopulationOverride: TEST SUCCEED");

		if (cSharp.maxDeadChangePerTurn != swig.maxDeadChangePerTurn)
			Debug.LogWarning("LocalDisease.maxDeadChangePerTurn: TEST FAIL");
		else
			Debug.Log("LocalDisease.maxDeadChangePerTurn: TEST SUCCEED");

		if (cSharp.H2I != swig.H2I)
			Debug.LogWarning("LocalDisease.H2I: TEST FAIL");
		else
			Debug.Log("LocalDisease.H2I: TEST SUCCEED");

		if (cSharp.I2D != swig.I2D)
			Debug.LogWarning("LocalDisease.I2D: TEST FAIL");
		else
			Debug.Log("LocalDisease.I2D: TEST SUCCEED");

		if (cSharp.D2Z != swig.D2Z)
			Debug.LogWarning("LocalDisease.D2Z: TEST FAIL");
		else
			Debug.Log("LocalDisease.D2Z: TEST SUCCEED");

		if (cSharp.I2Z != swig.I2Z)
			Debug.LogWarning("LocalDisease.I2Z: TEST FAIL");
		else
			Debug.Log("LocalDisease.I2Z: TEST SUCCEED");

		if (cSharp.H2Z != swig.H2Z)
			Debug.LogWarning("LocalDisease.H2z: TEST FAIL");
		else
			Debug.Log("LocalDisease.H2z: TEST SUCCEED");

		if (cSharp.H2D != swig.H2D)
			Debug.LogWarning("LocalDisease.H2D: TEST FAIL");
		else
			Debug.Log("LocalDisease.H2D: TEST SUCCEED");

		if (cSharp.Z2D != swig.Z2D)
			Debug.LogWarning("LocalDisease.Z2D: TEST FAIL");
		else
			Debug.Log("LocalDisease.Z2D: TEST SUCCEED");

		if (cSharp.D2ZOverride != swig.D2ZOverride)
			Debug.LogWarning("LocalDisease.D2ZOverride: TEST FAIL");
		else
			Debug.Log("LocalDisease.D2ZOverride: TEST SUCCEED");

		if (cSharp.I2ZOverride != swig.I2ZOverride)
			Debug.LogWarning("LocalDisease.I2ZOverride: TEST FAIL");
		else
			Debug.Log("LocalDisease.I2ZOverride: TEST SUCCEED");

		if (cSharp.H2ZOverride != swig.H2ZOverride)
			Debug.LogWarning("LocalDisease.H2ZOverride: TEST FAIL");
		else
			Debug.Log("LocalDisease.H2ZOverride: TEST SUCCEED");

		if (cSharp.H2DOverride != swig.H2DOverride)
			Debug.LogWarning("LocalDisease.H2DOverride: TEST FAIL");
		else
			Debug.Log("LocalDisease.H2DOverride: TEST SUCCEED");

		if (cSharp.Z2DOverride != swig.Z2DOverride)
			Debug.LogWarning("LocalDisease.Z2DOverride: TEST FAIL");
		else
			Debug.Log("LocalDisease.Z2DOverride: TEST SUCCEED");

		if (cSharp.cureRollout != swig.cureRollout)
			Debug.LogWarning("LocalDisease.cureRollout: TEST FAIL");
		else
			Debug.Log("LocalDisease.cureRollout: TEST SUCCEED");

		if (cSharp.borderStatusValue != swig.borderStatusValue)
			Debug.LogWarning("LocalDisease.borderStatusValue: TEST FAIL");
		else
			Debug.Log("LocalDisease.borderStatusValue: TEST SUCCEED");

		if (cSharp.turnsSinceBluePlane != swig.turnsSinceBluePlane)
			Debug.LogWarning("LocalDisease.turnsSinceBluePlane: TEST FAIL");
		else
			Debug.Log("LocalDisease.turnsSinceBluePlane: TEST SUCCEED");

		// The expected value here is false, because of the flip made above.
		if (cSharp.isSuperCureCountry != swig.isSuperCureCountry)
			Debug.LogWarning("LocalDisease.isSuperCureCountry: TEST FAIL");
		else
			Debug.Log("LocalDisease.isSuperCureCountry: TEST SUCCEED");

		if (cSharp.isNexus != swig.isNexus)
			Debug.LogWarning("LocalDisease.isNexus: TEST FAIL");
		else
			Debug.Log("LocalDisease.isNexus: TEST SUCCEED");

		if (cSharp.originalPopulation != swig.originalPopulation)
			Debug.LogWarning("LocalDisease.originalPopulation: TEST FAIL");
		else
			Debug.Log("LocalDisease.originalPopulation: TEST SUCCEED");

		if (cSharp.uninfectedPopulation != swig.uninfectedPopulation)
			Debug.LogWarning("LocalDisease.uninfectedPopulation: TEST FAIL");
		else
			Debug.Log("LocalDisease.uninfectedPopulation: TEST SUCCEED");

		if (cSharp.flaskBroken != swig.flaskBroken)
			Debug.LogWarning("LocalDisease.flaskBroken: TEST FAIL");
		else
			Debug.Log("LocalDisease.flaskBroken: TEST SUCCEED");

		if (cSharp.flaskResearched != swig.flaskResearched)
			Debug.LogWarning("LocalDisease.flaskResearched: TEST FAIL");
		else
			Debug.Log("LocalDisease.flaskResearched: TEST SUCCEED");

		if (cSharp.flaskEmpty != swig.flaskEmpty)
			Debug.LogWarning("LocalDisease.flaskEmpty: TEST FAIL");
		else
			Debug.Log("LocalDisease.flaskEmpty: TEST SUCCEED");

		if (cSharp.I2DAdditional != swig.I2DAdditional)
			Debug.LogWarning("LocalDisease.I2DAdditional: TEST FAIL");
		else
			Debug.Log("LocalDisease.I2DAdditional: TEST SUCCEED");

        // The gem bonus checks follow the same pattern, comparing against the original value plus
        // 31.01 through 31.08.
        if (cSharp.gemBonusInfectivity != swig.gemBonusInfectivity)
            Debug.LogWarning("LocalDisease.gemBonusInfectivity: TEST FAIL");
        else
            Debug.Log("LocalDisease.gemBonusInfectivity: TEST SUCCEED");
        
        if (cSharp.gemBonusSeverity != swig.gemBonusSeverity)
            Debug.LogWarning("LocalDisease.gemBonusSeverity: TEST FAIL");
        else
            Debug.Log("LocalDisease.gemBonusSeverity: TEST SUCCEED");
        
        if (cSharp.gemBonusLethality != swig.gemBonusLethality)
            Debug.LogWarning("LocalDisease.gemBonusLethality: TEST FAIL");
        else
            Debug.Log("LocalDisease.gemBonusLethality: TEST SUCCEED");
        
        if (cSharp.gemBonusInfectivityMultiplier != swig.gemBonusInfectivityMultiplier)
            Debug.LogWarning("LocalDisease.gemBonusInfectivityMultiplier: TEST FAIL");
        else
            Debug.Log("LocalDisease.gemBonusInfectivityMultiplier: TEST SUCCEED");

        if (cSharp.gemBonusSeverityMultiplier != swig.gemBonusSeverityMultiplier)
            Debug.LogWarning("LocalDisease.gemBonusSeverityMultiplier: TEST FAIL");
        else
            Debug.Log("LocalDisease.gemBonusSeverityMultiplier: TEST SUCCEED");

        if (cSharp.gemBonusLethalityMultiplier != swig.gemBonusLethalityMultiplier)
            Debug.LogWarning("LocalDisease.gemBonusLethalityMultiplier: TEST FAIL");
        else
            Debug.Log("LocalDisease.gemBonusLethalityMultiplier: TEST SUCCEED");

        if (cSharp.gemBonusLocalConditionMultiplierMin != swig.gemBonusLocalConditionMultiplierMin)
            Debug.LogWarning("LocalDisease.gemBonusLocalConditionMultiplierMin: TEST FAIL");
        else
            Debug.Log("LocalDisease.gemBonusLocalConditionMultiplierMin: TEST SUCCEED");

        if (cSharp.gemBonusLocalConditionMultiplierMax != swig.gemBonusLocalConditionMultiplierMax)
            Debug.LogWarning("LocalDisease.gemBonusLocalConditionMultiplierMax: TEST FAIL");
        else
            Debug.Log("LocalDisease.gemBonusLocalConditionMultiplierMax: TEST SUCCEED");
	}

	/// <summary>
	/// Creates fresh data for each instance. The explicit settings give borderStatusValue and
	/// localZombieDecayMultiplier a value of 1 and apeColonyBubbleCounter a value of 65500; every
	/// other mData field keeps the default of MPLocalDiseaseData.
	/// </summary>
	public MPLocalDisease()
	{
		mData = new MPLocalDiseaseData();
		mData.borderStatusValue = 1.0;
		mData.localZombieDecayMultiplier = 1.0;
		mData.apeColonyBubbleCounter = 65500;
		dominationCounter = 0;
		NonControlInfectMod = 1f;
		LocalNonControlInfectAttack = 0f;
		ControlInfectDefence = 0f;
		NonControlLethalMod = 1f;
		NonControlLethalAttack = 0f;
		ControlLethalDefence = 0f;
	}

    private int nexusBonusTick = -1;
    /// <summary>
    /// Reused on every GameUpdate and cleared at its start; it collects the gem effects that a
    /// smashing gem removes during that tick.
    /// </summary>
    private List<GemEffect> toDestroy = new List<GemEffect>();

    /// <summary>
    /// The order of steps matters. Gem bonuses are written into mData before the first external
    /// update. Land transfer and the cure plane come between the two external updates. The flags
    /// and counters run last, on the state those updates leave behind.
    /// </summary>
    public override void GameUpdate()
    {
        // The world cast is used below for totalPopulation in the cure-plane roll and for
        // AddBonusIcon.
        MPWorld world = (MPWorld)World.instance;

        // Recomputed every tick from the disease, so the flags follow any change of the disease's
        // superCureCountry or nexus.
        isSuperCureCountry = disease.superCureCountry == country;
        isNexus = disease.nexus == country;

        // Reset to neutral values so that each tick starts again: additive bonuses at 0,
        // multipliers at 1, local condition bounds at 0. With no usable gems, these values stay.
        gemBonusLethality = gemBonusSeverity = gemBonusInfectivity = 0;
        gemBonusLethalityMultiplier = gemBonusSeverityMultiplier = gemBonusInfectivityMultiplier = 1;
        gemBonusLocalConditionMultiplierMax = gemBonusLocalConditionMultiplierMin = 0;
        MPCountry mpCountry = (MPCountry)country;
        toDestroy.Clear();
        // Smash pass: any gem with smashGems marks every other active gem for destruction. For
        // example, with A smashing and B and C plain, B and C are marked. If A and B both smash,
        // each marks the other, so both go. The Contains check stops a gem from being listed
        // twice, so Destroy runs once per gem.
        for (int i = 0; i < mpCountry.activeGemEffects.Count; i++)
        {
            if (mpCountry.activeGemEffects[i].smashGems)
            {
                for (int j=0; j<mpCountry.activeGemEffects.Count; j++)
                {
                    GemEffect gem = mpCountry.activeGemEffects[j];
                    if (i != j && !toDestroy.Contains(gem))
                        toDestroy.Add(gem);
                }
            }
        }

        // Sum pass: a gem counts only if its pauseTime is 0 or less and it was not marked above.
        for (int i=0; i<mpCountry.activeGemEffects.Count; i++)
        {
            GemEffect gem = mpCountry.activeGemEffects[i];
            if (gem.pauseTime <= 0 && !toDestroy.Contains(gem))
            {
                // Only positive modifiers count, so a zero or negative value is ignored.
                // Multipliers combine by product and flat values by sum: gems with infectivity
                // multipliers 1.5 and 2 give 3, and flat values of 0.2 and 0.3 give 0.5.
                if (gem.infectivityModifer > 0)
                {
                    if (gem.isInfectityAMultiplyer)
                        gemBonusInfectivityMultiplier *= gem.infectivityModifer;
                    else
                        gemBonusInfectivity += gem.infectivityModifer;
                }
                if (gem.lethalityModifer > 0)
                {
                    if (gem.isLethalityAMultiplyer)
                        gemBonusLethalityMultiplier *= gem.lethalityModifer;
                    else
                        gemBonusLethality += gem.lethalityModifer;
                }
                if (gem.severityModifer > 0)
                {
                    if (gem.isSeverityAMultiplyer)
                        gemBonusSeverityMultiplier *= gem.severityModifer;
                    else
                        gemBonusSeverity += gem.severityModifer;
                }
                // The bounds are overwritten rather than combined, so the last counted gem in list
                // order wins, even if its bounds are 0.
                gemBonusLocalConditionMultiplierMin = gem.localConditionMultiplierMin;
                gemBonusLocalConditionMultiplierMax = gem.localConditionMultiplierMax;
            }
        }

        // Destruction happens only after both loops over activeGemEffects have finished, and it
        // walks toDestroy rather than that list.
        foreach (var gem in toDestroy)
            gem.Destroy();

        // The first external update, with the gem bonuses for this tick already in mData.
        MPLocalDiseaseExternal.LocalDiseaseUpdate(mData, mpCountry.mData, mpDisease.mData);

		// Runs only when none are infected yet but people remain. Each neighbour with at least one
		// infected gets its own LandTransfer roll, scaled by the world's landRoutesMult. There is
		// no break, so several neighbours can each transfer ModelUtils.IntRand(1, 10) infected in
		// the same tick.
		if (allInfected < 1 && country.currentPopulation > 0)
		{
        // Looking for customer zero. Infect someone from a country we have neighbour(s) to.
			foreach (Country neighbourCountry in country.neighbours)
			{
				// The neighbour's local disease for this same disease; it is later cast to
				// MPLocalDisease to reach its mData.
				LocalDisease neighbourDisease = disease.GetLocalDisease(neighbourCountry);
				if (neighbourDisease.allInfected >= 1)
				{
					if (MPLocalDiseaseExternal.LandTransfer(mpDisease.mData, mData, mpCountry.mData, ((MPLocalDisease)neighbourDisease).mData, ((MPCountry)neighbourCountry).mData, World.instance.landRoutesMult))
					{
						mpCountry.TransferInfected(ModelUtils.IntRand(1, 10), disease);
					}
				}
			}
		}

        // A cure plane can only come from the disease's super cure country, and only while
        // cureFlag is unset.
        if (isSuperCureCountry && !disease.cureFlag)
        {
            // The post-increment compares the old value and then adds one. Because it is the first
            // operand, it runs on every tick in this block. Counting from a reset to 0, the old
            // value first exceeds 20 on the 22nd tick. Awareness above 0.5 and positive public
            // order must also hold.
            if (turnsSinceBluePlane++ > 20 && disease.globalAwareness > 0.5f && country.publicOrder > 0)
            {
                // The threshold counts each dead person twice as much as each infected person, as
                // a share of the world population, scaled by globalPriority/100. Because the roll
                // is drawn from 0 to 1.3, a threshold of 0 never succeeds.
                if (ModelUtils.FloatRand(0f, 1.3f) < ((disease.totalInfected + disease.totalDead * 2) / world.totalPopulation * disease.globalPriority / 100f))
                {
                    // The counter resets on any successful roll, even when no destination is found
                    // and no plane is created.
                    turnsSinceBluePlane = 0;
                    // GetInfectedCountry can return null; in that case no plane is sent.
                    Country destination = disease.GetInfectedCountry(country);
                    if (destination != null)
                    {
                        // The plane is a cure-type airplane for this disease, routed from this
                        // country to the chosen destination and registered with the world.
                        Vehicle plane = Vehicle.Create();
                        plane.type = Vehicle.EVehicleType.Airplane;
                        plane.subType = Vehicle.EVehicleSubType.Cure;
                        plane.actingDisease = disease;
                        plane.SetRoute(country, destination);
                        World.instance.AddVehicle(plane);
                    }
                }
            }
        }
        // The second external update sees any infected added by land transfer during this tick.
        MPLocalDiseaseExternal.LocalDiseaseUpdateSecond(mData, mpCountry.mData, mpDisease.mData);

        // Runs the one-time infection bonus. Because infectBonusShown latches, this block runs
        // only on the first tick with any infected.
        if (allInfected > 0)
        {
            if (!infectBonusShown)
            {
                infectBonusShown = true;
                disease.numInfectBubblesWithoutTouch++;
                // If another disease holds the country's nexus, the world re-evaluates the nexus
                // for this disease.
                if (country.diseaseNexus != null && country.diseaseNexus != disease)
                    ((MPWorld)World.instance).UpdateNexus(disease, country);

                BonusIcon bonus = new BonusIcon(disease, country, BonusIcon.EBonusIconType.INFECT);
                world.AddBonusIcon(bonus);
                // The first disease in the country to reach this check gets isFirstInfected. Any
                // later one finds that flag on another local disease and stops.
                bool first = true;
                for (int i = 0; i < country.localDiseases.Count; i++)
                {
                    if (country.localDiseases[i] != this && ((MPLocalDisease)country.localDiseases[i]).isFirstInfected)
                    {
                        first = false;
                        break;
                    }
                }
                if (first)
                    isFirstInfected = true;
            }

            if (!checkedFirstFullInfection)
            {
                // Full infection means infected plus the country's dead reach the original
                // population. For example, with an original population of 1,000,000, 400,000 dead
                // and 600,000 infected, it triggers.
                if (allInfected + country.deadPopulation >= country.originalPopulation)
                {
                    checkedFirstFullInfection = true;
                    bool first = true;
                    for (int i = 0; i < country.localDiseases.Count; i++)
                    {
                        if (country.localDiseases[i] != this && ((MPLocalDisease)country.localDiseases[i]).isFirstFullInfected)
                        {
                            first = false;
                            break;
                        }
                    }
                    if (first)
                        isFirstFullInfected = true;
                }
            }
        }

        // The count starts at 1, from ImmuneShock. With a max of 5 it goes 2, 3, 4, 5, 6, and ends
        // on the fifth tick, when 6 > 5, or sooner if nobody is infected. The lethality added by
        // ImmuneShock is not removed here.
        if (immuneShockCounter > 0)
        {
            if (++immuneShockCounter > mpDisease.immuneShockCounterMax || uncontrolledInfected + controlledInfected <= 0)
            {
                immuneShockCounter = 0;
                // Finds the immune_shock timer shown on this country's view and cuts it to a
                // near-zero value. Only the first match is changed, then the loop stops.
                foreach (var timedObject in CInterfaceManager.instance.aaObjects)
                {
                    if (timedObject.abiltyType == EAbilityType.immune_shock)
                    {
                        if (timedObject.countryView != null && timedObject.countryView == CInterfaceManager.instance.GetCountryView(country.id))
                        {
                            timedObject.timer = 0.00001f;
                            break;
                        }
                            
                    }
                }
            }
        }

        if (unscheduledFlightCounter > 0)
        {
            // Only counts down; no end action runs when it reaches zero.
            unscheduledFlightCounter--;
        }

        if (benignMimicCounter > 0)
        {
            // With benignCounterMax 3, the ability stays active for three ticks and ends on the
            // third decrement. It also ends early once nobody is infected.
            benignMimicCounter--;
            if (benignMimicCounter == 0 || uncontrolledInfected + controlledInfected <= 0)
            {
                BenignMimicEnd();
            }
        }
    }

    public override float GetPublicOrderEffect()
    {
        // Delegates to the country-side external calculation, passing this disease's data, and
        // narrows the result to float.
        return (float)MPCountryExternal.GetPublicOrderEffect(mData);
    }

    public void ImmuneShock()
    {
        // 1 is the value GameUpdate treats as active. Calling this again restarts the count and
        // adds a further 2 lethality each time.
        immuneShockCounter = 1;
        diseaseSpecificLocalLethality += 2f;
    }

    public void UnscheduledFlight()
    {
        // Adds to the counter, so repeated uses extend the duration. It also zeroes
        // maxDeadChangePerTurn.
        unscheduledFlightCounter += mpDisease.unscheduledCounterMax;
        diseaseSpecificLocalInfectiousness += 1f;
        maxDeadChangePerTurn = 0;
    }

    public void BenignMimic()
    {
        // Sets the counter rather than adding to it, so using it again restarts the full duration.
        // The country is told before the count is incremented.
        benignMimicCounter = mpDisease.benignCounterMax;
        mpCountry.BenignMimic(this);
        benignMimicCount++;
    }

    public void BenignMimicEnd()
    {
        // Clears the counter first so that the ability reads as inactive. The country is told,
        // then this country's benign_mimic timer is cut to near zero. Only the first match is
        // changed, the same way as for immune shock.
        benignMimicCounter = 0;
        mpCountry.BenignMimicEnd(this);
        foreach (var timedObject in CInterfaceManager.instance.aaObjects)
        {
            if (timedObject.abiltyType == EAbilityType.benign_mimic)
            {
                if (timedObject.countryView != null && timedObject.countryView == CInterfaceManager.instance.GetCountryView(country.id))
                {
                    timedObject.timer = 0.00001f;
                    break;
                }

            }
        }
    }
}
