/*
 * Tracks one disease's state in one country for the co-op mode. Nearly every value lives in a
 * CoopLocalDiseaseData block that the overriding properties read and write, so base LocalDisease
 * code and the CoopLocalDiseaseExternal routines work on the same numbers. Each turn, GameUpdate
 * refreshes the super-cure and nexus flags, clears the gem bonuses and runs the first external
 * update. It then may pull infection in from infected neighbours, may launch a cure airplane, runs
 * the second external update, does the first-infection bookkeeping and ticks the timed effects.
 * ImmuneShock, UnscheduledFlight, BenignMimic, InfectBoost and LethalBoost start those effects,
 * and the countdowns in GameUpdate call the matching End methods.
 */
using System;
using UnityEngine;

/// <summary>
/// Members declared directly here, such as the first-infection flags, dominationCounter and the six
/// float auto-properties, live on this object rather than in mData. They are therefore not among
/// the data handed to the external update routines.
/// </summary>
public class CoopLocalDisease : LocalDisease
{
	public bool isVisible;

	/// <summary>
	/// Created in the constructor and replaced nowhere in the shown code. Every overriding property
	/// forwards to it, and GameUpdate passes it to the external routines, so a value written
	/// through a property is exactly what those routines see.
	/// </summary>
	public CoopLocalDiseaseData mData;

	private int nexusBonusTick = -1;

    /// <summary>
    /// Starts at 0 in the constructor; nothing in the shown code changes it afterwards.
    /// </summary>
    public double dominationCounter;
    /// <summary>
    /// GameUpdate claims this only on the turn this disease first has infected people in the
    /// country, and only when no other local disease there already holds the flag. Diseases update
    /// one after another, so when two become present in the same turn, the one updated first takes
    /// the flag.
    /// </summary>
    public bool isFirstInfected = false;
    /// <summary>
    /// Claimed the same way as isFirstInfected, but at the first full infection: the moment
    /// infected plus dead reach the original population.
    /// </summary>
    public bool isFirstFullInfected = false;
    /// <summary>
    /// Latches the full-infection check so it runs once. The latch is set whether or not the claim
    /// on isFirstFullInfected succeeds, so a disease that loses the race never tries again.
    /// </summary>
    public bool checkedFirstFullInfection = false;

    /// <summary>
    /// Like every overriding property below, this keeps no state of its own: the getter and setter
    /// go straight to mData. Replacing mData therefore replaces all of these values at once.
    /// </summary>
    public override int countryNumber
    {
        get
        {
            return mData.countryNumber;
        }
        set
        {
            mData.countryNumber = value;
        }
    }

    public override int diseaseID
    {
        get
        {
            return mData.diseaseID;
        }
        set
        {
            mData.diseaseID = value;
        }
    }

    public override long killedPopulation
    {
        get
        {
            return mData.killedPopulation;
        }
        set
        {
            mData.killedPopulation = value;
        }
    }

    /// <summary>
    /// A negative value is logged as an error but still stored, so callers must not rely on this
    /// setter to clamp. The same holds for uncontrolledInfected below.
    /// </summary>
    public override long _controlledInfected
    {
        get
        {
            return mData._controlledInfected;
        }
        set
        {
			if (value < 0)
				Debug.LogError("Negative controlled infected!");

			mData._controlledInfected = value;
        }
    }

    public override long zombie
    {
        get
        {
            return mData.zombie;
        }
        set
        {
            mData.zombie = value;
        }
    }

    public override long uncontrolledInfected
    {
        get
        {
            return mData.uncontrolledInfected;
        }
        set
        {
			if (value < 0)
				Debug.LogError("Negative uncontrolled infected!");
            mData.uncontrolledInfected = value;
        }
    }

	/// <summary>
	/// These six modifiers are plain auto-properties outside mData. The constructor sets the two
	/// Mod values to 1.0 and the attack and defence values to 0, and no shown code changes them.
	/// </summary>
	public float NonControlInfectMod { get; set; }
	public float LocalNonControlInfectAttack { get; set; }
	public float ControlInfectDefence { get; set; }
	public float NonControlLethalMod { get; set; }
	public float NonControlLethalAttack { get; set; }
	public float ControlLethalDefence { get; set; }

    public override long prevKilled
    {
        get
        {
            return mData.prevKilled;
        }
        set
        {
            mData.prevKilled = value;
        }
    }

    public override long prevInfected
    {
        get
        {
            return mData.prevInfected;
        }
        set
        {
            mData.prevInfected = value;
        }
    }

    public override long prevZombie
    {
        get
        {
            return mData.prevZombie;
        }
        set
        {
            mData.prevZombie = value;
        }
    }

    public override long prevInfectedApes
    {
        get
        {
            return mData.prevInfectedApes;
        }
        set
        {
            mData.prevInfectedApes = value;
        }
    }

    /// <summary>
    /// The data block stores this as a wider floating type and the getter narrows it to float. A
    /// value set through the property round-trips unchanged, but a more precise value written into
    /// mData by the external code is rounded when read here.
    /// </summary>
    public override float localPriority
    {
        get
        {
            return (float)mData.localPriority;
        }
        set
        {
            mData.localPriority = value;
        }
    }

    public override float localBonusPriority
    {
        get
        {
            return (float)mData.localBonusPriority;
        }
        set
        {
            mData.localBonusPriority = value;
        }
    }

    public override float localCureResearch
    {
        get
        {
            return (float)mData.localCureResearch;
        }
        set
        {
            mData.localCureResearch = value;
        }
    }

    public override float cureResearchAllocation
    {
        get
        {
            return (float)mData.cureResearchAllocation;
        }
        set
        {
            mData.cureResearchAllocation = value;
        }
    }

    public override float localPriorityCounter
    {
        get
        {
            return (float)mData.localPriorityCounter;
        }
        set
        {
            mData.localPriorityCounter = value;
        }
    }

    public override float localInfectiousness
    {
        get
        {
            return (float)mData.localInfectiousness;
        }
        set
        {
            mData.localInfectiousness = value;
        }
    }

    public override float localSeverity
    {
        get
        {
            return (float)mData.localSeverity;
        }
        set
        {
            mData.localSeverity = value;
        }
    }

    public override float localLethality
    {
        get
        {
            return (float)mData.localLethality;
        }
        set
        {
            mData.localLethality = value;
        }
    }

    public override float localCorpseTransmission
    {
        get
        {
            return (float)mData.localCorpseTransmission;
        }
        set
        {
            mData.localCorpseTransmission = value;
        }
    }

    public override float localInfectedPercent
    {
        get
        {
            return (float)mData.localInfectedPercent;
        }
        set
        {
            mData.localInfectedPercent = value;
        }
    }

    public override float deadPercent
    {
        get
        {
            return (float)mData.deadPercent;
        }
        set
        {
            mData.deadPercent = value;
        }
    }
    public override float infectedPercent
    {
        get
        {
            return (float)mData.infectedPercent;
        }
        set
        {
            mData.infectedPercent = value;
        }
    }

    public override float zombiePercent
    {
        get
        {
            return (float)mData.zombiePercent;
        }
        set
        {
            mData.zombiePercent = value;
        }
    }

    public override float infectedPopulationOverride
    {
        get
        {
            return (float)mData.infectedPopulationOverride;
        }
        set
        {
            mData.infectedPopulationOverride = value;
        }
    }

    public override float deadPopulationOverride
    {
        get
        {
            return (float)mData.deadPopulationOverride;
        }
        set
        {
            mData.deadPopulationOverride = value;
        }
    }

    public override float maxDeadChangePerTurn
    {
        get
        {
            return (float)mData.maxDeadChangePerTurn;
        }
        set
        {
            mData.maxDeadChangePerTurn = value;
        }
    }

    public override float H2I
    {
        get
        {
            return (float)mData.H2I;
        }
        set
        {
            mData.H2I = value;
        }
    }

    public override float I2D
    {
        get
        {
            return (float)mData.I2D;
        }
        set
        {
            mData.I2D = value;
        }
    }

    public override float D2Z
    {
        get
        {
            return (float)mData.D2Z;
        }
        set
        {
            mData.D2Z = value;
        }
    }

    public override float I2Z
    {
        get
        {
            return (float)mData.I2Z;
        }
        set
        {
            mData.I2Z = value;
        }
    }

    public override float H2Z
    {
        get
        {
            return (float)mData.H2Z;
        }
        set
        {
            mData.H2Z = value;
        }
    }

    public override float H2D
    {
        get
        {
            return (float)mData.H2D;
        }
        set
        {
            mData.H2D = value;
        }
    }

    public override float Z2D
    {
        get
        {
            return (float)mData.Z2D;
        }
        set
        {
            mData.Z2D = value;
        }
    }

    public override float D2ZOverride
    {
        get
        {
            return (float)mData.D2ZOverride;
        }
        set
        {
            mData.D2ZOverride = value;
        }
    }

    public override float I2ZOverride
    {
        get
        {
            return (float)mData.I2ZOverride;
        }
        set
        {
            mData.I2ZOverride = value;
        }
    }

    public override float H2ZOverride
    {
        get
        {
            return (float)mData.H2ZOverride;
        }
        set
        {
            mData.H2ZOverride = value;
        }
    }

    public override float H2DOverride
    {
        get
        {
            return (float)mData.H2DOverride;
        }
        set
        {
            mData.H2DOverride = value;
        }
    }

    public override float Z2DOverride
    {
        get
        {
            return (float)mData.Z2DOverride;
        }
        set
        {
            mData.Z2DOverride = value;
        }
    }

    public override float cureRollout
    {
        get
        {
            return (float)mData.cureRollout;
        }
        set
        {
            mData.cureRollout = value;
        }
    }

    public override float borderStatusValue
    {
        get
        {
            return (float)mData.borderStatusValue;
        }
        set
        {
            mData.borderStatusValue = value;
        }
    }

    public override int turnsSinceBluePlane
    {
        get
        {
            return mData.turnsSinceBluePlane;
        }
        set
        {
            mData.turnsSinceBluePlane = value;
        }
    }

    public override bool isSuperCureCountry
    {
        get
        {
            return mData.isSuperCureCountry;
        }
        set
        {
            mData.isSuperCureCountry = value;
        }
    }

    public override bool isNexus
    {
        get
        {
            return mData.isNexus;
        }
        set
        {
            mData.isNexus = value;
        }
    }

    public override int zombieInactivityCounter
    {
        get
        {
            return mData.zombieInactivityCounter;
        }
        set
        {
            mData.zombieInactivityCounter = value;
        }
    }

    public override float localZombieCombatStrength
    {
        get
        {
            return (float)mData.localZombieCombatStrength;
        }
        set
        {
            mData.localZombieCombatStrength = value;
        }
    }
    public override float localZombieCombatStrengthMax
    {
        get
        {
            return (float)mData.localZombieCombatStrengthMax;
        }
        set
        {
            mData.localZombieCombatStrengthMax = value;
        }
    }
    public override float localZombieDecayMultiplier
    {
        get
        {
            return (float)mData.localZombieDecayMultiplier;
        }
        set
        {
            mData.localZombieDecayMultiplier = value;
        }
    }
    public override float localZombieDecayOverride
    {
        get
        {
            return (float)mData.localZombieDecayOverride;
        }
        set
        {
            mData.localZombieDecayOverride = value;
        }
    }

    public override float maxDecayChangePerTurn
    {
        get
        {
            return (float)mData.maxDecayChangePerTurn;
        }
        set
        {
            mData.maxDecayChangePerTurn = value;
        }
    }

    public override long originalPopulation
    {
        get
        {
            return mData.originalPopulation;
        }
        set
        {
            mData.originalPopulation = value;
        }
    }
	
	public override long uninfectedPopulation
	{
		get
		{
			return mData.uninfectedPopulation;
		}
		set
		{
			mData.uninfectedPopulation = value;
		}
	}

    public override int flaskBroken
    {
        get
        {
            return mData.flaskBroken;
        }
        set
        {
            mData.flaskBroken = value;
        }
    }

    public override int flaskResearched
    {
        get
        {
            return mData.flaskResearched;
        }
        set
        {
            mData.flaskResearched = value;
        }
    }

    public override int flaskEmpty
    {
        get
        {
            return mData.flaskEmpty;
        }
        set
        {
            mData.flaskEmpty = value;
        }
    }

    public override float I2DAdditional
    {
        get
        {
            return (float)mData.I2DAdditional;
        }
        set
        {
            mData.I2DAdditional = value;
        }
    }

    public override long apeHealthyPopulation
    {
        get
        {
            return mData.apeHealthyPopulation;
        }
        set
        {
            mData.apeHealthyPopulation = value;
        }
    }

    public override long apeDeadPopulation
    {
        get
        {
            return mData.apeDeadPopulation;
        }
        set
        {
            mData.apeDeadPopulation = value;
        }
    }

    public override long apeInfectedPopulation
    {
        get
        {
            return mData.apeInfectedPopulation;
        }
        set
        {
            mData.apeInfectedPopulation = value;
        }
    }

    public override float healthyImmunePercent
    {
        get
        {
            return (float)mData.healthyImmunePercent;
        }
        set
        {
            mData.healthyImmunePercent = value;
        }
    }

    public override float healthySusceptiblePercent
    {
        get
        {
            return (float)mData.healthySusceptiblePercent;
        }
        set
        {
            mData.healthySusceptiblePercent = value;
        }
    }

    public override float apeTotalAlivePopulation
    {
        get
        {
            return (float)mData.apeTotalAlivePopulation;
        }
        set
        {
            mData.apeTotalAlivePopulation = value;
        }
    }

    public override float apeH2I
    {
        get
        {
            return (float)mData.apeH2I;
        }
        set
        {
            mData.apeH2I = value;
        }
    }

    public override float apeI2D
    {
        get
        {
            return (float)mData.apeI2D;
        }
        set
        {
            mData.apeI2D = value;
        }
    }

    public override float apeH2D
    {
        get
        {
            return (float)mData.apeH2D;
        }
        set
        {
            mData.apeH2D = value;
        }
    }

    public override float apePercCaptivity
    {
        get
        {
            return (float)mData.apePercCaptivity;
        }
        set
        {
            mData.apePercCaptivity = value;
        }
    }

    public override float apeHealthyPercent
	{
        get
        {
            return (float)mData.apeHealthyPercent;
        }
        set
        {
            mData.apeHealthyPercent = value;
        }
    }

    public override float apeInfectedPercent
    {
        get
        {
            return (float)mData.apeInfectedPercent;
        }
        set
        {
            mData.apeInfectedPercent = value;
        }
    }

    public override float apeDeadPercent
    {
        get
        {
            return (float)mData.apeDeadPercent;
        }
        set
        {
            mData.apeDeadPercent = value;
        }
    }

    public override float immuneH2D
    {
        get
        {
            return (float)mData.immuneH2D;
        }
        set
        {
            mData.immuneH2D = value;
        }
    }

    public override float susceptibleH2D
    {
        get
        {
            return (float)mData.susceptibleH2D;
        }
        set
        {
            mData.susceptibleH2D = value;
        }
    }

    public override float apePriorityLevelLocal
    {
        get
        {
            return (float)mData.apePriorityLevelLocal;
        }
        set
        {
            mData.apePriorityLevelLocal = value;
        }
    }

    public override float apePriorityLevelLocalRaw
    {
        get
        {
            return (float)mData.apePriorityLevelLocalRaw;
        }
        set
        {
            mData.apePriorityLevelLocalRaw = value;
        }
    }

    public override float apeActivityLevel
    {
        get
        {
            return (float)mData.apeActivityLevel;
        }
        set
        {
            mData.apeActivityLevel = value;
        }
    }

    public override int apeStatusRampage
    {
        get
        {
            return mData.apeStatusRampage;
        }
        set
        {
            mData.apeStatusRampage = value;
        }
    }

    public override int daysSinceLocalDrone
    {
        get
        {
            return mData.daysSinceLocalDrone;
        }
        set
        {
            mData.daysSinceLocalDrone = value;
        }
    }

    public override int apeHiddenCounter
    {
        get
        {
            return mData.apeHiddenCounter;
        }
        set
        {
            mData.apeHiddenCounter = value;
        }
    }

    public override int apeRampageCounter
    {
        get
        {
            return mData.apeRampageCounter;
        }
        set
        {
            mData.apeRampageCounter = value;
        }
    }

    public override int apeFirstInfectionEffectDone
    {
        get
        {
            return mData.apeFirstInfectionEffectDone;
        }
        set
        {
            mData.apeFirstInfectionEffectDone = value;
        }
    }

    public override float apeSuitability
    {
        get
        {
            return (float)mData.apeSuitability;
        }
        set
        {
            mData.apeSuitability = value;
        }
    }

    public override int masterLabFlag
    {
        get
        {
            return mData.masterLabFlag;
        }
        set
        {
            mData.masterLabFlag = value;
        }
    }

    public override int apeRampageMission
    {
        get
        {
            return mData.apeRampageMission;
        }
        set
        {
            mData.apeRampageMission = value;
        }
    }

    public override float localApeInfectiousness
    {
        get
        {
            return (float)mData.localApeInfectiousness;
        }
        set
        {
            mData.localApeInfectiousness = value;
        }
    }

    public override float localApeLethality
    {
        get
        {
            return (float)mData.localApeLethality;
        }
        set
        {
            mData.localApeLethality = value;
        }
    }

    public override float apePopMod
    {
        get
        {
            return (float)mData.apePopMod;
        }
        set
        {
            mData.apePopMod = value;
        }
    }

    public override float apeInfectionRate
    {
        get
        {
            return (float)mData.apeInfectionRate;
        }
        set
        {
            mData.apeInfectionRate = value;
        }
    }

    public override float humanStrength
    {
        get
        {
            return (float)mData.humanStrength;
        }
        set
        {
            mData.humanStrength = value;
        }
    }

    public override float localApeStrength
    {
        get
        {
            return (float)mData.localApeStrength;
        }
        set
        {
            mData.localApeStrength = value;
        }
    }

    public override float apeActivityImpact
    {
        get
        {
            return (float)mData.apeActivityImpact;
        }
        set
        {
            mData.apeActivityImpact = value;
        }
    }

    public override int apeColonyBubbleCounter
    {
        get
        {
            return mData.apeColonyBubbleCounter;
        }
        set
        {
            mData.apeColonyBubbleCounter = value;
        }
    }

    public override int droneAttackSuccessFlag
    {
        get
        {
            return mData.droneAttackSuccessFlag;
        }
        set
        {
            mData.droneAttackSuccessFlag = value;
        }
    }

    public override float localDroneCounter
    {
        get
        {
            return (float)mData.localDroneCounter;
        }
        set
        {
            mData.localDroneCounter = value;
        }
    }

	/// <summary>
	/// Unlike the members above, the gem bonus members are double and are not overrides. GameUpdate
	/// resets all eight at the start of every turn, so a bonus only lasts if it is applied again
	/// after that reset within the same turn.
	/// </summary>
	public double gemBonusInfectivity
	{
		get
		{
			return this.mData.gemBonusInfectivity;
		}
		set
		{
			this.mData.gemBonusInfectivity = value;
		}
	}
	public double gemBonusSeverity
	{
		get
		{
			return this.mData.gemBonusSeverity;
		}
		set
		{
			this.mData.gemBonusSeverity = value;
		}
	}
	public double gemBonusLethality
	{
		get
		{
			return this.mData.gemBonusLethality;
		}
		set
		{
			this.mData.gemBonusLethality = value;
		}
	}
	public double gemBonusInfectivityMultiplier
	{
		get
		{
			return this.mData.gemBonusInfectivityMultiplier;
		}
		set
		{
			this.mData.gemBonusInfectivityMultiplier = value;
		}
	}
	public double gemBonusSeverityMultiplier
	{
		get
		{
			return this.mData.gemBonusSeverityMultiplier;
		}
		set
		{
			this.mData.gemBonusSeverityMultiplier = value;
		}
	}
	public double gemBonusLethalityMultiplier
	{
		get
		{
			return this.mData.gemBonusLethalityMultiplier;
		}
		set
		{
			this.mData.gemBonusLethalityMultiplier = value;
		}
	}
	public double gemBonusLocalConditionMultiplierMin
	{
		get
		{
			return this.mData.gemBonusLocalConditionMultiplierMin;
		}
		set
		{
			this.mData.gemBonusLocalConditionMultiplierMin = value;
		}
	}
	public double gemBonusLocalConditionMultiplierMax
	{
		get
		{
			return this.mData.gemBonusLocalConditionMultiplierMax;
		}
		set
		{
			this.mData.gemBonusLocalConditionMultiplierMax = value;
		}
	}

    /// <summary>
    /// Timer state for the effect methods near the end of the class. immuneShockCounter counts up
    /// from 1, while the other four count down to 0, and GameUpdate ticks all of them once per
    /// turn.
    /// </summary>
    public int immuneShockCounter
    {
        get
        {
            return mData.immuneShockCounter;
        }
        set
        {
            mData.immuneShockCounter = value;
        }
    }

    public int unscheduledFlightCounter
    {
        get
        {
            return mData.unscheduledFlightCounter;
        }
        set
        {
            mData.unscheduledFlightCounter = value;
        }
    }

    public int benignMimicCounter
    {
        get
        {
            return mData.benignMimicCounter;
        }
        set
        {
            mData.benignMimicCounter = value;
        }
    }

    public int infectBoostCounter
    {
        get
        {
            return mData.infectBoostCounter;
        }
        set
        {
            mData.infectBoostCounter = value;
        }
    }

    public int lethalBoostCounter
    {
        get
        {
            return mData.lethalBoostCounter;
        }
        set
        {
            mData.lethalBoostCounter = value;
        }
    }

    //Coop lab
    public int coopLabLocalCounter
    {
        get { return mData.coopLabLocalCounter; }
        set { mData.coopLabLocalCounter = value; }
    }
    public int coopLabDaysActive
    {
        get { return mData.coopLabDaysActive; }
        set { mData.coopLabDaysActive = value; }
    }
    /// <summary>
    /// ImmuneShock and UnscheduledFlight each add 1.0 to one of these two values, and adds made in
    /// different turns stack. Nothing in the shown code takes them back off.
    /// </summary>
    public float diseaseSpecificLocalInfectiousness
    {
        get { return (float)mData.diseaseSpecificLocalInfectiousness; }
        set { mData.diseaseSpecificLocalInfectiousness = value; }
    }
    public float diseaseSpecificLocalLethality
    {
        get { return (float)mData.diseaseSpecificLocalLethality; }
        set { mData.diseaseSpecificLocalLethality = value; }
    }

    
	/// <summary>
	/// Starts from a fresh data block; fields not set here keep whatever defaults
	/// CoopLocalDiseaseData gives them.
	/// </summary>
	public CoopLocalDisease()
	{
		mData = new CoopLocalDiseaseData();

        // borderStatusValue and localZombieDecayMultiplier start at 1.0 rather than the 0 a new
        // double field would default to.
        mData.borderStatusValue = 1.0;
        mData.localZombieDecayMultiplier = 1.0;
        // A fixed starting value for the ape colony bubble counter; only this constructor sets it
        // in the shown code.
        mData.apeColonyBubbleCounter = 65500;

        dominationCounter = 0;

		NonControlInfectMod = 1.0f;
		LocalNonControlInfectAttack = 0f;
		ControlInfectDefence = 0f;

		NonControlLethalMod = 1.0f;
		NonControlLethalAttack = 0f;
		ControlLethalDefence = 0f;
    }

	/// <summary>
	/// Casting through object forces a plain runtime type check on the disease, which throws
	/// InvalidCastException if it is not a CoopDisease. The same check applies to mpCountry below,
	/// and this class assumes both co-op types throughout.
	/// </summary>
	private CoopDisease mpDisease
	{
		get
		{
			return (CoopDisease)(object)this.disease;
		}
	}

	private CoopCountry mpCountry
	{
		get
		{
			return (CoopCountry)(object)this.country;
		}
	}

	/// <summary>
	/// Runs once per turn for this disease in this country. The order matters. Flags and gem
	/// bonuses are reset before the first external update reads them. Land transfer and the cure
	/// plane happen between the two external updates. First-infection checks run after the second
	/// update, so they see this turn's final infected count.
	/// </summary>
	public override void GameUpdate()
	{
        // With as, CW is null when the world is not a CoopWorld. It is dereferenced without a
        // check in the cure-plane roll and the bonus-icon code, so a co-op world is a
        // precondition.
        CoopWorld CW = World.instance as CoopWorld;

        // Both flags are recomputed by reference comparison every turn, so the stored values in
        // mData only reflect the disease's current choice of country.
        isSuperCureCountry = (disease.superCureCountry == country);
        isNexus = (disease.nexus == country);

        // reset gem bonus each turn
        this.gemBonusInfectivity = 0.0;
        this.gemBonusSeverity = 0.0;
        this.gemBonusLethality = 0.0;
        this.gemBonusInfectivityMultiplier = 1.0;
        this.gemBonusSeverityMultiplier = 1.0;
        this.gemBonusLethalityMultiplier = 1.0;
        // The local condition min and max reset to 0, while the three multipliers reset to 1, the
        // value that leaves a product unchanged.
        this.gemBonusLocalConditionMultiplierMin = 0.0;
        this.gemBonusLocalConditionMultiplierMax = 0.0;
        // end:reset gem bonus

        if (allInfected < 1L)
        {
            // While the disease has no infected here, this country allocates no cure research. The
            // zero is written before the first external update runs.
            cureResearchAllocation = 0;
        }

		var mpCountry = (CoopCountry)country;
		// The local variable hides the mpCountry property but holds the same country, cast with a
		// direct rather than an object-routed cast. The first external update gets this disease's
		// local data, the country data and the global disease data.
		CoopLocalDiseaseExternal.LocalDiseaseUpdate(this.mData, mpCountry.mData, mpDisease.mData);

        // Land spread is only tried while this country is still uninfected and has living people.
        // allInfected is checked once before the loop, so several neighbours can each pass the
        // transfer roll and add infected in the same turn.
        if (allInfected < 1L && country.currentPopulation > 0L)
        {
            foreach (Country neighbour in country.neighbours)
            {
				var mpNeighbour = (CoopCountry)neighbour;
				LocalDisease otherLocalDisease = disease.GetLocalDisease(neighbour);
                // A neighbour is only considered once it has at least one infected. LandTransfer
                // then decides from both countries' data, both local disease blocks and the
                // world's land route multiplier. Its short-circuit order means the external call
                // is skipped for uninfected neighbours.
                if (otherLocalDisease.allInfected >= 1L && CoopLocalDiseaseExternal.LandTransfer(mpDisease.mData, this.mData, mpCountry.mData, ((CoopLocalDisease)otherLocalDisease).mData, mpNeighbour.mData, World.instance.landRoutesMult))
                {
                    // A passing neighbour adds a small random batch of infected, drawn from
                    // ModelUtils.IntRand with bounds 1 and 10, through the country's
                    // TransferInfected.
                    mpCountry.TransferInfected(ModelUtils.IntRand(1, 10), disease);
                }
            }
        }

        // Only the country this disease chose as its super-cure country counts turns toward a cure
        // airplane. Counting stops once the disease's cure flag is set.
        if (isSuperCureCountry && !disease.cureFlag)
        {
            turnsSinceBluePlane++;
            // The roll needs more than 21 counted turns, global awareness above 0.5 and public
            // order above 0. Example: with 1e9 infected, 0.5e9 dead, a total population of 7e9 and
            // global priority 50, the weighted share is (1e9 + 2 × 0.5e9) / 7e9 ≈ 0.286.
            // Multiplied by 50/100 that gives about 0.143, so the draw between 0 and 1.3 must land
            // below 0.143.
            if (turnsSinceBluePlane > 21 && disease.globalAwareness > 0.5f && country.publicOrder > 0.0f && (ModelUtils.FloatRand(0f, 1.3f) < (((float)disease.totalInfected + (float)disease.totalDead * 2f) / (float)CW.totalPopulation) * disease.globalPriority / 100f))
            {
                // The counter resets as soon as the roll passes, even when no infected target is
                // found. A failed search therefore still costs another 22 counted turns.
                turnsSinceBluePlane = 0;
                // The disease picks a target country relative to this one. A null result means
                // there is nowhere to send the plane this time.
                Country infectedCountry = disease.GetInfectedCountry(country);
                if (infectedCountry != null)
                {
                    // The plane flies from this country to the target, carrying this disease as
                    // its acting disease. It only takes part in the world once AddVehicle
                    // registers it.
                    Vehicle vehicle = Vehicle.Create();
                    vehicle.type = Vehicle.EVehicleType.Airplane;
                    vehicle.subType = Vehicle.EVehicleSubType.Cure;
                    vehicle.actingDisease = disease;
                    vehicle.SetRoute(country, infectedCountry);
                    World.instance.AddVehicle(vehicle);
                }
            }
        }

        // The second external update runs after any land transfer and cure plane this turn, so it
        // works on the populations as they stand after those steps.
        CoopLocalDiseaseExternal.LocalDiseaseUpdateSecond(this.mData, mpCountry.mData, mpDisease.mData);

        if (allInfected > 0L)
        {
            // infectBonusShown makes this block run once, on the first update that sees infected
            // here. A later drop back to zero infected does not re-arm it.
            if (!this.infectBonusShown)
            {
                this.infectBonusShown = true;

                this.disease.numInfectBubblesWithoutTouch++;

                // When another disease already holds this country as its nexus, the world is asked
                // to update nexus ownership now that this disease has arrived.
                if (this.country.diseaseNexus != null && this.country.diseaseNexus != this.disease)
                {
					CW.UpdateNexus(this.disease, this.country);
                }

                BonusIcon bonusIcon = new BonusIcon(this.disease, this.country, BonusIcon.EBonusIconType.INFECT);
                CW.AddBonusIcon(bonusIcon);

                // Scans the country's other local diseases. The claim fails if any of them already
                // holds isFirstInfected, and the loop stops at the first such holder.
                bool bFirst = true;
                for (int i = 0; i < country.localDiseases.Count; ++i)
                {
                    // The cast assumes every local disease in a co-op country is a
                    // CoopLocalDisease; any other type throws here.
                    if (country.localDiseases[i] != this && ((CoopLocalDisease)country.localDiseases[i]).isFirstInfected)
                    {
                        bFirst = false;
                        break;
                    }
                }
                if (bFirst)
                    isFirstInfected = true;
            }


            // Full infection means infected plus dead reach the original population. For example,
            // with an original population of 1000, 300 dead and 700 infected, 700 + 300 = 1000
            // meets the test.
            if (!checkedFirstFullInfection && (allInfected + country.deadPopulation) >= country.originalPopulation)
            {
                checkedFirstFullInfection = true;
                bool bFirstFull = true;
                for (int i = 0; i < country.localDiseases.Count; ++i)
                {
                    if (country.localDiseases[i] != this && ((CoopLocalDisease)country.localDiseases[i]).isFirstFullInfected)
                    {
                        bFirstFull = false;
                        break;
                    }
                }
                if (bFirstFull)
                    isFirstFullInfected = true;
            }
        }

        // A counter of 0 means no shock is running. ImmuneShock sets it to 1, and each turn after
        // that adds one until it passes immuneShockCounterMax. With a max of 5, the turns take it
        // to 2, 3, 4, 5 and then 6, which resets it to 0.
        if (immuneShockCounter > 0)
        {
            ++immuneShockCounter;
            if (immuneShockCounter > mpDisease.immuneShockCounterMax)
            {
                immuneShockCounter = 0;
            }
        }

        // This countdown has no end callback; reaching 0 simply stops it.
        if (unscheduledFlightCounter > 0)
        {
            --unscheduledFlightCounter;
        }

        // Each countdown decrements first and then tests for 0. A counter of 1 at the start of a
        // turn therefore ends on that same turn and calls its End method exactly once.
        if (benignMimicCounter > 0)
        {
            --benignMimicCounter;
            if (benignMimicCounter == 0)
            {
                BenignMimicEnd();
            }
        }

        if (infectBoostCounter > 0)
        {
            --infectBoostCounter;
            if (infectBoostCounter == 0)
            {
                InfectBoostEnd();
            }
        }

        if (lethalBoostCounter > 0)
        {
            --lethalBoostCounter;
            if (lethalBoostCounter == 0)
            {
                LethalBoostEnd();
            }
        }
    }

    /// <summary>
    /// Hands this disease's local data, not the country data, to the external public order
    /// calculation and narrows the result to float.
    /// </summary>
    public override float GetPublicOrderEffect()
    {
		return (float)CoopCountryExternal.GetPublicOrderEffect(this.mData);
    }

    /// <summary>
    /// Setting the counter to 1 starts, or restarts, the count-up in GameUpdate. The lethality
    /// bonus is added on every call, so repeated shocks stack it.
    /// </summary>
    public void ImmuneShock()
    {
        immuneShockCounter = 1;

        diseaseSpecificLocalLethality += 1.0f;
    }

    public void UnscheduledFlight()
    {
        // Unlike the other timers, this one accumulates. Two calls with a max of 10 leave 20 turns
        // to run, and the cast truncates any fraction in the max.
        unscheduledFlightCounter += (int)mpDisease.unscheduledCounterMax;

        diseaseSpecificLocalInfectiousness += 1.0f;
        // Each call also sets the per-turn cap on dead change to 0 in the data block.
        maxDeadChangePerTurn = 0.0f;
    }

    /// <summary>
    /// The counter is set to the disease's max, not added to, so a repeat call only restarts it.
    /// The country is notified on every call, including while a mimic is already running.
    /// </summary>
    public void BenignMimic()
    {
        benignMimicCounter = (int)mpDisease.benignCounterMax;

		((CoopCountry)country).BenignMimic(this);
    }

	/// <summary>
	/// Called by the countdown when it reaches 0, and the country is notified each time. Calling it
	/// directly also zeroes the counter, so the countdown will not fire it again.
	/// </summary>
	public void BenignMimicEnd()
	{
        benignMimicCounter = 0;
        
        ((CoopCountry)country).BenignMimicEnd(this);
    }

    /// <summary>
    /// This increments the country's infectBoostCount only when no boost is already running; a
    /// repeat call restarts the timer. Only one InfectBoostEnd follows when the timer expires.
    /// </summary>
    public void InfectBoost()
    {
        bool wasActive = infectBoostCounter > 0;
        infectBoostCounter = (int)mpDisease.infectBoostCounterMax;

        if (!wasActive)
            ((CoopCountry)country).infectBoostCount++;
    }

    /// <summary>
    /// The country's boost count is decremented on every call, so each call must pair with the
    /// increment InfectBoost made when it started the boost. Zeroing the counter keeps the
    /// countdown from calling this a second time.
    /// </summary>
    public void InfectBoostEnd()
    {
        infectBoostCounter = 0;
        
        ((CoopCountry)country).infectBoostCount--;
    }

    /// <summary>
    /// Mirrors InfectBoost for the lethal boost. The country's lethalBoostCount goes up only when
    /// no lethal boost is already running, and a repeat call just restarts the timer from the
    /// truncated lethalBoostCounterMax.
    /// </summary>
    public void LethalBoost()
    {
        bool wasActive = lethalBoostCounter > 0;
        lethalBoostCounter = (int)mpDisease.lethalBoostCounterMax;

        if (!wasActive)
            ((CoopCountry)country).lethalBoostCount++;
    }

    /// <summary>
    /// As with InfectBoostEnd, the decrement is unconditional, so this must follow a LethalBoost
    /// that actually incremented the country's count.
    /// </summary>
    public void LethalBoostEnd()
    {
        lethalBoostCounter = 0;

        ((CoopCountry)country).lethalBoostCount--;
    }

    /// <summary>
    /// Stages two identical data blocks and applies to result the changes the external test routine
    /// is expected to make. It then runs that routine on original and compares them field by field,
    /// logging a warning on each mismatch and a plain log line on each match. Nothing is returned,
    /// so the outcome is only visible in the log.
    /// </summary>
    public static void TestLibrary()
    {
        CoopLocalDiseaseData original = new CoopLocalDiseaseData();
        CoopLocalDiseaseData result = new CoopLocalDiseaseData();
        // Each field gets its own distinct value, so a routine that mixes up two fields shows as a
        // mismatch. The override fields reuse values from 27.01 to 31.01, so they are told apart
        // by name rather than value.
        original.countryNumber = result.countryNumber = 999999;
        original.diseaseID = result.diseaseID = 2;
        original.killedPopulation = result.killedPopulation = 3L;
        original.controlledInfected = result.controlledInfected = 4L;
        original.zombie = result.zombie = 5L;
        original.uncontrolledInfected = result.uncontrolledInfected = 6L;
        original.prevKilled = result.prevKilled = 7L;
        original.prevInfected = result.prevInfected = 8L;
        original.prevZombie = result.prevZombie = 9L;
        original.prevInfectedApes = result.prevInfectedApes = 10L;
        original.localPriority = result.localPriority = 11.01;
        original.localBonusPriority = result.localBonusPriority = 12.01;
        original.localCureResearch = result.localCureResearch = 13.01;
        original.cureResearchAllocation = result.cureResearchAllocation = 14.01;
        original.localPriorityCounter = result.localPriorityCounter = 15.01;
        original.localInfectiousness = result.localInfectiousness = 16.01;
        original.localSeverity = result.localSeverity = 17.01;
        original.localLethality = result.localLethality = 18.01;
        original.localCorpseTransmission = result.localCorpseTransmission = 19.01;
        original.localInfectedPercent = result.localInfectedPercent = 20.01;
        original.deadPercent = result.deadPercent = 21.01;
        original.infectedPercent = result.infectedPercent = 22.01;
        original.zombiePercent = result.zombiePercent = 23.01;
        original.infectedPopulationOverride = result.infectedPopulationOverride = 24.01;
        original.deadPopulationOverride = result.deadPopulationOverride = 25.01;
        original.maxDeadChangePerTurn = result.maxDeadChangePerTurn = 26.01;
        original.H2I = result.H2I = 27.01;
        original.I2D = result.I2D = 28.01;
        original.D2Z = result.D2Z = 29.01;
        original.I2Z = result.I2Z = 30.01;
        original.H2Z = result.H2Z = 31.01;
        original.H2D = result.H2D = 32.01;
        original.Z2D = result.Z2D = 33.01;
        original.D2ZOverride = result.D2ZOverride = 27.01;
        original.I2ZOverride = result.I2ZOverride = 28.01;
        original.H2ZOverride = result.H2ZOverride = 29.01;
        original.H2DOverride = result.H2DOverride = 30.01;
        original.Z2DOverride = result.Z2DOverride = 31.01;
        original.cureRollout = result.cureRollout = 32.01;
        original.borderStatusValue = result.borderStatusValue = 33.01;
        original.turnsSinceBluePlane = result.turnsSinceBluePlane = 34;
        original.isSuperCureCountry = result.isSuperCureCountry = true;
        original.isNexus = result.isNexus = true;
        original.originalPopulation = result.originalPopulation = 35L;
        original.uninfectedPopulation = result.uninfectedPopulation = 36L;
        original.flaskBroken = result.flaskBroken = 37;
        original.flaskResearched = result.flaskResearched = 38;
        original.flaskEmpty = result.flaskEmpty = 39;
        original.I2DAdditional = result.I2DAdditional = 40.1;
        // The expected changes: integer and long fields gain 1024, except diseaseID, which gains
        // 2048.
        result.countryNumber += 1024;
        result.diseaseID += 2048;
        result.killedPopulation += 1024L;
        result.controlledInfected += 1024L;
        result.zombie += 1024L;
        result.uncontrolledInfected += 1024L;
        result.prevKilled += 1024L;
        result.prevInfected += 1024L;
        result.prevZombie += 1024L;
        result.prevInfectedApes += 1024L;
        // Every floating field is expected to be multiplied by this same factor. The comparisons
        // below use exact equality, so the routine must reproduce the product bit for bit.
        result.localPriority *= 2.450000047683716;
        result.localBonusPriority *= 2.450000047683716;
        result.localCureResearch *= 2.450000047683716;
        result.cureResearchAllocation *= 2.450000047683716;
        result.localPriorityCounter *= 2.450000047683716;
        result.localInfectiousness *= 2.450000047683716;
        result.localSeverity *= 2.450000047683716;
        result.localLethality *= 2.450000047683716;
        result.localCorpseTransmission *= 2.450000047683716;
        result.localInfectedPercent *= 2.450000047683716;
        result.deadPercent *= 2.450000047683716;
        result.infectedPercent *= 2.450000047683716;
        result.zombiePercent *= 2.450000047683716;
        result.infectedPopulationOverride *= 2.450000047683716;
        result.deadPopulationOverride *= 2.450000047683716;
        result.maxDeadChangePerTurn *= 2.450000047683716;
        result.H2I *= 2.450000047683716;
        result.I2D *= 2.450000047683716;
        result.D2Z *= 2.450000047683716;
        result.I2Z *= 2.450000047683716;
        result.H2Z *= 2.450000047683716;
        result.H2D *= 2.450000047683716;
        result.Z2D *= 2.450000047683716;
        result.D2ZOverride *= 2.450000047683716;
        result.I2ZOverride *= 2.450000047683716;
        result.H2ZOverride *= 2.450000047683716;
        result.H2DOverride *= 2.450000047683716;
        result.Z2DOverride *= 2.450000047683716;
        result.cureRollout *= 2.450000047683716;
        result.borderStatusValue *= 2.450000047683716;
        result.turnsSinceBluePlane += 1024;
        // Both flags start true and are expected to come back false.
        result.isSuperCureCountry = false;
        result.isNexus = false;
        result.originalPopulation += 1024L;
        result.uninfectedPopulation += 1024L;
        result.flaskBroken += 1024;
        result.flaskResearched += 1024;
        result.flaskEmpty += 1024;
        result.I2DAdditional *= 2.450000047683716;
        // The gem fields are never set on either block, so the expectation is the data type's
        // default plus these offsets. That default is 0 for a double field without an initializer.
        result.gemBonusInfectivity += 31.01;
        result.gemBonusSeverity += 31.02;
        result.gemBonusLethality += 31.03;
        result.gemBonusInfectivityMultiplier += 31.04;
        result.gemBonusSeverityMultiplier += 31.05;
        result.gemBonusLethalityMultiplier += 31.06;
        result.gemBonusLocalConditionMultiplierMin += 31.07;
        result.gemBonusLocalConditionMultiplierMax += 31.08;
        // A fixed seed makes any random draws inside the external routine repeat from run to run,
        // so the staged expectations stay stable.
        UnityEngine.Random.seed = 1;
        // After this call, original is expected to hold exactly the values staged in result; each
        // check below reads one field of it.
        CoopLocalDiseaseExternal.LocalDiseaseTest(original);
        if (original.diseaseID != result.diseaseID)
        {
            Debug.LogWarning("LocalDisease.diseaseID: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.diseaseID: TEST SUCCEED");
        }
        if (original.countryNumber != result.countryNumber)
        {
            Debug.LogWarning("LocalDisease.countryNumber: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.countryNumber: TEST SUCCEED");
        }
        if (original.killedPopulation != result.killedPopulation)
        {
            Debug.LogWarning("LocalDisease.killedPopulation: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.killedPopulation: TEST SUCCEED");
        }
        if (original.controlledInfected != result.controlledInfected)
        {
            Debug.LogWarning("LocalDisease.controlledInfected: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.controlledInfected: TEST SUCCEED");
        }
        if (original.zombie != result.zombie)
        {
            Debug.LogWarning("LocalDisease.zombie: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.zombie: TEST SUCCEED");
        }
        if (original.uncontrolledInfected != result.uncontrolledInfected)
        {
            Debug.LogWarning("LocalDisease.uncontrolledInfected: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.uncontrolledInfected: TEST SUCCEED");
        }
        if (original.prevKilled != result.prevKilled)
        {
            Debug.LogWarning("LocalDisease.prevKilled: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.prevKilled: TEST SUCCEED");
        }
        if (original.prevInfected != result.prevInfected)
        {
            Debug.LogWarning("LocalDisease.prevInfected: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.prevInfected: TEST SUCCEED");
        }
        if (original.prevZombie != result.prevZombie)
        {
            Debug.LogWarning("LocalDisease.prevZombie: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.prevZombie: TEST SUCCEED");
        }
        if (original.prevInfectedApes != result.prevInfectedApes)
        {
            Debug.LogWarning("LocalDisease.prevInfectedApes: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.prevInfectedApes: TEST SUCCEED");
        }
        // Floating fields are compared with exact inequality, so even a last-bit difference from
        // doing the multiply in another precision logs a failure.
        if (original.localPriority != result.localPriority)
        {
            Debug.LogWarning("LocalDisease.localPriority: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.localPriority: TEST SUCCEED");
        }
        if (original.localBonusPriority != result.localBonusPriority)
        {
            Debug.LogWarning("LocalDisease.localBonusPriority: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.localBonusPriority: TEST SUCCEED");
        }
        if (original.localCureResearch != result.localCureResearch)
        {
            Debug.LogWarning("LocalDisease.localCureResearch: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.localCureResearch: TEST SUCCEED");
        }
        if (original.localCureResearch != result.localCureResearch)
        {
            Debug.LogWarning("LocalDisease.localCureResearch: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.localCureResearch: TEST SUCCEED");
        }
        if (original.cureResearchAllocation != result.cureResearchAllocation)
        {
            Debug.LogWarning("LocalDisease.cureResearchAllocation: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.cureResearchAllocation: TEST SUCCEED");
        }
        if (original.localPriorityCounter != result.localPriorityCounter)
        {
            Debug.LogWarning("LocalDisease.localPriorityCounter: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.localPriorityCounter: TEST SUCCEED");
        }
        if (original.localInfectiousness != result.localInfectiousness)
        {
            Debug.LogWarning("LocalDisease.localInfectiousness: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.localInfectiousness: TEST SUCCEED");
        }
        if (original.localSeverity != result.localSeverity)
        {
            Debug.LogWarning("LocalDisease.localSeverity: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.localSeverity: TEST SUCCEED");
        }
        if (original.localLethality != result.localLethality)
        {
            Debug.LogWarning("LocalDisease.localLethality: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.localLethality: TEST SUCCEED");
        }
        if (original.localCorpseTransmission != result.localCorpseTransmission)
        {
            Debug.LogWarning("LocalDisease.localCorpseTransmission: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.localCorpseTransmission: TEST SUCCEED");
        }
        if (original.localInfectedPercent != result.localInfectedPercent)
        {
            Debug.LogWarning("LocalDisease.localInfectedPercent: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.localInfectedPercent: TEST SUCCEED");
        }
        if (original.deadPercent != result.deadPercent)
        {
            Debug.LogWarning("LocalDisease.deadPercent: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.deadPercent: TEST SUCCEED");
        }
        if (original.infectedPercent != result.infectedPercent)
        {
            Debug.LogWarning("LocalDisease.infectedPercent: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.infectedPercent: TEST SUCCEED");
        }
        if (original.zombiePercent != result.zombiePercent)
        {
            Debug.LogWarning("LocalDisease.zombiePercent: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.zombiePercent: TEST SUCCEED");
        }
        if (original.infectedPopulationOverride != result.infectedPopulationOverride)
        {
            Debug.LogWarning("LocalDisease.infectedPopulationOverride: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.infectedPopulationOverride: TEST SUCCEED");
        }
        if (original.deadPopulationOverride != result.deadPopulationOverride)
        {
            Debug.LogWarning("LocalDisease.deadPopulationOverride: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.deadPopulationOverride: TEST SUCCEED");
        }
        if (original.maxDeadChangePerTurn != result.maxDeadChangePerTurn)
        {
            Debug.LogWarning("LocalDisease.maxDeadChangePerTurn: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.maxDeadChangePerTurn: TEST SUCCEED");
        }
        if (original.H2I != result.H2I)
        {
            Debug.LogWarning("LocalDisease.H2I: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.H2I: TEST SUCCEED");
        }
        if (original.I2D != result.I2D)
        {
            Debug.LogWarning("LocalDisease.I2D: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.I2D: TEST SUCCEED");
        }
        if (original.D2Z != result.D2Z)
        {
            Debug.LogWarning("LocalDisease.D2Z: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.D2Z: TEST SUCCEED");
        }
        if (original.I2Z != result.I2Z)
        {
            Debug.LogWarning("LocalDisease.I2Z: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.I2Z: TEST SUCCEED");
        }
        if (original.H2Z != result.H2Z)
        {
            Debug.LogWarning("LocalDisease.H2z: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.H2z: TEST SUCCEED");
        }
        if (original.H2D != result.H2D)
        {
            Debug.LogWarning("LocalDisease.H2D: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.H2D: TEST SUCCEED");
        }
        if (original.Z2D != result.Z2D)
        {
            Debug.LogWarning("LocalDisease.Z2D: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.Z2D: TEST SUCCEED");
        }
        if (original.D2ZOverride != result.D2ZOverride)
        {
            Debug.LogWarning("LocalDisease.D2ZOverride: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.D2ZOverride: TEST SUCCEED");
        }
        if (original.I2ZOverride != result.I2ZOverride)
        {
            Debug.LogWarning("LocalDisease.I2ZOverride: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.I2ZOverride: TEST SUCCEED");
        }
        if (original.H2ZOverride != result.H2ZOverride)
        {
            Debug.LogWarning("LocalDisease.H2ZOverride: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.H2ZOverride: TEST SUCCEED");
        }
        if (original.H2DOverride != result.H2DOverride)
        {
            Debug.LogWarning("LocalDisease.H2DOverride: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.H2DOverride: TEST SUCCEED");
        }
        if (original.Z2DOverride != result.Z2DOverride)
        {
            Debug.LogWarning("LocalDisease.Z2DOverride: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.Z2DOverride: TEST SUCCEED");
        }
        if (original.cureRollout != result.cureRollout)
        {
            Debug.LogWarning("LocalDisease.cureRollout: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.cureRollout: TEST SUCCEED");
        }
        // The constructor's default of 1.0 for this field does not apply here, because the test
        // builds its data blocks directly and starts this field at 33.01.
        if (original.borderStatusValue != result.borderStatusValue)
        {
            Debug.LogWarning("LocalDisease.borderStatusValue: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.borderStatusValue: TEST SUCCEED");
        }
        if (original.turnsSinceBluePlane != result.turnsSinceBluePlane)
        {
            Debug.LogWarning("LocalDisease.turnsSinceBluePlane: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.turnsSinceBluePlane: TEST SUCCEED");
        }
        if (original.isSuperCureCountry != result.isSuperCureCountry)
        {
            Debug.LogWarning("LocalDisease.isSuperCureCountry: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.isSuperCureCountry: TEST SUCCEED");
        }
        if (original.isNexus != result.isNexus)
        {
            Debug.LogWarning("LocalDisease.isNexus: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.isNexus: TEST SUCCEED");
        }
        if (original.originalPopulation != result.originalPopulation)
        {
            Debug.LogWarning("LocalDisease.originalPopulation: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.originalPopulation: TEST SUCCEED");
        }
        if (original.uninfectedPopulation != result.uninfectedPopulation)
        {
            Debug.LogWarning("LocalDisease.uninfectedPopulation: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.uninfectedPopulation: TEST SUCCEED");
        }
        if (original.flaskBroken != result.flaskBroken)
        {
            Debug.LogWarning("LocalDisease.flaskBroken: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.flaskBroken: TEST SUCCEED");
        }
        if (original.flaskResearched != result.flaskResearched)
        {
            Debug.LogWarning("LocalDisease.flaskResearched: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.flaskResearched: TEST SUCCEED");
        }
        if (original.flaskEmpty != result.flaskEmpty)
        {
            Debug.LogWarning("LocalDisease.flaskEmpty: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.flaskEmpty: TEST SUCCEED");
        }
        // I2DAdditional is the last staged field; the ape, zombie-decay, timer and lab fields are
        // never staged or compared by this test.
        if (original.I2DAdditional != result.I2DAdditional)
        {
            Debug.LogWarning("LocalDisease.I2DAdditional: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.I2DAdditional: TEST SUCCEED");
        }
        // The last eight checks cover the gem fields, which GameUpdate resets every turn but which
        // the external routine is expected to raise by the staged offsets.
        if (original.gemBonusInfectivity != result.gemBonusInfectivity)
        {
            Debug.LogWarning("LocalDisease.gemBonusInfectivity: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.gemBonusInfectivity: TEST SUCCEED");
        }
        if (original.gemBonusSeverity != result.gemBonusSeverity)
        {
            Debug.LogWarning("LocalDisease.gemBonusSeverity: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.gemBonusSeverity: TEST SUCCEED");
        }
        if (original.gemBonusLethality != result.gemBonusLethality)
        {
            Debug.LogWarning("LocalDisease.gemBonusLethality: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.gemBonusLethality: TEST SUCCEED");
        }
        if (original.gemBonusInfectivityMultiplier != result.gemBonusInfectivityMultiplier)
        {
            Debug.LogWarning("LocalDisease.gemBonusInfectivityMultiplier: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.gemBonusInfectivityMultiplier: TEST SUCCEED");
        }
        if (original.gemBonusSeverityMultiplier != result.gemBonusSeverityMultiplier)
        {
            Debug.LogWarning("LocalDisease.gemBonusSeverityMultiplier: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.gemBonusSeverityMultiplier: TEST SUCCEED");
        }
        if (original.gemBonusLethalityMultiplier != result.gemBonusLethalityMultiplier)
        {
            Debug.LogWarning("LocalDisease.gemBonusLethalityMultiplier: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.gemBonusLethalityMultiplier: TEST SUCCEED");
        }
        if (original.gemBonusLocalConditionMultiplierMin != result.gemBonusLocalConditionMultiplierMin)
        {
            Debug.LogWarning("LocalDisease.gemBonusLocalConditionMultiplierMin: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.gemBonusLocalConditionMultiplierMin: TEST SUCCEED");
        }
        // The final check; after it the method returns with no summary line, so a run passes only
        // when no warning appears among these log lines.
        if (original.gemBonusLocalConditionMultiplierMax != result.gemBonusLocalConditionMultiplierMax)
        {
            Debug.LogWarning("LocalDisease.gemBonusLocalConditionMultiplierMax: TEST FAIL");
        }
        else
        {
            Debug.Log("LocalDisease.gemBonusLocalConditionMultiplierMax: TEST SUCCEED");
        }
    }
}
