using System.Runtime.InteropServices;

/// <summary>
/// The versus local-disease record shared with the native plugin "PlagueExternalMP"
/// (MPLocalDisease.mData; MPLocalDiseaseExternal, MPDiseaseExternal.SetLocalDiseases). Reals are
/// doubles as in MPDiseaseData and MPCountryData. Fields are laid out in declaration order with
/// 8-byte packing, in the order of the single-player local record followed by the versus-only
/// gem bonuses and ability counters, so adding, removing or reordering a field changes the memory
/// layout the plugin relies on; append rather than insert. Flags are int fields behind bool
/// properties and there are no strings, so the record can be pinned. The co-op record
/// (CoopLocalDiseaseData) is this one with fields of its own after these.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
public class MPLocalDiseaseData
{
	/// <summary>
	/// Each bool property here is backed by an int field, reading any nonzero value as true and
	/// writing 1 or 0, which keeps the flag at a fixed four-byte size in the sequential layout.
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
	/// Infected people this disease controls. Stored unchanged (MPLocalDisease logs a negative
	/// value before storing it).
	/// </summary>
	public virtual long controlledInfected
	{
		get
		{
			return this._controlledInfected;
		}
		set
		{
			this._controlledInfected = value;
		}
	}

	/// <summary>
	/// Position of the country in the array given to the library's SetCountries.
	/// </summary>
	public int countryNumber;

	/// <summary>
	/// Position of the disease in the array given to the library's SetDiseases; with
	/// countryNumber it gives this record's index in the local-disease pointer table.
	/// </summary>
	public int diseaseID;

	public long killedPopulation;

	/// <summary>
	/// Backing field of controlledInfected.
	/// </summary>
	public long _controlledInfected;

	public long zombie;

	public long uncontrolledInfected;

	public long prevKilled;

	public long prevInfected;

	public long prevZombie;

	public long prevInfectedApes;

	public double localPriority;

	public double localBonusPriority;

	public double localCureResearch;

	public double cureResearchAllocation;

	public double localPriorityCounter;

	public double localInfectiousness;

	public double localSeverity;

	public double localLethality;

	public double localCorpseTransmission;

	public double localInfectedPercent;

	public double deadPercent;

	public double infectedPercent;

	public double zombiePercent;

	public double infectedPopulationOverride;

	public double deadPopulationOverride;

	public double maxDeadChangePerTurn;

	public double H2I;

	public double I2D;

	public double D2Z;

	public double I2Z;

	public double H2Z;

	public double H2D;

	public double Z2D;

	public double D2ZOverride;

	public double I2ZOverride;

	public double H2ZOverride;

	public double H2DOverride;

	public double Z2DOverride;

	public double cureRollout;

	public double borderStatusValue;

	public int turnsSinceBluePlane;

	/// <summary>
	/// Backing field of isSuperCureCountry (0 or 1).
	/// </summary>
	public int _isSuperCureCountry;

	/// <summary>
	/// Backing field of isNexus (0 or 1).
	/// </summary>
	public int _isNexus;

	public int zombieInactivityCounter;

	public double localZombieCombatStrength;

	public double localZombieCombatStrengthMax;

	public double localZombieDecayMultiplier;

	public double localZombieDecayOverride;

	public double maxDecayChangePerTurn;

	public long originalPopulation;

	public long uninfectedPopulation;

	public int flaskBroken;

	public int flaskResearched;

	public int flaskEmpty;

	public double I2DAdditional;

	public long apeHealthyPopulation;

	public long apeDeadPopulation;

	public long apeInfectedPopulation;

	public double healthyImmunePercent;

	public double healthySusceptiblePercent;

	public double apeTotalAlivePopulation;

	public double apeH2I;

	public double apeI2D;

	public double apeH2D;

	public double apePercCaptivity;

	public double apeHealthyPercent;

	public double apeInfectedPercent;

	public double apeDeadPercent;

	public double immuneH2D;

	public double susceptibleH2D;

	public double apePriorityLevelLocal;

	public double apePriorityLevelLocalRaw;

	public double apeActivityLevel;

	public int apeStatusRampage;

	public int daysSinceLocalDrone;

	public int apeHiddenCounter;

	public int apeRampageCounter;

	public int apeFirstInfectionEffectDone;

	public double apeSuitability;

	public int masterLabFlag;

	public int apeRampageMission;

	public double localApeInfectiousness;

	public double localApeLethality;

	public double apePopMod;

	public double apeInfectionRate;

	public double humanStrength;

	public double localApeStrength;

	public double apeActivityImpact;

	public int apeColonyBubbleCounter;

	public int droneAttackSuccessFlag;

	public double localDroneCounter;

	/// <summary>
	/// Gem bonuses rebuilt by MPLocalDisease.GameUpdate before each native update: additive
	/// bonuses start at 0, multipliers at 1.
	/// </summary>
	public double gemBonusInfectivity;

	public double gemBonusSeverity;

	public double gemBonusLethality;

	public double gemBonusInfectivityMultiplier;

	public double gemBonusSeverityMultiplier;

	public double gemBonusLethalityMultiplier;

	public double gemBonusLocalConditionMultiplierMin;

	public double gemBonusLocalConditionMultiplierMax;

	/// <summary>
	/// Active-ability counters: 0 when the ability is not running.
	/// </summary>
	public int immuneShockCounter;

	public int unscheduledFlightCounter;

	public int benignMimicCounter;

	public double diseaseSpecificLocalInfectiousness;

	public double diseaseSpecificLocalLethality;
}
