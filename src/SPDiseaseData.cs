/*
 * Holds one disease's simulation state as a flat run of public fields whose declaration order is
 * fixed by sequential layout, so the object can cross an interop boundary with each field at a
 * predictable offset. Most on/off values are stored as four-byte int fields holding 0 or 1 and
 * exposed through bool properties that convert on every read and write. Two int properties,
 * evoPoints and turnNumber, read their backing field directly but route writes through
 * SPDiseaseExternal, passing this object along with the new value. Properties add no storage, so
 * only the field list below shapes the layout.
 */
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Sequential layout puts fields in memory in declaration order, and Pack = 8 aligns each field to
/// the smaller of its own size and eight bytes. Adding, removing, reordering or retyping any field
/// shifts every later offset, so anything that expects a fixed layout for this object must change
/// with it. CharSet only governs string and char fields, and none are declared here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
public class SPDiseaseData
{
	/// <summary>
	/// Reads _evoPoints straight from the field, but a write never assigns the field here: it hands
	/// this object and the value to SPDiseaseExternal.SetEvoPoints. A read right after a write
	/// returns whatever _evoPoints holds once that call returns. Assigning _evoPoints directly
	/// skips that call.
	/// </summary>
	public int evoPoints
	{
		get
		{
			return this._evoPoints;
		}
		set
		{
			SPDiseaseExternal.SetEvoPoints(this, value);
		}
	}

	/// <summary>
	/// As with every bool property below, the getter treats any nonzero backing value as true, so a
	/// stored 2 or -1 reads as true, while the setter writes only 1 for true and 0 for false.
	/// Reading a flag and writing it back therefore turns a stored 2 into 1.
	/// </summary>
	public bool closedBordersSpreadEnhance
	{
		get
		{
			return this._closedBordersSpreadEnhance != 0;
		}
		set
		{
			this._closedBordersSpreadEnhance = ((!value) ? 0 : 1);
		}
	}

	public bool nexusBonus
	{
		get
		{
			return this._nexusBonus != 0;
		}
		set
		{
			this._nexusBonus = ((!value) ? 0 : 1);
		}
	}

	/// <summary>
	/// Same split as evoPoints: the getter returns _turnNumber, while the setter passes this object
	/// and the value to SPDiseaseExternal.SetTurn and never assigns _turnNumber itself.
	/// </summary>
	public int turnNumber
	{
		get
		{
			return this._turnNumber;
		}
		set
		{
			SPDiseaseExternal.SetTurn(this, value);
		}
	}

	/// <summary>
	/// The three cost-increase flags are stored apart from the int extra-cost fields; setting a
	/// flag here does not change symptomExtraCost, abilityExtraCost or transmissionExtraCost.
	/// </summary>
	public bool symptomCostIncrease
	{
		get
		{
			return this._symptomCostIncrease != 0;
		}
		set
		{
			this._symptomCostIncrease = ((!value) ? 0 : 1);
		}
	}

	public bool abilityCostIncrease
	{
		get
		{
			return this._abilityCostIncrease != 0;
		}
		set
		{
			this._abilityCostIncrease = ((!value) ? 0 : 1);
		}
	}

	public bool transmissionCostIncrease
	{
		get
		{
			return this._transmissionCostIncrease != 0;
		}
		set
		{
			this._transmissionCostIncrease = ((!value) ? 0 : 1);
		}
	}

	public bool blueBubbleBonusDNA
	{
		get
		{
			return this._blueBubbleBonusDNA != 0;
		}
		set
		{
			this._blueBubbleBonusDNA = ((!value) ? 0 : 1);
		}
	}

	public bool bubbleAutopress
	{
		get
		{
			return this._bubbleAutopress != 0;
		}
		set
		{
			this._bubbleAutopress = ((!value) ? 0 : 1);
		}
	}

	public bool dnaBubbleShowing
	{
		get
		{
			return this._dnaBubbleShowing != 0;
		}
		set
		{
			this._dnaBubbleShowing = ((!value) ? 0 : 1);
		}
	}

	/// <summary>
	/// cureFlag and cureFlagOverride have separate backing ints, and nothing in this class combines
	/// them; each can be true or false regardless of the other.
	/// </summary>
	public bool cureFlag
	{
		get
		{
			return this._cureFlag != 0;
		}
		set
		{
			this._cureFlag = ((!value) ? 0 : 1);
		}
	}

	public bool cureFlagOverride
	{
		get
		{
			return this._cureFlagOverride != 0;
		}
		set
		{
			this._cureFlagOverride = ((!value) ? 0 : 1);
		}
	}

	public bool diseaseNoticed
	{
		get
		{
			return this._diseaseNoticed != 0;
		}
		set
		{
			this._diseaseNoticed = ((!value) ? 0 : 1);
		}
	}

	public bool transmissionRandomMutations
	{
		get
		{
			return this._transmissionRandomMutations != 0;
		}
		set
		{
			this._transmissionRandomMutations = ((!value) ? 0 : 1);
		}
	}

	public bool abilityRandomMutations
	{
		get
		{
			return this._abilityRandomMutations != 0;
		}
		set
		{
			this._abilityRandomMutations = ((!value) ? 0 : 1);
		}
	}

	public bool mutatedThisTurn
	{
		get
		{
			return this._mutatedThisTurn != 0;
		}
		set
		{
			this._mutatedThisTurn = ((!value) ? 0 : 1);
		}
	}

	public bool zday
	{
		get
		{
			return this._zday != 0;
		}
		set
		{
			this._zday = ((!value) ? 0 : 1);
		}
	}

	public bool zdayDone
	{
		get
		{
			return this._zdayDone != 0;
		}
		set
		{
			this._zdayDone = ((!value) ? 0 : 1);
		}
	}

	public bool firstFortSelected
	{
		get
		{
			return this._firstFortSelected != 0;
		}
		set
		{
			this._firstFortSelected = ((!value) ? 0 : 1);
		}
	}

	public bool hotDecayFlag
	{
		get
		{
			return this._hotDecayFlag != 0;
		}
		set
		{
			this._hotDecayFlag = ((!value) ? 0 : 1);
		}
	}

	public bool zombieWin
	{
		get
		{
			return this._zombieWin != 0;
		}
		set
		{
			this._zombieWin = ((!value) ? 0 : 1);
		}
	}

	public bool zombieLoss
	{
		get
		{
			return this._zombieLoss != 0;
		}
		set
		{
			this._zombieLoss = ((!value) ? 0 : 1);
		}
	}

	public bool isSpeedRun
	{
		get
		{
			return this._isSpeedRun != 0;
		}
		set
		{
			this._isSpeedRun = ((!value) ? 0 : 1);
		}
	}

	public bool showExtraPopups
	{
		get
		{
			return this._showExtraPopups != 0;
		}
		set
		{
			this._showExtraPopups = ((!value) ? 0 : 1);
		}
	}

	/// <summary>
	/// Computed on each access from zday and zdayDone, with no backing field, so it adds nothing to
	/// the layout. It is true when either backing int is nonzero; clearing only one of the two
	/// leaves it true.
	/// </summary>
	public bool zdayOrDone
	{
		get
		{
			return this.zday || this.zdayDone;
		}
	}

	/// <summary>
	/// The order of properties has no effect on layout; _isScenario sits far from the zday fields
	/// in the field list, and only that field position counts.
	/// </summary>
	public bool isScenario
	{
		get
		{
			return this._isScenario != 0;
		}
		set
		{
			this._isScenario = ((!value) ? 0 : 1);
		}
	}

	public bool isVampire
	{
		get
		{
			return this._isVampire != 0;
		}
		set
		{
			this._isVampire = ((!value) ? 0 : 1);
		}
	}

	public bool vday
	{
		get
		{
			return this._vday != 0;
		}
		set
		{
			this._vday = ((!value) ? 0 : 1);
		}
	}

	public bool vdayDone
	{
		get
		{
			return this._vdayDone != 0;
		}
		set
		{
			this._vdayDone = ((!value) ? 0 : 1);
		}
	}

	public bool shadowDay
	{
		get
		{
			return this._shadowDay != 0;
		}
		set
		{
			this._shadowDay = ((!value) ? 0 : 1);
		}
	}

	public bool shadowDayDone
	{
		get
		{
			return this._shadowDayDone != 0;
		}
		set
		{
			this._shadowDayDone = ((!value) ? 0 : 1);
		}
	}

	public bool shadowPlagueActive
	{
		get
		{
			return this._shadowPlagueActive != 0;
		}
		set
		{
			this._shadowPlagueActive = ((!value) ? 0 : 1);
		}
	}

	public bool vampireWin
	{
		get
		{
			return this._vampireWin != 0;
		}
		set
		{
			this._vampireWin = ((!value) ? 0 : 1);
		}
	}

	public bool vampireLoss
	{
		get
		{
			return this._vampireLoss != 0;
		}
		set
		{
			this._vampireLoss = ((!value) ? 0 : 1);
		}
	}

	public bool isFakeNews
	{
		get
		{
			return this._isFakeNews != 0;
		}
		set
		{
			this._isFakeNews = ((!value) ? 0 : 1);
		}
	}

	public bool fakeNewsStarted
	{
		get
		{
			return this._fakeNewsStarted != 0;
		}
		set
		{
			this._fakeNewsStarted = ((!value) ? 0 : 1);
		}
	}

	public bool isCure
	{
		get
		{
			return this._isCure != 0;
		}
		set
		{
			this._isCure = ((!value) ? 0 : 1);
		}
	}

	public bool intelInfectedFound
	{
		get
		{
			return this._intelInfectedFound != 0;
		}
		set
		{
			this._intelInfectedFound = ((!value) ? 0 : 1);
		}
	}

	public bool manufactureSet
	{
		get
		{
			return this._manufactureSet != 0;
		}
		set
		{
			this._manufactureSet = ((!value) ? 0 : 1);
		}
	}

	public bool skipDevSuccess
	{
		get
		{
			return this._skipDevSuccess != 0;
		}
		set
		{
			this._skipDevSuccess = ((!value) ? 0 : 1);
		}
	}

	public bool skipDevFired
	{
		get
		{
			return this._skipDevFired != 0;
		}
		set
		{
			this._skipDevFired = ((!value) ? 0 : 1);
		}
	}

	public bool easyIntel
	{
		get
		{
			return this._easyIntel != 0;
		}
		set
		{
			this._easyIntel = ((!value) ? 0 : 1);
		}
	}

	public bool isNexusContinentBorder
	{
		get
		{
			return this._isNexusContinentBorder != 0;
		}
		set
		{
			this._isNexusContinentBorder = ((!value) ? 0 : 1);
		}
	}

	public bool nanovirusHeatWeak
	{
		get
		{
			return this._nanovirusHeatWeak != 0;
		}
		set
		{
			this._nanovirusHeatWeak = ((!value) ? 0 : 1);
		}
	}

	public bool nanovirusColdWeak
	{
		get
		{
			return this._nanovirusColdWeak != 0;
		}
		set
		{
			this._nanovirusColdWeak = ((!value) ? 0 : 1);
		}
	}

	public bool isNanovirus
	{
		get
		{
			return this._isNanovirus != 0;
		}
		set
		{
			this._isNanovirus = ((!value) ? 0 : 1);
		}
	}

	public bool isPrion
	{
		get
		{
			return this._isPrion != 0;
		}
		set
		{
			this._isPrion = ((!value) ? 0 : 1);
		}
	}

	public bool isFungus
	{
		get
		{
			return this._isFungus != 0;
		}
		set
		{
			this._isFungus = ((!value) ? 0 : 1);
		}
	}

	public bool isFrozenVirus
	{
		get
		{
			return this._isFrozenVirus != 0;
		}
		set
		{
			this._isFrozenVirus = ((!value) ? 0 : 1);
		}
	}

	/// <summary>
	/// First field, so it takes the first four bytes of the marshalled layout and every later
	/// offset is counted from here.
	/// </summary>
	public int id;

	/// <summary>
	/// Public backing store for evoPoints; code that writes it directly bypasses the
	/// SPDiseaseExternal.SetEvoPoints call the property setter makes.
	/// </summary>
	public int _evoPoints;

	/// <summary>
	/// Backing ints for bool properties hold 0 or 1 when set through their property, but each takes
	/// four bytes like the numeric fields around it, not one.
	/// </summary>
	public int _closedBordersSpreadEnhance;

	public int _nexusBonus;

	/// <summary>
	/// Four-byte single-precision fields; paired values such as globalInfectiousness and
	/// globalInfectiousnessMax are independent, and nothing in this class keeps one at or below the
	/// other.
	/// </summary>
	public float globalInfectiousness;

	public float globalInfectiousnessMax;

	public float globalSeverity;

	public float globalSeverityMax;

	public float globalLethality;

	public float globalLethalityMax;

	public float cureRequirements;

	public float cureRequirementBase;

	public float cureBaseMultiplier;

	public float researchInefficiencyMultiplier;

	public float researchInefficiency;

	public float globalCureResearch;

	public float globalCureResearchThisTurn;

	public float cureCompletePercent;

	public float globalAirRate;

	public float globalSeaRate;

	public float globalLandRate;

	public float globalInfectedPercent;

	public float globalZombiePercent;

	public float infectedPointsPotAll;

	public float infectedPointsPot;

	public int dnaPointsGained;

	public float globalSeverityPlusLethality;

	public int natCatCounter;

	/// <summary>
	/// Public backing store for turnNumber; writing it directly bypasses SPDiseaseExternal.SetTurn.
	/// </summary>
	public int _turnNumber;

	public float uncontrolledAttackBias;

	public int evoPointsSpent;

	public int evoPointsPrevTurn;

	public int numTurnsWithoutEvoChange;

	public int evoBoost;

	public int symptomExtraCost;

	public int abilityExtraCost;

	public int transmissionExtraCost;

	/// <summary>
	/// The backing ints for the three cost-increase flags, each read as true when nonzero.
	/// </summary>
	public int _symptomCostIncrease;

	public int _abilityCostIncrease;

	public int _transmissionCostIncrease;

	public float geneticDrift;

	public float geneticDriftMax;

	public int numDNABubbles;

	public int numDNABubblesWithoutTouch;

	public int numCureBubblesWithoutTouch;

	public int numInfectBubblesWithoutTouch;

	public int orangeBubbleMult;

	public int redBubbleMult;

	public int _blueBubbleBonusDNA;

	public int _bubbleAutopress;

	public int _dnaBubbleShowing;

	public int symptomDevolveCost;

	public int symptomDevolveCostIncrease;

	public int transmissionDevolveCost;

	public int transmissionDevolveCostIncrease;

	public int abilityDevolveCost;

	public int abilityDevolveCostIncrease;

	public int _cureFlag;

	public int _cureFlagOverride;

	public int _diseaseNoticed;

	public float wealthy;

	public float poverty;

	public float urban;

	public float rural;

	public float hot;

	public float cold;

	public float humid;

	public float arid;

	public float landTransmission;

	public float seaTransmission;

	public float airTransmission;

	public float corpseTransmission;

	public float mutation;

	public float mutationCounter;

	public float mutationTrigger;

	public int _transmissionRandomMutations;

	public int _abilityRandomMutations;

	public int _mutatedThisTurn;

	public float nexusMinInfect;

	public float nexusBonusGene;

	public float globalInfectiousnessTopMultipler;

	public float globalInfectiousnessBottomValue;

	public float globalSeverityTopMultipler;

	public float globalSeverityBottomValue;

	public float globalLethalityTopMultipler;

	public float globalLethalityBottomValue;

	public float cureRequirementBaseMultipler;

	public float infectedPointsPotChange;

	public int difficulty;

	public float difficultyVariable;

	/// <summary>
	/// zdayOrDone reads both of these through their properties, so any nonzero value in either
	/// makes it true.
	/// </summary>
	public int _zday;

	public int _zdayDone;

	public int _firstFortSelected;

	public int zdayCounter;

	public int zombieDecreaseTurnCount;

	public int zdayLength;

	public int daysUntilMinifortPlaneSpawn;

	public int fortSelectionDay;

	public int numAliveForts;

	public float zdayDead;

	public float zdayInfected;

	public float zombieConversionMod;

	public float zombieCombatStrength;

	public float humanCombatStrength;

	public float zombieDecay;

	public float zombieInfect;

	public float zombieDecayTechMultiplier;

	public float globalZombieDecayMultiplier;

	public float hiZombifiedPopulation;

	public float fortDifficultyModifier;

	public float globalDecayChance;

	public float globalBattleVictoryCount;

	public int _hotDecayFlag;

	/// <summary>
	/// A bare int with no property wrapper; readers and writers use its raw value.
	/// </summary>
	public int _ep2;

	public float hordeSpeed;

	public float hordeSize;

	public float reanimateSize;

	public float hordeWaterSpeed;

	public float reanimateZombieCombatStrengthMod;

	public float wimpFlag;

	public int aaCostModifier;

	public int _zombieWin;

	public int _zombieLoss;

	public int _isSpeedRun;

	public int _showExtraPopups;

	public float wormPlaneChance;

	public int wormBubbleLastDay;

	public int numWormBubblesWithoutTouch;

	public int daysToGameWin;

	public int wormBubbleHiddenStatus;

	/// <summary>
	/// First of the 64-bit fields. Under Pack = 8 each long is aligned to an eight-byte boundary,
	/// so if the fields before it end on a four-byte boundary, four bytes of padding go in front of
	/// it. These counts can exceed int's limit of 2,147,483,647 without overflow.
	/// </summary>
	public long totalInfected;

	public long totalControlledInfected;

	public long totalDead;

	public long totalKilled;

	public long totalZombie;

	public long totalHealthy;

	public long totalUninfected;

	public long infectedThisTurn;

	public long deadThisTurn;

	public long zombiesThisTurn;

	public long infectedApesThisTurn;

	/// <summary>
	/// The doubles share the longs' eight-byte size and alignment, so no padding falls between the
	/// last long and these two.
	/// </summary>
	public double averageInfected;

	public double averageDead;

	/// <summary>
	/// Back to four-byte floats and ints; a later long in this run may again need four bytes of
	/// padding to reach an eight-byte boundary.
	/// </summary>
	public float globalPriority;

	public float globalAwareness;

	public float cureResearchAllocationAverage;

	public float publicOrderAverage;

	public float bonusPriority;

	public int priorityCounter;

	public int recentEventCounter;

	public float globalDeadPercent;

	public float globalHealthyPercent;

	public float globalUninfectedPercent;

	public float globalKilledPercent;

	public int infectedCountryCount;

	public int uninfectedCountryCount;

	public int lethalityDelayTurns;

	public int turnsUntilGameEnd;

	public int totalFlaskBroken;

	public int totalFlaskResearched;

	public int totalFlaskEmpty;

	/// <summary>
	/// Stored with the size of the enum's underlying type, which is set where Disease declares it,
	/// so changing that type changes this field's width and every offset after it.
	/// </summary>
	public Disease.EDiseaseType diseaseType;

	public float zombieTechMummy;

	/// <summary>
	/// Another bare int with no property wrapper.
	/// </summary>
	public int _t2;

	/// <summary>
	/// Backing int for isScenario, read as true when nonzero.
	/// </summary>
	public int _isScenario;

	public int numCheats;

	public int cheatFlags;

	public int countryOrigin;

	public float populationImmunity;

	public float apeTotalHealthy;

	public float apeTotalInfected;

	public float apeTotalDead;

	public float apeTotalAliveGlobal;

	public float apeTotalHealthyPercent;

	public float apeTotalInfectedPercent;

	public float apeTotalDeadPercent;

	public float apeXSpeciesInfectiousness;

	public float apeInfectiousness;

	public float apeRescueAbility;

	public float apeStrength;

	public float apeLethality;

	public float apeIntelligence;

	public float apeSurvival;

	public float apeSpeed;

	public float changeToHumanImmunity;

	/// <summary>
	/// A long placed among four-byte fields, so whether padding goes before it depends on where the
	/// field before it ends.
	/// </summary>
	public long apeHordeStash;

	public float apeHordeSpeed;

	public int daysSinceGlobalDrone;

	public float apePriorityLevelGlobal;

	public float migrationCountryDistanceMax;

	public float migrationDistanceWaterMod;

	public float migrationDistanceLandMod;

	/// <summary>
	/// Unlike the underscore-prefixed fields, these ints have no bool wrapper; code compares and
	/// assigns the raw numbers itself.
	/// </summary>
	public int apeNoticed;

	public int intelligentApeNoticed;

	public int apeTotalLabs;

	public int apeMaxLabs;

	public int apeTotalColonies;

	public int apeMaxColonies;

	public int apeDaysSinceLastColonyBubble;

	public int apeColonyChance;

	public int apeNumCreateColonyAAUsed;

	public float labBaseResearch;

	public int labCounter;

	public int labSpawnThreshold;

	public float apeBonusPriorityGlobal;

	public int labDayCounter;

	public int apeTotalDestroyedLabs;

	public int apeEscapeFlag;

	public int genSysWorking;

	public int simianNarrativePath;

	public float colonyDNABoost;

	public float colonyInfectionBoost;

	public int droneAttackFlag;

	public int apeHumanResponse;

	public int apeColonyBonusPoints;

	public int apeSlowDeathFlag;

	public int apeInfectiousnessBonusFlag;

	public int labDestroyDnaFlag;

	public int reducedLabResearchFlag;

	public int droneThreshold;

	public long apeTotalPopulation;

	public int noIdeaFlag;

	public float sporeCounter;

	public float decayPercentReduction;

	public float geneCompressionCounter;

	public float nucleicAcidFlag;

	public float replicationOverloadFlag;

	public float interceptorOverloadFlag;

	public float apeIntelligenceFlag;

	public float recomputePathsFlag;

	public int transcendenceFlag;

	/// <summary>
	/// Starts at -1 through the field initializer instead of the default 0, so a freshly
	/// constructed object can tell this value apart from country number 0. The initializer runs
	/// only when the object is created with new, so data later written into the object replaces it.
	/// </summary>
	public int nexusCountryNumber = -1;

	public int superCureCountryNumber = -1;

	public int trojanInfectiousness;

	public int trojanLethality;

	public int trojanPublicOrder;

	public int trojanDna;

	public int trojanInfected;

	public int migrationCounter;

	/// <summary>
	/// Backing ints for the vampire-related bool properties; vampireBonus and the counters between
	/// them are plain ints with no wrapper.
	/// </summary>
	public int _isVampire;

	public int _vday;

	public int _vdayDone;

	public int _shadowDay;

	public int vampireBonus;

	public int _shadowDayDone;

	public int shadowDayCounter;

	public int vdayCounter;

	public int shadowDayLength;

	public int vdayLength;

	public int vampireInfectionBoost;

	public float castleHealingMod;

	public float castleColdClimateResearchMod;

	public int vampireStealthMod;

	public float vampireConversionMod;

	public int _shadowPlagueActive;

	public float castleWealthyResearchMod;

	public float massHypnosisCost;

	public float vampireHypnosisImpact;

	public int numCastleBubblesWithoutTouch;

	public int castleDnaCounter;

	public float castleReturnSpeed;

	public float castleColdResearch;

	public float castleHotResearch;

	public float castleWealthyResearch;

	public float castleHeatClimateResearchMod;

	public float vcomAlert;

	public int pulseCastles;

	public float vampireActivity;

	public int vampireLabLastspawn;

	/// <summary>
	/// Two more 64-bit fields inside a run of four-byte fields, each aligned to eight bytes as
	/// described above.
	/// </summary>
	public long vampireConversionPot;

	public long vampireConversionPotTrigger;

	public int purityEnabledFlag;

	public int vampLabWorking;

	public int vampLabsDestroyed;

	public int vampLabsCurrent;

	public float globalVampireActivityBonus;

	public int vampireNarrativeStory;

	public int vampHealthIncrease;

	public int vampLabFortDnaBonus;

	public int vampRageCostZero;

	public int vampBloodRageCasulatiesIncreased;

	public int vampBloodRageBonusDna;

	public int vampBatRangeBonus;

	public int vampFlightCostsZero;

	public int vampMoreHealthFasterFlight;

	public int vampFlyFasterLoseHealth;

	public int vampAutomaticBloodRage;

	public int vampHealingBonus;

	public int vampLairDefenseBonus;

	public int vampActivityLairCountryBonus;

	public int vampLairDnaQuicker;

	public int castleNumber;

	public int fortDestroyedNumber;

	public int numberOfFortsCreated;

	public float fortDamageBonus;

	public float fortCureBonus;

	public float numberOfFortsToSpawn;

	public int maxVampLabs;

	public float vampHealSacrificeMod;

	public int lairDroneAttackTimer;

	public float lairDroneAttackDuration;

	public int templarDestroyed;

	public long vampireHordeStash;

	/// <summary>
	/// Backing ints for vampireWin and vampireLoss; the two are independent, and nothing here stops
	/// both from being set.
	/// </summary>
	public int _vampireWin;

	public int _vampireLoss;

	public int brexitExecute;

	public float deadBodyTransmission;

	public int _isFakeNews;

	public int _fakeNewsStarted;

	public float fakeNewsInformDropPercent;

	/// <summary>
	/// Both country numbers start at -1 like nexusCountryNumber, rather than at the default 0.
	/// </summary>
	public int hqCountryNumber = -1;

	public int teamTravelTargetCountryNumber = -1;

	public int _isCure;

	public int cureDiseaseDiscoveredTurn;

	public int preSimulate;

	/// <summary>
	/// Eight consecutive longs, so once the first one is aligned no padding falls between any of
	/// them.
	/// </summary>
	public long totalHealthyRecovered;

	public long totalInfectedIntel;

	public long totalDeadIntel;

	public long totalHealthyRecoveredIntel;

	public long totalInfectedIntelGUI;

	public long totalDeadIntelGUI;

	public long totalHealthyRecoveredIntelGUI;

	public long totalHealthyRecoveredGUI;

	public int numCountriesIntel;

	public int autoHqCounter;

	public int nextIntelSpread;

	public int intelTimeReduction;

	public int _intelInfectedFound;

	/// <summary>
	/// Enum field whose width follows the underlying type of Disease.EVaccineProgressStage;
	/// retyping that enum moves every later field.
	/// </summary>
	public Disease.EVaccineProgressStage vaccineStage;

	public float vaccineKnowledge;

	public float vaccineKnowledgeMonths;

	public float vaccineKnowledgeMonthsStart;

	public float vaccineDevMonths;

	public float vaccineManMonths;

	public float vaccineReleaseMonths;

	public float developmentSpeed;

	public float understandingSpeed;

	public float manufactureSpeed;

	public float manufactureSpeedAuthBonus;

	public float manufactureProgress;

	/// <summary>
	/// Backing ints for manufactureSet, skipDevSuccess and skipDevFired, each read as true when
	/// nonzero.
	/// </summary>
	public int _manufactureSet;

	public int totalVaccineDuration;

	public int vaccineFailCount;

	public int _skipDevSuccess;

	public int _skipDevFired;

	public int barPulseCounter;

	public float globalMedicalCapacityMultiplier;

	public float globalInfectMod;

	public float globalInfectModMAX;

	public float globalLethalityMod;

	public float medicalCapacityEffectivenessMulti;

	public float economyDefenseEffectivenessMulti;

	public float contactTracingEffectiveness;

	public float contactTracingEffectivenessMod;

	public float contactTracingEffectivenessMult;

	public float lockdownEffectiveness;

	public float lockdownEffectivenessMod;

	public float lockdownEffectivenessMult;

	public float globalLocalPriorityMultiplier;

	public float globalPriorityAlertModifier;

	public float highestLocalPriority;

	public float estimatedDeathRate;

	public float connectedLocalPriorityMultiplier;

	public float influencePoints;

	public float globalBaseInfluence;

	public float quarantineInfluence;

	public int alertLevel;

	public float teamHighestInfectedPerc;

	public float globalUnrestMod;

	public float reproductionVisual;

	public float mortalityVisual;

	public float unrestVisual;

	public float medicalAidDuration;

	public float investigatorsDuration;

	public float tempLockdownDuration;

	/// <summary>
	/// Backing int for easyIntel, placed among the float duration and restriction fields.
	/// </summary>
	public int _easyIntel;

	public float landTravelRestriction;

	public float airTravelRestriction;

	public float oceanTravelRestriction;

	public float seaScreeningChance;

	public float airScreeningChance;

	public float landScreeningChance;

	public float globalInfectedPercMAX;

	public int infectedCountriesMAX;

	public int turnsSinceKnowledge;

	public int turnsSinceDeadBubble;

	public int numTotalDeadBubbles;

	public float deadBubbleChance;

	public int numTotalDeadBubblesDNA;

	public int quarantinesActiveCount;

	public int supportsActiveCount;

	public float globalAvgCompliance;

	public float globalUnrestCount;

	public int lockdownTimerMAX;

	public int supportTimerMAX;

	public float economyTimeMulti;

	public long totalLockdownPopulation;

	public int totalActiveLockdowns;

	public int spreadCountries;

	/// <summary>
	/// Backing int for isNexusContinentBorder, read as true when nonzero.
	/// </summary>
	public int _isNexusContinentBorder;

	public float startingAuthority;

	public float baseLethality;

	public float baseInfectivity;

	public float authority;

	public float lowestAuthority;

	public float authorityDeduction;

	public float authorityMod;

	public float authorityModHighest;

	public float authorityGainHold;

	public float authLossInfected;

	public float authLossInfectedDelay;

	public float authLossInfectedHighest;

	public float authLossInfectedActual;

	public float authLossInfectedPermanencePerc;

	public float authLossInfectedYesterday;

	public float authLossInfMulti;

	public float authLossDead;

	public float authLossDeadDelay;

	public float authLossDeadHighest;

	public float authLossDeadActual;

	public float authLossDeadPermanencePerc;

	public float authLossDeadYesterday;

	public float authLossDeadMulti;

	public float authLossSpread;

	public float authLossSpreadYesterday;

	public float authLossCompliance;

	public float authLossComplianceMulti;

	public float authCensorship;

	public float authCensorshipTimer;

	public float authSpreadMod;

	public int authFreezeCount;

	public float authWinMin;

	public int authLossDaysToTrack;

	public float complianceReturnPerc;

	public int globalBorderClosedNum;

	public int globalAirportClosedNum;

	public int globalPortClosedNum;

	public float globalBorderClosedPerc;

	public float globalAirportClosedPerc;

	public float globalPortClosedPerc;

	public int infectedCountriesIntel;

	public float diseaseDNAComplexity;

	public float globalVaccineSpeed;

	public float bonusLethality;

	public float scoreDeadImpactMulti;

	public float narrativeEventCounter;

	public float narrativeEventGap;

	public float cureBioweaponStrengthMod;

	public float cureBioweaponImpact;

	public float bioweaponLethalityGain;

	public float bioweaponInfectivityGain;

	public int prionIncubationMonths;

	public float prionVaccineSpeedMulti;

	public float prionInfectedThresholdMulti;

	public int preSimMAX;

	public int nanovirusPauseTimer;

	public int nanovirusEndTimer;

	/// <summary>
	/// Backing ints for the nanovirus weakness flags and the disease-kind flags; each is separate,
	/// and nothing here stops more than one kind flag from being nonzero.
	/// </summary>
	public int _nanovirusHeatWeak;

	public int _nanovirusColdWeak;

	public int _isNanovirus;

	public int _isPrion;

	public int _isFungus;

	public float fungusBloom;

	public float fungusSporeMulti;

	public int fungusSporesReleased;

	public float localPopUpper;

	public float localPopLower;

	public float localPopThreshold;

	public float nationalPopUpper;

	public float nationalPopLower;

	public float nationalPopThreshold;

	public float reproductionBarScale;

	public float mortalityBarScale;

	public int diseaseLengthMulti;

	public float publicOrderAuthorityLossMod;

	public float averageCountryInfectedPerc;

	public float averageCountryDeadPerc;

	public float maxAuthLossPerCountry;

	/// <summary>
	/// Two more enum fields whose widths come from Disease's declarations of these enum types.
	/// </summary>
	public Disease.EGenericDiseaseFlag genericFlags;

	public Disease.ECureScenario cureScenario;

	/// <summary>
	/// These ints have no bool wrapper, so code reads and writes their raw values directly.
	/// </summary>
	public int vaccineDevResearched;

	public int vaccinePrepManResearched;

	public int declareKnowledgeResearched;

	public int skipDevResearched;

	public int NorthAmericaAlertResearched;

	public int SouthAmericaAlertResearched;

	public int EuropeAlertResearched;

	public int AfricaAlertResearched;

	public int AsiaAlertResearched;

	public int teamCt1Researched;

	public int teamAidResearched;

	public int teamFieldResearchersResearched;

	public int aaLockdownsResearched;

	public int aaMedicalAidResearched;

	public int borderMonitoringResearched;

	public int damageLimitationResearched;

	/// <summary>
	/// A long after a run of four-byte ints, aligned to eight bytes, with four bytes of padding if
	/// the run ends on a four-byte boundary.
	/// </summary>
	public long totalPopulation;

	/// <summary>
	/// Backing int for isFrozenVirus, stored apart from the other disease-kind flags above.
	/// </summary>
	public int _isFrozenVirus;

	public int hasTeamExpansionUpdated;

	public int drillZeroCounter;

	/// <summary>
	/// Last field, starting at -1 like the other country numbers. Adding a field after it leaves
	/// all existing offsets unchanged, while inserting one anywhere above shifts every field that
	/// follows.
	/// </summary>
	public int drillZeroCountryNumber = -1;
}
