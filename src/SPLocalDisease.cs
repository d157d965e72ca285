/// <summary>
/// A disease in a country in a single-player game. Every overridden property reads from and writes
/// to the matching field of mData, the record the single-player simulation works on
/// (SPDiseaseExternal.DiseaseCountryUpdate). Controlled infected go through the record's clamping
/// setter, so a subtraction that overshoots stores 0 rather than a negative count.
/// </summary>
public class SPLocalDisease : LocalDisease
{
	/// <summary>
	/// mData exists from construction, so every property works before any simulation call. Each
	/// getter and setter reads the field through mData on every access and caches nothing here.
	/// Reassigning mData therefore moves all properties to the new record at once, and a null mData
	/// makes every property throw NullReferenceException. When this record is passed as ld,
	/// sourceLd, fromLd or toLd to SPDiseaseExternal, whatever that call leaves in its fields is
	/// what these properties return straight afterwards.
	/// </summary>
	public SPLocalDiseaseData mData = new SPLocalDiseaseData();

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

	public override long _controlledInfected
	{
		get
		{
			return mData.controlledInfected;
		}
		set
		{
			mData.controlledInfected = value;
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
			mData.uncontrolledInfected = value;
		}
	}

	/// <summary>
	/// prevKilled, prevInfected, prevZombie and prevInfectedApes are stored and returned exactly as
	/// given. Nothing in this class copies the current killed, infected or zombie counts into them,
	/// so they change only through these setters or through whatever writes the record directly.
	/// </summary>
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

	public override float localPriority
	{
		get
		{
			return mData.localPriority;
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
			return mData.localBonusPriority;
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
			return mData.localCureResearch;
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
			return mData.cureResearchAllocation;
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
			return mData.localPriorityCounter;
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
			return mData.localInfectiousness;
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
			return mData.localSeverity;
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
			return mData.localLethality;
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
			return mData.localCorpseTransmission;
		}
		set
		{
			mData.localCorpseTransmission = value;
		}
	}

	/// <summary>
	/// localInfectedPercent, deadPercent, infectedPercent and zombiePercent are plain stored
	/// floats. None is recomputed here from the population counts, so after a count changes they
	/// keep their old value until something writes them again.
	/// </summary>
	public override float localInfectedPercent
	{
		get
		{
			return mData.localInfectedPercent;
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
			return mData.deadPercent;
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
			return mData.infectedPercent;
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
			return mData.zombiePercent;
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
			return mData.infectedPopulationOverride;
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
			return mData.deadPopulationOverride;
		}
		set
		{
			mData.deadPopulationOverride = value;
		}
	}

	/// <summary>
	/// The per-turn limits maxDeadChangePerTurn and, further down, maxDecayChangePerTurn are only
	/// stored here. Setting one applies no limit to any other property of this class.
	/// </summary>
	public override float maxDeadChangePerTurn
	{
		get
		{
			return mData.maxDeadChangePerTurn;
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
			return mData.H2I;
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
			return mData.I2D;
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
			return mData.D2Z;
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
			return mData.I2Z;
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
			return mData.H2Z;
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
			return mData.H2D;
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
			return mData.Z2D;
		}
		set
		{
			mData.Z2D = value;
		}
	}

	/// <summary>
	/// Each ...Override value is a separate field of the record from the rate with the same stem
	/// above (D2Z and D2ZOverride, for example). Setting one here leaves the other unchanged, and
	/// neither getter looks at the other field.
	/// </summary>
	public override float D2ZOverride
	{
		get
		{
			return mData.D2ZOverride;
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
			return mData.I2ZOverride;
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
			return mData.H2ZOverride;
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
			return mData.H2DOverride;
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
			return mData.Z2DOverride;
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
			return mData.cureRollout;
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
			return mData.borderStatusValue;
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

	/// <summary>
	/// localZombieCombatStrength is not clamped to localZombieCombatStrengthMax by these accessors.
	/// The two fields are written independently, so a strength above its maximum is kept as given.
	/// </summary>
	public override float localZombieCombatStrength
	{
		get
		{
			return mData.localZombieCombatStrength;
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
			return mData.localZombieCombatStrengthMax;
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
			return mData.localZombieDecayMultiplier;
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
			return mData.localZombieDecayOverride;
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
			return mData.maxDecayChangePerTurn;
		}
		set
		{
			mData.maxDecayChangePerTurn = value;
		}
	}

	/// <summary>
	/// originalPopulation and uninfectedPopulation are written independently of the infected,
	/// killed and zombie counts. No total is checked or rebalanced when any one of them is set.
	/// </summary>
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

	/// <summary>
	/// flaskBroken, flaskResearched and flaskEmpty are ints, not bools. Their setters keep any
	/// value, including negatives or values above 1, and callers must compare them as integers.
	/// </summary>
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
			return mData.I2DAdditional;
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

	/// <summary>
	/// healthyImmunePercent and healthySusceptiblePercent are independent fields. Nothing here
	/// keeps their sum at any fixed value when one of them is set.
	/// </summary>
	public override float healthyImmunePercent
	{
		get
		{
			return mData.healthyImmunePercent;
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
			return mData.healthySusceptiblePercent;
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
			return mData.apeTotalAlivePopulation;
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
			return mData.apeH2I;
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
			return mData.apeI2D;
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
			return mData.apeH2D;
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
			return mData.apePercCaptivity;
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
			return mData.apeHealthyPercent;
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
			return mData.apeInfectedPercent;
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
			return mData.apeDeadPercent;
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
			return mData.immuneH2D;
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
			return mData.susceptibleH2D;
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
			return mData.apePriorityLevelLocal;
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
			return mData.apePriorityLevelLocalRaw;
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
			return mData.apeActivityLevel;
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

	/// <summary>
	/// apeFirstInfectionEffectDone, like masterLabFlag, droneAttackSuccessFlag and consumeFlag
	/// below, is an int. It is stored without being limited to 0 or 1.
	/// </summary>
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
			return mData.apeSuitability;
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
			return mData.localApeInfectiousness;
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
			return mData.localApeLethality;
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
			return mData.apePopMod;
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
			return mData.apeInfectionRate;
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
			return mData.humanStrength;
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
			return mData.localApeStrength;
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
			return mData.apeActivityImpact;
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
			return mData.localDroneCounter;
		}
		set
		{
			mData.localDroneCounter = value;
		}
	}

	/// <summary>
	/// compliance is stored without being limited to complianceMAX or scaled by compliancePercMod.
	/// Each of the three setters writes only its own field.
	/// </summary>
	public override float compliance
	{
		get
		{
			return mData.compliance;
		}
		set
		{
			mData.compliance = value;
		}
	}

	public override float complianceMAX
	{
		get
		{
			return mData.complianceMAX;
		}
		set
		{
			mData.complianceMAX = value;
		}
	}

	public override float compliancePercMod
	{
		get
		{
			return mData.compliancePercMod;
		}
		set
		{
			mData.compliancePercMod = value;
		}
	}

	public override int consumeFlag
	{
		get
		{
			return mData.consumeFlag;
		}
		set
		{
			mData.consumeFlag = value;
		}
	}

	/// <summary>
	/// fortHealth is not clamped to fortHealthMax or to zero here. A damage step that overshoots
	/// must be bounded by whoever sets it.
	/// </summary>
	public override float fortHealth
	{
		get
		{
			return mData.fortHealth;
		}
		set
		{
			mData.fortHealth = value;
		}
	}

	public override float fortHealthMax
	{
		get
		{
			return mData.fortHealthMax;
		}
		set
		{
			mData.fortHealthMax = value;
		}
	}

	public override bool hasIntel
	{
		get
		{
			return mData.hasIntel;
		}
		set
		{
			mData.hasIntel = value;
		}
	}

	public override float localEstimatedDeathRate
	{
		get
		{
			return mData.localEstimatedDeathRate;
		}
		set
		{
			mData.localEstimatedDeathRate = value;
		}
	}

	public override float localVampireActivity
	{
		get
		{
			return mData.localVampireActivity;
		}
		set
		{
			mData.localVampireActivity = value;
		}
	}

	public override float totalLocalAuthLoss
	{
		get
		{
			return mData.totalLocalAuthLoss;
		}
		set
		{
			mData.totalLocalAuthLoss = value;
		}
	}

	/// <summary>
	/// The enum value is stored in the record without a range check. An integer cast to
	/// ECastleState that matches no named member is kept and returned unchanged.
	/// </summary>
	public override ECastleState castleState
	{
		get
		{
			return mData.castleState;
		}
		set
		{
			mData.castleState = value;
		}
	}
}
