using System.Runtime.InteropServices;

/// <summary>
/// The co-op local disease record (one disease in one country) shared with the native co-op
/// library "PlagueExternalCoop": CoopLocalDisease forwards its state here (mData), and
/// CoopDiseaseExternal.SetLocalDiseases registers every record pinned, so the library reads and
/// writes the fields in place (CoopLocalDiseaseExternal). Fields are laid out in declaration order
/// with 8-byte packing, so adding, removing or reordering a field changes the memory layout the
/// library relies on; append rather than insert. As in the other co-op records, reals are doubles
/// (CoopLocalDisease reads most of them back as float), flags are int fields behind bool
/// properties, and there are no strings, so the record can be pinned. A new record is all zeros;
/// CoopLocalDisease's constructor sets the fields that must start elsewhere.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
public class CoopLocalDiseaseData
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
	/// The infected this disease controls here. A negative value is clamped to zero while the
	/// stored count is not negative, so a subtraction that overshoots leaves 0 rather than
	/// dragging the infected total down; _controlledInfected is the raw field.
	/// </summary>
	public long controlledInfected
	{
		get
		{
			return this._controlledInfected;
		}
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

	public int countryNumber;
	public int diseaseID;
	public long killedPopulation;
	/// <summary>
	/// Raw backing field of controlledInfected; writing it directly skips the clamp.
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
	public int _isSuperCureCountry;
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
	public double gemBonusInfectivity;
	public double gemBonusSeverity;
	public double gemBonusLethality;
	public double gemBonusInfectivityMultiplier;
	public double gemBonusSeverityMultiplier;
	public double gemBonusLethalityMultiplier;
	public double gemBonusLocalConditionMultiplierMin;
	public double gemBonusLocalConditionMultiplierMax;
	public int immuneShockCounter;
	public int unscheduledFlightCounter;
	public int benignMimicCounter;
	public int infectBoostCounter;
	public int lethalBoostCounter;
	public int coopLabLocalCounter;
	public int coopLabDaysActive;
	public double diseaseSpecificLocalInfectiousness;
	public double diseaseSpecificLocalLethality;
}
