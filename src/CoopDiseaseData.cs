/// <summary>
/// Holds one co-op disease's simulation state as a mutable class with sequential memory layout,
/// 8-byte packing and Unicode strings, so the declaration order of the fields defines the object's
/// layout. Every settable flag is exposed as a bool property over a public int backing field that
/// holds 0 or 1, which gives each flag the fixed size and position of an int. Two setters,
/// evoPoints and turnNumber, never assign their own backing field and instead hand this object and
/// the new value to CoopDiseaseExternal. Their getters therefore return the backing field only as
/// that external code or a direct write leaves it.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public class CoopDiseaseData
{
	/// <summary>
	/// Appears in the replay log text written by the evoPoints setter, so it is what tells apart
	/// messages from different instances.
	/// </summary>
	public int id;
	
	/// <summary>
	/// The setter first records a LOG_MESSAGE replay event stamped with World.instance.DiseaseTurn
	/// and eventTurn, then calls CoopDiseaseExternal.SetEvoPoints. For example, with id 2,
	/// _evoPoints 10 and a new value of 15, the text is "----CoopDisease[2].ext SET EVO:15 from
	/// 10". Logging comes first, so the "from" part shows the field before the external call runs.
	/// </summary>
	public int evoPoints
	{
		get
		{
			return _evoPoints;
		}
		set
		{
			CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, "----CoopDisease[" + id + "].ext SET EVO:" + value + " from " + _evoPoints);
			CoopDiseaseExternal.SetEvoPoints(this, value);
		}
	}
	/// <summary>
	/// Writing this field directly skips both the replay log and the SetEvoPoints call, while
	/// reading it is exactly what the evoPoints getter does.
	/// </summary>
	public int _evoPoints;

	/// <summary>
	/// The getter reads any nonzero value as true, so a 2 or a -1 placed in the backing field also
	/// reads as true. The setter only ever stores 1 or 0, and every other settable bool property in
	/// this class follows the same pattern.
	/// </summary>
	public bool closedBordersSpreadEnhance
	{
		get
		{
			return _closedBordersSpreadEnhance != 0;
		}
		set
		{
			_closedBordersSpreadEnhance = value ? 1 : 0;
		}
	}
	/// <summary>
	/// Declared as int rather than bool so the flag has an int's size at this point in the
	/// sequential layout. Moving or retyping it shifts the offset of every field after it.
	/// </summary>
	public int _closedBordersSpreadEnhance;

	public bool nexusBonus
	{
		get
		{
			return _nexusBonus != 0;
		}
		set
		{
			_nexusBonus = value ? 1 : 0;
		}
	}
	public int _nexusBonus;

	/// <summary>
	/// Field order here is the memory order under the sequential layout, so inserting, removing or
	/// reordering any field below changes the offsets of all later fields.
	/// </summary>
	public double globalInfectiousness;
	public double globalInfectiousnessMax;

	public double globalSeverity;
	public double globalSeverityMax;

	public double globalLethality;
	public double globalLethalityMax;

	public double cureRequirements;
	public double cureRequirementBase;
	public double cureBaseMultiplier;

	public double researchInefficiencyMultiplier;
	public double researchInefficiency;

	public double globalCureResearch;
	public double globalCureResearchThisTurn;

	public double cureCompletePercent;
	public double globalAirRate;
	public double globalSeaRate;
	public double globalLandRate;
	public double globalInfectedPercent;
	public double globalZombiePercent;

	public double infectedPointsPotAll;
	public double infectedPointsPot;
	public int dnaPointsGained;
	
	public double globalSeverityPlusLethality;
	public int natCatCounter;
	
	/// <summary>
	/// This is the field the turnNumber getter returns. The turnNumber setter never writes it, so
	/// it changes only through direct assignment or whatever SetTurn does with this object.
	/// </summary>
	public int _turnNumber;
	/// <summary>
	/// Unlike evoPoints, the setter adds no replay event. It passes the value straight to
	/// CoopDiseaseExternal.SetTurn together with this object.
	/// </summary>
	public int turnNumber
	{
		get
		{
			return _turnNumber;
		}
		set
		{
			CoopDiseaseExternal.SetTurn(this, value);
		}
	}

	public double uncontrolledAttackBias;
	
	public int evoPointsSpent;
	public int evoPointsPrevTurn;
	public int numTurnsWithoutEvoChange;
	public int evoBoost;
	public int symptomExtraCost;
	public int abilityExtraCost;
	public int transmissionExtraCost;

	public bool symptomCostIncrease
	{
		get
		{
			return _symptomCostIncrease != 0;
		}
		set
		{
			_symptomCostIncrease = value ? 1 : 0;
		}
	}
	public int _symptomCostIncrease;

	public bool abilityCostIncrease
	{
		get
		{
			return _abilityCostIncrease != 0;
		}
		set
		{
			_abilityCostIncrease = value ? 1 : 0;
		}
	}
	public int _abilityCostIncrease;

	public bool transmissionCostIncrease
	{
		get
		{
			return _transmissionCostIncrease != 0;
		}
		set
		{
			_transmissionCostIncrease = value ? 1 : 0;
		}
	}
	public int _transmissionCostIncrease;

	public double geneticDrift;
	public double geneticDriftMax;

	public int numDNABubbles;
	public int numDNABubblesWithoutTouch;
	public int numCureBubblesWithoutTouch;
	public int numInfectBubblesWithoutTouch;
	public int orangeBubbleMult;
	public int redBubbleMult;

	public bool blueBubbleBonusDNA
	{
		get
		{
			return _blueBubbleBonusDNA != 0;
		}
		set
		{
			_blueBubbleBonusDNA = value ? 1 : 0;
		}
	}
	public int _blueBubbleBonusDNA;

	public bool bubbleAutopress
	{
		get
		{
			return _bubbleAutopress != 0;
		}
		set
		{
			_bubbleAutopress = value ? 1 : 0;
		}
	}
	public int _bubbleAutopress;

	public bool dnaBubbleShowing
	{
		get
		{
			return _dnaBubbleShowing != 0;
		}
		set
		{
			_dnaBubbleShowing = value ? 1 : 0;
		}
	}
	public int _dnaBubbleShowing;
	
	public int symptomDevolveCost;
	public int symptomDevolveCostIncrease;
	public int transmissionDevolveCost;
	public int transmissionDevolveCostIncrease;
	public int abilityDevolveCost;
	public int abilityDevolveCostIncrease;

	public bool cureFlag
	{
		get
		{
			return _cureFlag != 0;
		}
		set
		{
			_cureFlag = value ? 1 : 0;
		}
	}
	public int _cureFlag;

	public bool cureFlagOverride
	{
		get
		{
			return _cureFlagOverride != 0;
		}
		set
		{
			_cureFlagOverride = value ? 1 : 0;
		}
	}
	public int _cureFlagOverride;

	public bool diseaseNoticed
	{
		get
		{
			return _diseaseNoticed != 0;
		}
		set
		{
			_diseaseNoticed = value ? 1 : 0;
		}
	}
	public int _diseaseNoticed;

	public double wealthy;
	public double poverty;
	public double urban;
	public double rural;
	public double hot;
	public double cold;
	public double humid;
	public double arid;
	public double landTransmission;
	public double seaTransmission;
	public double airTransmission;
	public double corpseTransmission;
	public double mutation;
	public double mutationCounter;
	public double mutationTrigger;

	public bool transmissionRandomMutations
	{
		get
		{
			return _transmissionRandomMutations != 0;
		}
		set
		{
			_transmissionRandomMutations = value ? 1 : 0;
		}
	}
	public int _transmissionRandomMutations;

	public bool abilityRandomMutations
	{
		get
		{
			return _abilityRandomMutations != 0;
		}
		set
		{
			_abilityRandomMutations = value ? 1 : 0;
		}
	}
	public int _abilityRandomMutations;

	public bool mutatedThisTurn
	{
		get
		{
			return _mutatedThisTurn != 0;
		}
		set
		{
			_mutatedThisTurn = value ? 1 : 0;
		}
	}
	public int _mutatedThisTurn;

	public double nexusMinInfect;
	public double nexusBonusGene;
	public double globalInfectiousnessTopMultipler;
	public double globalInfectiousnessBottomValue;
	public double globalSeverityTopMultipler;
	public double globalSeverityBottomValue;
	public double globalLethalityTopMultipler;
	public double globalLethalityBottomValue;
	public double cureRequirementBaseMultipler;
	public double infectedPointsPotChange;
	
	public int difficulty;
	public double difficultyVariable;

	public bool zday
	{
		get
		{
			return _zday != 0;
		}
		set
		{
			_zday = value ? 1 : 0;
		}
	}
	public int _zday;

	public bool zdayDone
	{
		get
		{
			return _zdayDone != 0;
		}
		set
		{
			_zdayDone = value ? 1 : 0;
		}
	}
	public int _zdayDone;

	/// <summary>
	/// Derived on each read from the zday and zdayDone backing fields, so it stores nothing and
	/// takes no space in the layout. It is true when either flag is nonzero.
	/// </summary>
	public bool zdayOrDone
	{
		get
		{
			return zday || zdayDone;
		}
	}

	public bool firstFortSelected
	{
		get
		{
			return _firstFortSelected != 0;
		}
		set
		{
			_firstFortSelected = value ? 1 : 0;
		}
	}
	/// <summary>
	/// Like every flag backing field, it can be set to any int directly. Only the property setter
	/// limits it to 0 or 1.
	/// </summary>
	public int _firstFortSelected;
	
	public int zdayCounter;
	public int zombieDecreaseTurnCount;
	public int zdayLength;
	public int daysUntilMinifortPlaneSpawn;
	public int fortSelectionDay;
	public int numAliveForts;
	public double zdayDead;
	public double zdayInfected;
	public double zombieConversionMod;
	public double zombieCombatStrength;
	public double humanCombatStrength;
	public double zombieDecay;
	public double zombieInfect;
	public double zombieDecayTechMultiplier;
	public double globalZombieDecayMultiplier;
	public double hiZombifiedPopulation;
	public double fortDifficultyModifier;
	public double globalDecayChance;
	public double globalBattleVictoryCount;

	public bool hotDecayFlag
	{
		get
		{
			return _hotDecayFlag != 0;
		}
		set
		{
			_hotDecayFlag = value ? 1 : 0;
		}
	}
	public int _hotDecayFlag;
	public int _ep2;
	public double hordeSpeed;
	public double hordeSize;
	public double reanimateSize;
	public double hordeWaterSpeed;
	public double reanimateZombieCombatStrengthMod;
	public double wimpFlag;
	public int aaCostModifier;

	public bool zombieWin
	{
		get
		{
			return _zombieWin != 0;
		}
		set
		{
			_zombieWin = value ? 1 : 0;
		}
	}
	public int _zombieWin;

	public bool zombieLoss
	{
		get
		{
			return _zombieLoss != 0;
		}
		set
		{
			_zombieLoss = value ? 1 : 0;
		}
	}
	public int _zombieLoss;

	public bool isSpeedRun
	{
		get
		{
			return _isSpeedRun != 0;
		}
		set
		{
			_isSpeedRun = value ? 1 : 0;
		}
	}
	public int _isSpeedRun;

	public bool showExtraPopups
	{
		get
		{
			return _showExtraPopups != 0;
		}
		set
		{
			_showExtraPopups = value ? 1 : 0;
		}
	}
	public int _showExtraPopups;

	public double wormPlaneChance;
	public int wormBubbleLastDay;
	public int numWormBubblesWithoutTouch;
	public int daysToGameWin;
	public int wormBubbleHiddenStatus;
	/// <summary>
	/// These totals are 64-bit, and with Pack = 8 each long or double may be aligned to an 8-byte
	/// boundary, so mixing them with ints affects padding between fields.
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
	public double averageInfected;
	public double averageDead;
	public double globalPriority;
	public double globalAwareness;
	public double cureResearchAllocationAverage;
	public double publicOrderAverage;
	public double bonusPriority;
	public int priorityCounter;
	public int recentEventCounter;
	public double globalDeadPercent;
	public double globalHealthyPercent;
	public double globalUninfectedPercent;
	public double globalKilledPercent;
	public int infectedCountryCount;
	public int uninfectedCountryCount;
	public int lethalityDelayTurns;
	public int turnsUntilGameEnd;
	public int totalFlaskBroken;
	public int totalFlaskResearched;
	public int totalFlaskEmpty;
	public Disease.EDiseaseType diseaseType;

	/// <summary>
	/// The property adds nothing to the layout, because its backing field _isScenario is declared
	/// further down after zombieTechMummy and _t2. That later declaration is where the flag sits in
	/// memory, not here.
	/// </summary>
	public bool isScenario
	{
		get
		{
			return _isScenario != 0;
		}
		set
		{
			_isScenario = value ? 1 : 0;
		}
	}
	
	public double zombieTechMummy;
	public int _t2;
	/// <summary>
	/// Read and written by the isScenario property above. Keeping it in this position matters for
	/// the layout more than keeping it next to its property.
	/// </summary>
	public int _isScenario;
	public int numCheats;
	public int cheatFlags;
	public int countryOrigin;
	
	public double populationImmunity;

	public double apeTotalHealthy;
	public double apeTotalInfected;
	public double apeTotalDead;
	public double apeTotalAliveGlobal;
	public double apeTotalHealthyPercent;
	public double apeTotalInfectedPercent;
	public double apeTotalDeadPercent;
	public double apeXSpeciesInfectiousness;
	public double apeInfectiousness;
	public double apeRescueAbility;
	public double apeStrength;
	public double apeLethality;
	public double apeIntelligence;
	public double apeSurvival;
	public double apeSpeed;
	public double changeToHumanImmunity;
	public long apeHordeStash;
	public double apeHordeSpeed;

	public int daysSinceGlobalDrone;
	public double apePriorityLevelGlobal;
	public double migrationCountryDistanceMax;
	public double migrationDistanceWaterMod;
	public double migrationDistanceLandMod;
	
	public int apeNoticed;
	public int intelligentApeNoticed;

	public int apeTotalLabs;
	public int apeMaxLabs;
	public int apeTotalColonies;
	public int apeMaxColonies;
	public int apeDaysSinceLastColonyBubble;
	public int apeColonyChance;
	public int apeNumCreateColonyAAUsed;
	public double labBaseResearch;
	public int labCounter;
	public int labSpawnThreshold;

	public double apeBonusPriorityGlobal;

	public int labDayCounter;
	public int apeTotalDestroyedLabs;
	public int apeEscapeFlag;
	
	public int genSysWorking;
	public int simianNarrativePath;

	public double colonyDNABoost;
	public double colonyInfectionBoost;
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
	public double sporeCounter;

	public double decayPercentReduction;

	public double geneCompressionCounter;
	public double nucleicAcidFlag;
	public double replicationOverloadFlag;
	public double interceptorOverloadFlag;
	public double apeIntelligenceFlag;
	public double recomputePathsFlag;
	public int transcendenceFlag;

	/// <summary>
	/// Both fields start at -1 when an instance is constructed, while every other field in the
	/// class starts at its type's zero default.
	/// </summary>
	public int nexusCountryNumber = -1;
	public int superCureCountryNumber = -1;

	public int trojanInfectiousness;
	public int trojanLethality;
	public int trojanPublicOrder;
	public int trojanDna;
	public int trojanInfected;

	public int migrationCounter;
	public double incomeRemainder;
	public double infectedIncome;
	public double infectedIncomeTurnDNA;
	public double corpseIncome;
	public double corpseIncomeTurnDNA;
	public double corpseIncomeMultiplier;
	public double globalDeadPriority;
	public double researchFocusPriority;
	public double researchFocusMod;
	
	// Coop-specific fields
	public int coopLabCounter;
	/// <summary>
	/// Same 0/1 int-backed pattern as the other flags. The separate defeatType int beside it is a
	/// plain field and is not tied to this property by any code here.
	/// </summary>
	public bool isDefeated
	{
		get
		{
			return _isDefeated != 0;
		}
		set
		{
			_isDefeated = value ? 1 : 0;
		}
	}
	public int _isDefeated;
	public int defeatType;
	/// <summary>
	/// Stored in its own backing field independent of _isDefeated, so setting one flag never
	/// changes the other.
	/// </summary>
	public bool isPartnerDefeated
	{
		get
		{
			return _isPartnerDefeated != 0;
		}
		set
		{
			_isPartnerDefeated = value ? 1 : 0;
		}
	}
	public int _isPartnerDefeated;

	// Extra debug variables
	public double debug1;
	/// <summary>
	/// These fields sit at the end of the layout, so adding fields after them leaves every earlier
	/// offset unchanged, whereas removing them shrinks the layout.
	/// </summary>
	public double debug2;
	public double debug3;
	public double debug4;
}
