/*
 * Holds one per-country, per-disease simulation record as a class of public fields whose order and
 * types form a fixed sequential memory layout. Each yes/no flag is stored as an int backing field
 * that is exposed through a bool property, so the layout keeps a 4-byte int for every flag. A few
 * read-only properties derive population totals from the stored counts. The controlledInfected
 * setter stops a non-negative count from being driven below zero. Fields with initializers start
 * at 1 or 21 when the object is created with new, and every other field starts at zero.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout with Pack = 8 places the fields in declaration order, each aligned to at most
/// 8 bytes. Inserting, removing, reordering or retyping any field moves the offset of every field
/// after it. Properties take no space in the layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
public class SPLocalDiseaseData
{
	/// <summary>
	/// Every flag property follows this pattern: the getter treats any nonzero backing value as
	/// true, and the setter stores only 1 or 0. For example, a backing value of 5 reads as true,
	/// and assigning true back stores 1.
	/// </summary>
	public bool isSuperCureCountry
	{
		get
		{
			return this._isSuperCureCountry != 0;
		}
		set
		{
			this._isSuperCureCountry = (value ? 1 : 0);
		}
	}

	public bool isNexus
	{
		get
		{
			return this._isNexus != 0;
		}
		set
		{
			this._isNexus = (value ? 1 : 0);
		}
	}

	/// <summary>
	/// Returns the same value as allInfected and has no setter, so it cannot be assigned.
	/// </summary>
	public long infectedPopulation
	{
		get
		{
			return this.allInfected;
		}
	}

	/// <summary>
	/// Sums the controlled and uncontrolled counts, so 200 controlled plus 50 uncontrolled gives
	/// 250. The zombie and killedPopulation counts are not included.
	/// </summary>
	public long allInfected
	{
		get
		{
			return this.controlledInfected + this.uncontrolledInfected;
		}
	}

	/// <summary>
	/// Read-only view of uninfectedPopulation. To change the value, write that field directly.
	/// </summary>
	public long uninfected
	{
		get
		{
			return this.uninfectedPopulation;
		}
	}

	public long controlledInfected
	{
		get
		{
			return this._controlledInfected;
		}
		// A negative value is clamped to 0 only while the stored count is non-negative. If the
		// stored count is already negative, which can only happen by writing _controlledInfected
		// directly, a negative value is kept. For example, stored 10 and assigned -3 gives 0,
		// while stored -5 and assigned -3 gives -3. Non-negative values are always stored
		// unchanged.
		set
		{
			if (this._controlledInfected >= 0L && value < 0L)
			{
				this._controlledInfected = 0L;
				return;
			}
			this._controlledInfected = value;
		}
	}

	public bool vampireSpawn
	{
		get
		{
			return this._vampireSpawn != 0;
		}
		set
		{
			this._vampireSpawn = (value ? 1 : 0);
		}
	}

	public bool peopleAttackVampire
	{
		get
		{
			return this._peopleAttackVampire != 0;
		}
		set
		{
			this._peopleAttackVampire = (value ? 1 : 0);
		}
	}

	public bool castleBubbleShowing
	{
		get
		{
			return this._castleBubbleShowing != 0;
		}
		set
		{
			this._castleBubbleShowing = (value ? 1 : 0);
		}
	}

	public bool firstHistoryFrame
	{
		get
		{
			return this._firstHistoryFrame != 0;
		}
		set
		{
			this._firstHistoryFrame = (value ? 1 : 0);
		}
	}

	public bool hasIntel
	{
		get
		{
			return this._hasIntel != 0;
		}
		set
		{
			this._hasIntel = (value ? 1 : 0);
		}
	}

	public bool dark
	{
		get
		{
			return this._dark != 0;
		}
		set
		{
			this._dark = (value ? 1 : 0);
		}
	}

	public bool forceCloseLandBorders
	{
		get
		{
			return this._forceCloseLandBorders != 0;
		}
		set
		{
			this._forceCloseLandBorders = (value ? 1 : 0);
		}
	}

	public bool forceCloseAirBorders
	{
		get
		{
			return this._forceCloseAirBorders != 0;
		}
		set
		{
			this._forceCloseAirBorders = (value ? 1 : 0);
		}
	}

	public bool forceClosePortBorders
	{
		get
		{
			return this._forceClosePortBorders != 0;
		}
		set
		{
			this._forceClosePortBorders = (value ? 1 : 0);
		}
	}

	public bool selfDiscovered
	{
		get
		{
			return this._selfDiscovered != 0;
		}
		set
		{
			this._selfDiscovered = (value ? 1 : 0);
		}
	}

	public bool lockdownAAActive
	{
		get
		{
			return this._lockdownAAActive != 0;
		}
		set
		{
			this._lockdownAAActive = (value ? 1 : 0);
		}
	}

	public bool lockdownAAUpgraded
	{
		get
		{
			return this._lockdownAAUpgraded != 0;
		}
		set
		{
			this._lockdownAAUpgraded = (value ? 1 : 0);
		}
	}

	public bool supportActive
	{
		get
		{
			return this._supportActive != 0;
		}
		set
		{
			this._supportActive = (value ? 1 : 0);
		}
	}

	public bool hasTeam
	{
		get
		{
			return this._hasTeam != 0;
		}
		set
		{
			this._hasTeam = (value ? 1 : 0);
		}
	}

	public bool isRussia
	{
		get
		{
			return this._isRussia != 0;
		}
		set
		{
			this._isRussia = (value ? 1 : 0);
		}
	}

	public bool hasInfectedConnection
	{
		get
		{
			return this._hasInfectedConnection != 0;
		}
		set
		{
			this._hasInfectedConnection = (value ? 1 : 0);
		}
	}

	public bool contactTracingOverride
	{
		get
		{
			return this._contactTracingOverride != 0;
		}
		set
		{
			this._contactTracingOverride = (value ? 1 : 0);
		}
	}

	public bool landBorderOverride
	{
		get
		{
			return this._landBorderOverride != 0;
		}
		set
		{
			this._landBorderOverride = (value ? 1 : 0);
		}
	}

	public bool airportOverride
	{
		get
		{
			return this._airportOverride != 0;
		}
		set
		{
			this._airportOverride = (value ? 1 : 0);
		}
	}

	public bool portOverride
	{
		get
		{
			return this._portOverride != 0;
		}
		set
		{
			this._portOverride = (value ? 1 : 0);
		}
	}

	public bool lockdownOverride
	{
		get
		{
			return this._lockdownOverride != 0;
		}
		set
		{
			this._lockdownOverride = (value ? 1 : 0);
		}
	}

	public bool borderOrLockdownOverride
	{
		get
		{
			return this._borderOrLockdownOverride != 0;
		}
		set
		{
			this._borderOrLockdownOverride = (value ? 1 : 0);
		}
	}

	public bool unrestActive
	{
		get
		{
			return this._unrestActive != 0;
		}
		set
		{
			this._unrestActive = (value ? 1 : 0);
		}
	}

	public bool complianceFalling
	{
		get
		{
			return this._complianceFalling != 0;
		}
		set
		{
			this._complianceFalling = (value ? 1 : 0);
		}
	}

	public bool fireComplianceIcon
	{
		get
		{
			return this._fireComplianceIcon != 0;
		}
		set
		{
			this._fireComplianceIcon = (value ? 1 : 0);
		}
	}

	public bool hasTeamExpansion
	{
		get
		{
			return this._hasTeamExpansion != 0;
		}
		set
		{
			this._hasTeamExpansion = (value ? 1 : 0);
		}
	}

	public int countryNumber;

	public int diseaseID;

	public long killedPopulation;

	/// <summary>
	/// Public backing field for controlledInfected. Assigning it directly bypasses the clamp in
	/// that setter.
	/// </summary>
	public long _controlledInfected;

	public long zombie;

	public long uncontrolledInfected;

	public long prevKilled;

	public long prevInfected;

	public long prevZombie;

	public long prevInfectedApes;

	public float localPriority;

	public float localBonusPriority;

	public float localCureResearch;

	public float cureResearchAllocation;

	public float localPriorityCounter;

	public float localInfectiousness;

	public float localSeverity;

	public float localLethality;

	public float localCorpseTransmission;

	public float localInfectedPercent;

	public float deadPercent;

	public float infectedPercent;

	public float zombiePercent;

	public float infectedPopulationOverride;

	public float deadPopulationOverride;

	public float maxDeadChangePerTurn;

	public float H2I;

	public float I2D;

	public float D2Z;

	public float I2Z;

	public float H2Z;

	public float H2D;

	public float Z2D;

	public float D2ZOverride;

	public float I2ZOverride;

	public float H2ZOverride;

	public float H2DOverride;

	public float Z2DOverride;

	public float cureRollout;

	/// <summary>
	/// Starts at 1 rather than 0 when constructed with new. Code that rebuilds or resets an
	/// instance field by field must restore this value itself.
	/// </summary>
	public float borderStatusValue = 1f;

	public int turnsSinceBluePlane;

	/// <summary>
	/// Backing ints such as this one sit where they are declared in the field list, not beside
	/// their properties. Only this field order affects the layout.
	/// </summary>
	public int _isSuperCureCountry;

	public int _isNexus;

	public int zombieInactivityCounter;

	public float localZombieCombatStrength;

	public float localZombieCombatStrengthMax;

	public float localZombieDecayMultiplier;

	public float localZombieDecayOverride;

	public float maxDecayChangePerTurn;

	public long originalPopulation;

	public long uninfectedPopulation;

	/// <summary>
	/// These flask values are plain ints with no bool wrapper, so callers read and write the raw
	/// number.
	/// </summary>
	public int flaskBroken;

	public int flaskResearched;

	public int flaskEmpty;

	public float I2DAdditional;

	public long apeHealthyPopulation;

	public long apeDeadPopulation;

	public long apeInfectedPopulation;

	public float healthyImmunePercent;

	public float healthySusceptiblePercent;

	public float apeTotalAlivePopulation;

	public float apeH2I;

	public float apeI2D;

	public float apeH2D;

	public float apePercCaptivity;

	public float apeHealthyPercent;

	public float apeInfectedPercent;

	public float apeDeadPercent;

	public float immuneH2D;

	public float susceptibleH2D;

	public float apePriorityLevelLocal;

	public float apePriorityLevelLocalRaw;

	public float apeActivityLevel;

	public int apeStatusRampage;

	public int daysSinceLocalDrone;

	public int apeHiddenCounter;

	public int apeRampageCounter;

	public int apeFirstInfectionEffectDone;

	public float apeSuitability;

	public int masterLabFlag;

	public int apeRampageMission;

	public float localApeInfectiousness;

	public float localApeLethality;

	public float apePopMod;

	public float apeInfectionRate;

	public float humanStrength;

	public float localApeStrength;

	public float apeActivityImpact;

	public int apeColonyBubbleCounter;

	public int droneAttackSuccessFlag;

	public float localDroneCounter;

	public float vampireUnderAttackFlag;

	public float vampirePresenceCounter;

	/// <summary>
	/// Enum-typed field. Its width in the layout is the size of the enum's underlying type, so
	/// changing that type moves every later field.
	/// </summary>
	public ECastleState castleState;

	public float fortDestroyedCounter;

	public float fortResearchDays;

	public float fortRebuildDelay;

	/// <summary>
	/// Backing field for vampireSpawn. Like the other underscore ints, it is public, so code can
	/// set values other than 0 or 1 here, and the property will still read them as true.
	/// </summary>
	public int _vampireSpawn;

	public float fortHealth;

	public float fortHealthMax;

	public int consumeFlag;

	public int lastConsumeTurn;

	public int castleBubbleCounter;

	public float localVampireActivity;

	public int vampireObituaryCount;

	public int numberDeadVampires;

	public int castleObituaryCount;

	public int vampireBirthCount;

	public int fortAttackFailedFlag;

	public int droneTargetFlag;

	public int daysTillActive;

	public float vampireHealthDamage;

	public float H2DAdditional;

	public int _peopleAttackVampire;

	public int _castleBubbleShowing;

	public float localDeadBodyTransmission;

	public float fakeNewsWinRollout;

	public int framesWithoutHistory;

	public int _firstHistoryFrame;

	public long lastKnownInfectedCount;

	/// <summary>
	/// Initialized to 21 on construction, unlike most numeric fields, which start at zero.
	/// </summary>
	public int diseaseLength = 21;

	public int temporalCounter;

	public float highestInfectedPercent;

	public int _hasIntel;

	public float authority;

	public float vehicleInfectionBoostChance;

	public float overflowLocalLethality;

	public float capacityOverflowTime;

	public float localCureProgress;

	public float standardLocalPriority;

	public float connectedLocalPriority;

	public float paranoia;

	public float capacityOverload;

	public float teamMedicalCapacityMod;

	public float actualBaseInfluence;

	public float actualMedicalCapacity;

	public float buriedDeadPercent;

	public float societyUnrest;

	/// <summary>
	/// The economy fields, economyMAX and lowestEconomy all start at 1 instead of 0.
	/// </summary>
	public float economy = 1f;

	public float economyMAX = 1f;

	public float lowestEconomy = 1f;

	public float economyDamage;

	public float economyDefense;

	public float diseaseUnrest;

	public int _dark;

	public int tempLockdownTimer;

	public int _forceCloseLandBorders;

	public int _forceCloseAirBorders;

	public int _forceClosePortBorders;

	public int turnVehicleArrived;

	public float localMedicalAidCapacityMod;

	/// <summary>
	/// Starts at 1 on construction, as does govActionOddsMulti below.
	/// </summary>
	public float localTempLockdownPriorityMulti = 1f;

	public float lockdownDamagePublicOrder;

	public float localInfectivityReductionMod;

	public float localInfectivityReductionPerc;

	public float localContactTracingPop;

	public float contactTracingRampUp;

	public float ctFailureChance;

	public int _selfDiscovered;

	public float tempLocalPriorityMultiplier;

	public float tempConnectedLocalPriorityMultiplier;

	public float localNewInfectedGUI;

	public float govActionOddsMulti = 1f;

	public float lockdownAACount;

	public int _lockdownAAActive;

	public int _lockdownAAUpgraded;

	public int lockdownAACashback;

	public int _supportActive;

	public int supportTimer;

	public int supportAACashback;

	public int _hasTeam;

	public int teamTurnsSinceArrived;

	public float localInfectionRate;

	public float infectionRateToday;

	public float infectionRateYesterday;

	public float localEstimatedDeathRate;

	public int numDeadBubbles;

	public int _isRussia;

	public int _hasInfectedConnection;

	public int authLossStatusCounter;

	public float localAuthLossInfected;

	public float localAuthLossDead;

	public float totalLocalAuthLoss;

	public int controlLossPulse;

	public int _contactTracingOverride;

	public int _landBorderOverride;

	public int _airportOverride;

	public int _portOverride;

	public int _lockdownOverride;

	public int _borderOrLockdownOverride;

	/// <summary>
	/// The compliance values, complianceMAX, complianceMAXTime and unrestCooldown all start at 1 on
	/// construction. complianceIconScale and complianceIconFiredAt further down do as well.
	/// </summary>
	public float compliance = 1f;

	public float complianceMAX = 1f;

	public float complianceMAXTime = 1f;

	public float complianceMAXRand;

	public float compliancePercMod;

	public float unrestCooldown = 1f;

	public float unrestCooldownMod;

	public int _unrestActive;

	public int unrestDays;

	public float complianceDropLand;

	public float complianceDropAir;

	public float complianceDropSea;

	public float complianceDropLockdown;

	public float complianceMulti;

	public float complianceBefore;

	public float complianceRestingPoint;

	public int _complianceFalling;

	public float complianceIconScale = 1f;

	public float complianceBin;

	/// <summary>
	/// Nested enum type from Country. Like castleState, it occupies the width of its underlying
	/// type at this position in the layout.
	/// </summary>
	public Country.EGenericCountryFlag genericFlags;

	public float localPriorityTimeDelayed;

	public float complianceIconFiredAt = 1f;

	public int _fireComplianceIcon;

	/// <summary>
	/// Last field in the layout. A field appended after it changes the total size of the object but
	/// no earlier offsets.
	/// </summary>
	public int _hasTeamExpansion;
}
