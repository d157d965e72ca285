using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A disease in the world: the base of SPDisease, MPDisease and CoopDisease. It holds what every
/// mode shares (its techs and genes, the countries it is in, cheats, evo point spending, active
/// ability costs, score) and declares as virtual every statistic a mode keeps in its own native
/// record: the auto-properties below are the storage for a disease whose subclass does not
/// forward that statistic to its record.
/// </summary>
public abstract partial class Disease : AbilityTypes
{
	public enum EDiseaseType { BACTERIA, VIRUS, FUNGUS, PARASITE, PRION, NANO_VIRUS, BIO_WEAPON, NEURAX, NECROA, SIMIAN_FLU, VAMPIRE, FAKE_NEWS, CURE, DISEASEX, TUTORIAL, CURETUTORIAL, WMA }

	public enum ECheatType { NONE, IMMUNE, TURBO, SHUFFLE, LUCKY_DIP, DOUBLE_STRAIN, ADVANCE_PLANNING, FULL_SUPPORT, MAXIMUM_POWER, THE_AVENGERS, CURE_SHUFFLE, CURE_LUCKY_DIP }

	public enum ECureScenario { Cure_Standard, Cure_DiseaseX, Cure_Frozen_Virus }

	/// <summary>
	/// Flags set by events (DiseaseEffect.setFlag), genes and cheats; a disease holds any
	/// combination of them in genericFlags.
	/// </summary>
	[Flags]
	public enum EGenericDiseaseFlag
	{
		GeneTechnicalOfficer = 1,
		GeneConstructionManager = 2,
		GeneFastResponseEMTs = 4,
		CheatAdvancePlanning = 8,
		CheatCureShuffle = 16,
		CheatTheAvengers = 32
	}

	/// <summary>
	/// The stages of a cure mode vaccine, in the order they are reached (screens compare them
	/// with &gt;=).
	/// </summary>
	public enum EVaccineProgressStage { VACCINE_NONE, VACCINE_KNOWLEDGE, VACCINE_KNOWLEDGE_FULL, VACCINE_DEVELOPMENT, VACCINE_MANUFACTURE, VACCINE_RELEASE }

	/// <summary>How a co-op disease was beaten.</summary>
	public enum EDefeatType { ELIMINATED, CURED, DEAD }

	/// <summary>The Simian Flu ape escape state held in apeEscapeFlag; above NONE the apes are out.</summary>
	public enum ESimianFluApes { NONE, ESCAPED, ESTABLISHED }

	/// <summary>The sources of authority loss in cure mode.</summary>
	public enum EAuthLoss { AUTH_LOSS_PANIC, AUTH_LOSS_DEATHS, AUTH_LOSS_SPREAD, AUTH_LOSS_COMPLIANCE }

	/// <summary>One source of authority loss and how much authority it took on the last day.</summary>
	public class AuthorityLossReason
	{
		public EAuthLoss type;

		public float value;

		public AuthorityLossReason(EAuthLoss type, float value)
		{
			this.type = type;
			this.value = value;
		}
	}

	/// <summary>Localised (English key) name of each authority loss source.</summary>
	private static readonly Dictionary<EAuthLoss, string> authLossNames = new Dictionary<EAuthLoss, string>
	{
		{ EAuthLoss.AUTH_LOSS_PANIC, "Panic" },
		{ EAuthLoss.AUTH_LOSS_DEATHS, "Fatality rate" },
		{ EAuthLoss.AUTH_LOSS_SPREAD, "Spread" },
		{ EAuthLoss.AUTH_LOSS_COMPLIANCE, "Non-Compliance" }
	};

	/// <summary>Advice (English key) for the player on each authority loss source.</summary>
	private static readonly Dictionary<EAuthLoss, string> authLossTips = new Dictionary<EAuthLoss, string>
	{
		{ EAuthLoss.AUTH_LOSS_PANIC, "Infected people are panicking about dying. Fund Response initiatives and lockdowns to reduce Infection" },
		{ EAuthLoss.AUTH_LOSS_DEATHS, "Too many dead people. Fund Response initiatives and lockdowns to reduce the Fatality rate" },
		{ EAuthLoss.AUTH_LOSS_SPREAD, "Too many countries infected. Use Quarantine measures to slow the spread" },
		{ EAuthLoss.AUTH_LOSS_COMPLIANCE, "Too much Non-Compliance. Fund economic easing initiatives or disable Quarantine measures" }
	};

	public string name;

	/// <summary>
	/// A disease type name ("NECROA"...) whose 3D model replaces the one of diseaseType; empty
	/// for the type's own model.
	/// </summary>
	public string diseaseModelType;

	/// <summary>The id of the tech whose evolution is this disease's alternative win.</summary>
	public string victoryTechId;

	/// <summary>Disease X settings of a cure game; null outside one.</summary>
	public DiseaseSimulator simulator;

	/// <summary>Every tech of the disease's trees, evolved or not.</summary>
	public List<Technology> technologies = new List<Technology>();

	/// <summary>Ids of the evolved techs, in lower case.</summary>
	public List<string> techEvolved = new List<string>();

	/// <summary>Techs chosen before the simulation record existed; evolved by Initialise.</summary>
	public List<Technology> preload = new List<Technology>();

	public List<Gene> genes = new List<Gene>();

	/// <summary>Evolutions, devolutions and ability uses, oldest first.</summary>
	public List<History> history = new List<History>();

	public List<LockdownHistory> historyLockdown = new List<LockdownHistory>();

	public List<Vampire> vampires = new List<Vampire>();

	/// <summary>Names (EAbilityType names) of the active abilities this disease has unlocked.</summary>
	public List<string> activeAbilities = new List<string>();

	/// <summary>Countries with infected people of this disease, rebuilt each turn.</summary>
	public List<Country> infectedCountries = new List<Country>();

	public List<Country> apeLabCountries = new List<Country>();

	public List<Country> apeColonyCountries = new List<Country>();

	/// <summary>The disease's state in each country, in the order they were created.</summary>
	public List<LocalDisease> localDiseases = new List<LocalDisease>();

	/// <summary>The disease's state in each country, by country.</summary>
	public Dictionary<Country, LocalDisease> countryData = new Dictionary<Country, LocalDisease>();

	/// <summary>Techs a scenario locks by event at the start (restored from a save).</summary>
	public bool hasInitialTechLock;

	public List<string> initialTechLock = new List<string>();

	/// <summary>Techs a scenario padlocks at the start (restored from a save).</summary>
	public bool hasInitialTechPadlock;

	public List<string> initialTechPadlock = new List<string>();

	/// <summary>Grid position of each tech id when the SHUFFLE cheats moved them.</summary>
	public IDictionary<string, int> shuffleMap;

	/// <summary>Start point of each tech id when the SHUFFLE cheats moved them.</summary>
	public IDictionary<string, int> shuffleStartMap;

	/// <summary>Multiplies the cost of an active ability (1 when absent).</summary>
	public IDictionary<EAbilityType, float> aaCostMultipliers = new Dictionary<EAbilityType, float>();

	/// <summary>Is added to the cost of an active ability after the multiplier.</summary>
	public IDictionary<EAbilityType, int> aaCostAdditional = new Dictionary<EAbilityType, int>();

	/// <summary>How many times each active ability was used.</summary>
	public Dictionary<EAbilityType, int> aaUseCount = new Dictionary<EAbilityType, int>();

	/// <summary>The evo points paid for each evolved tech id.</summary>
	public IDictionary<string, int> techCostPaid = new Dictionary<string, int>();

	/// <summary>Is added to the evolve cost of a tech id (set by scenarios).</summary>
	public IDictionary<string, int> techCostMod = new Dictionary<string, int>();

	/// <summary>Multiplies every evolve cost; genes multiply it in.</summary>
	public float evolveCostMultiplier = 1f;

	/// <summary>Transmissions and abilities may evolve by random mutation (see Mutate; a gene sets it).</summary>
	public bool tARandomMutations;

	/// <summary>The nexus is shown to the other player (a versus gene sets it).</summary>
	public bool nexusVisibility;

	/// <summary>Second start country of the DOUBLE_STRAIN cheat; null until chosen.</summary>
	public Country secondNexus;

	/// <summary>The country a nuke bubble strikes from.</summary>
	public Country nuclearCountry;

	public bool nuclearCountryChosen;

	public bool nukeArmed;

	/// <summary>Turns until the nuke bubble; below zero a new countdown starts.</summary>
	public int nukeTimer;

	/// <summary>One-shot requests to show a nuclear strike on russia or china.</summary>
	public bool nukeRussia;

	public bool nukeChina;

	/// <summary>Turns until the next fungus spore release; below zero a new countdown starts.</summary>
	public int fungusSporeTick = -1;

	public int turnsSinceFungusSporeReleased = 999;

	/// <summary>DNA a parasite earned this turn from the other disease's corpses.</summary>
	public float parasiteCorpseIncomeTurnDNA;

	/// <summary>Severity rolls queued by the other disease's evolutions, drained each turn.</summary>
	public int parasiteSeverityIncBuffer;

	public int parasiteTotalSeverityFromOther;

	/// <summary>The first losing turn of a cure game defers the end by one turn and sets this.</summary>
	public bool authorityFailFlag;

	// Totals for the local player's statistics.
	public float accumulatedInfections;
	public float accumulatedCures;
	public float accumulatedZombies;
	public float accumulatedIntelligentApes;
	public float bubblesPopped;

	/// <summary>Change of the infected and dead over the last week, in percent (UpdateWeeklyChanges).</summary>
	public float infectedWeekly;

	public float deadWeekly;

	/// <summary>Days in a week for infectedWeekly, deadWeekly and authorityWeekly.</summary>
	private const int WeekLength = 7;

	private Queue<long> infectedHistory = new Queue<long>();

	private Queue<long> deadHistory = new Queue<long>();

	protected Country _nexusCountry;

	protected Country _superCureCountry;

	private int m_evoPoints;

	private int m_turnNumber;

	private string m_scenario;

	private Country m_hqCountry;

	private Country m_teamTravelTarget;

	private Country m_drillZeroCountry;

	// Statistics. Each mode keeps these in its native record and overrides the property to read
	// and write it there; these auto-properties hold the value otherwise.
	public virtual int id { get; set; }
	public virtual bool closedBordersSpreadEnhance { get; set; }
	public virtual bool nexusBonus { get; set; }
	public virtual float globalInfectiousness { get; set; }
	public virtual float globalInfectiousnessMax { get; set; }
	public virtual float globalSeverity { get; set; }
	public virtual float globalSeverityMax { get; set; }
	public virtual float globalLethality { get; set; }
	public virtual float globalLethalityMax { get; set; }
	public virtual float cureRequirements { get; set; }
	public virtual float cureRequirementBase { get; set; }
	public virtual float cureBaseMultiplier { get; set; }
	public virtual float researchInefficiencyMultiplier { get; set; }
	public virtual float researchInefficiency { get; set; }
	public virtual float globalCureResearch { get; set; }
	public virtual float globalCureResearchThisTurn { get; set; }
	public virtual float cureCompletePercent { get; set; }
	public virtual float globalAirRate { get; set; }
	public virtual float globalSeaRate { get; set; }
	public virtual float globalLandRate { get; set; }
	public virtual float globalInfectedPercent { get; set; }
	public virtual float globalZombiePercent { get; set; }
	public virtual float infectedPointsPotAll { get; set; }
	public virtual float infectedPointsPot { get; set; }
	public virtual int dnaPointsGained { get; set; }
	public virtual float globalSeverityPlusLethality { get; set; }
	public virtual int natCatCounter { get; set; }
	public virtual float uncontrolledAttackBias { get; set; }
	public virtual int evoPointsSpent { get; set; }
	public virtual int evoPointsPrevTurn { get; set; }
	public virtual int numTurnsWithoutEvoChange { get; set; }
	public virtual int evoBoost { get; set; }
	public virtual int symptomExtraCost { get; set; }
	public virtual int abilityExtraCost { get; set; }
	public virtual int transmissionExtraCost { get; set; }
	public virtual bool symptomCostIncrease { get; set; }
	public virtual bool abilityCostIncrease { get; set; }
	public virtual bool transmissionCostIncrease { get; set; }
	public virtual float geneticDrift { get; set; }
	public virtual float geneticDriftMax { get; set; }
	public virtual int numDNABubbles { get; set; }
	public virtual int numDNABubblesWithoutTouch { get; set; }
	public virtual int numCureBubblesWithoutTouch { get; set; }
	public virtual int numInfectBubblesWithoutTouch { get; set; }
	public virtual int orangeBubbleMult { get; set; }
	public virtual int redBubbleMult { get; set; }
	public virtual bool blueBubbleBonusDNA { get; set; }
	public virtual bool bubbleAutopress { get; set; }
	public virtual bool dnaBubbleShowing { get; set; }
	public virtual int symptomDevolveCost { get; set; }
	public virtual int symptomDevolveCostIncrease { get; set; }
	public virtual int transmissionDevolveCost { get; set; }
	public virtual int transmissionDevolveCostIncrease { get; set; }
	public virtual int abilityDevolveCost { get; set; }
	public virtual int abilityDevolveCostIncrease { get; set; }
	public virtual bool cureFlag { get; set; }
	public virtual bool cureFlagOverride { get; set; }
	public virtual bool diseaseNoticed { get; set; }
	public virtual float wealthy { get; set; }
	public virtual float poverty { get; set; }
	public virtual float urban { get; set; }
	public virtual float rural { get; set; }
	public virtual float hot { get; set; }
	public virtual float cold { get; set; }
	public virtual float humid { get; set; }
	public virtual float arid { get; set; }
	public virtual float landTransmission { get; set; }
	public virtual float seaTransmission { get; set; }
	public virtual float airTransmission { get; set; }
	public virtual float corpseTransmission { get; set; }
	public virtual float mutation { get; set; }
	public virtual float mutationCounter { get; set; }
	public virtual float mutationTrigger { get; set; }
	public virtual bool transmissionRandomMutations { get; set; }
	public virtual bool abilityRandomMutations { get; set; }
	public virtual bool mutatedThisTurn { get; set; }
	public virtual float nexusMinInfect { get; set; }
	public virtual float nexusBonusGene { get; set; }
	public virtual float globalInfectiousnessTopMultipler { get; set; }
	public virtual float globalInfectiousnessBottomValue { get; set; }
	public virtual float globalSeverityTopMultipler { get; set; }
	public virtual float globalSeverityBottomValue { get; set; }
	public virtual float globalLethalityTopMultipler { get; set; }
	public virtual float globalLethalityBottomValue { get; set; }
	public virtual float cureRequirementBaseMultipler { get; set; }
	public virtual float infectedPointsPotChange { get; set; }
	public virtual int difficulty { get; set; }
	public virtual float difficultyVariable { get; set; }
	public virtual bool zday { get; set; }
	public virtual bool zdayDone { get; set; }
	public virtual bool firstFortSelected { get; set; }
	public virtual int zdayCounter { get; set; }
	public virtual int zombieDecreaseTurnCount { get; set; }
	public virtual int zdayLength { get; set; }
	public virtual int daysUntilMinifortPlaneSpawn { get; set; }
	public virtual int fortSelectionDay { get; set; }
	public virtual int numAliveForts { get; set; }
	public virtual float zdayDead { get; set; }
	public virtual float zdayInfected { get; set; }
	public virtual float zombieConversionMod { get; set; }
	public virtual float zombieCombatStrength { get; set; }
	public virtual float humanCombatStrength { get; set; }
	public virtual float zombieDecay { get; set; }
	public virtual float zombieInfect { get; set; }
	public virtual float zombieDecayTechMultiplier { get; set; }
	public virtual float globalZombieDecayMultiplier { get; set; }
	public virtual float hiZombifiedPopulation { get; set; }
	public virtual float fortDifficultyModifier { get; set; }
	public virtual float globalDecayChance { get; set; }
	public virtual float globalBattleVictoryCount { get; set; }
	public virtual bool hotDecayFlag { get; set; }
	public virtual int _ep2 { get; set; }
	public virtual float hordeSpeed { get; set; }
	public virtual float hordeSize { get; set; }
	public virtual float reanimateSize { get; set; }
	public virtual float hordeWaterSpeed { get; set; }
	public virtual float reanimateZombieCombatStrengthMod { get; set; }
	public virtual float wimpFlag { get; set; }
	public virtual int aaCostModifier { get; set; }
	public virtual bool zombieWin { get; set; }
	public virtual bool zombieLoss { get; set; }
	public virtual bool isSpeedRun { get; set; }
	public virtual bool showExtraPopups { get; set; }
	public virtual float wormPlaneChance { get; set; }
	public virtual int wormBubbleLastDay { get; set; }
	public virtual int numWormBubblesWithoutTouch { get; set; }
	public virtual int daysToGameWin { get; set; }
	public virtual int wormBubbleHiddenStatus { get; set; }
	public virtual long totalInfected { get; set; }
	public virtual long totalControlledInfected { get; set; }
	public virtual long totalDead { get; set; }
	public virtual long totalKilled { get; set; }
	public virtual long totalZombie { get; set; }
	public virtual long totalHealthy { get; set; }
	public virtual long totalUninfected { get; set; }
	public virtual long infectedThisTurn { get; set; }
	public virtual long deadThisTurn { get; set; }
	public virtual long zombiesThisTurn { get; set; }
	public virtual long infectedApesThisTurn { get; set; }
	public virtual double averageInfected { get; set; }
	public virtual double averageDead { get; set; }
	public virtual float globalPriority { get; set; }
	public virtual float globalAwareness { get; set; }
	public virtual float cureResearchAllocationAverage { get; set; }
	public virtual float publicOrderAverage { get; set; }
	public virtual float bonusPriority { get; set; }
	public virtual int priorityCounter { get; set; }
	public virtual int recentEventCounter { get; set; }
	public virtual float globalDeadPercent { get; set; }
	public virtual float globalHealthyPercent { get; set; }
	public virtual float globalUninfectedPercent { get; set; }
	public virtual float globalKilledPercent { get; set; }
	public virtual float globalDeadPriority { get; set; }
	public virtual float researchFocusPriority { get; set; }
	public virtual float researchFocusMod { get; set; }
	public virtual int infectedCountryCount { get; set; }
	public virtual int uninfectedCountryCount { get; set; }
	public virtual int lethalityDelayTurns { get; set; }
	public virtual int turnsUntilGameEnd { get; set; }
	public virtual int totalFlaskBroken { get; set; }
	public virtual int totalFlaskResearched { get; set; }
	public virtual int totalFlaskEmpty { get; set; }
	public virtual EDiseaseType diseaseType { get; set; }
	public virtual float zombieTechMummy { get; set; }
	public virtual int _t2 { get; set; }
	public virtual bool isScenario { get; set; }
	public virtual int numCheats { get; set; }
	public virtual int cheatFlags { get; set; }
	public virtual int countryOrigin { get; set; }
	public virtual float populationImmunity { get; set; }
	public virtual float apeTotalHealthy { get; set; }
	public virtual float apeTotalInfected { get; set; }
	public virtual float apeTotalDead { get; set; }
	public virtual float apeTotalAliveGlobal { get; set; }
	public virtual float apeTotalHealthyPercent { get; set; }
	public virtual float apeTotalInfectedPercent { get; set; }
	public virtual float apeTotalDeadPercent { get; set; }
	public virtual float apeXSpeciesInfectiousness { get; set; }
	public virtual float apeInfectiousness { get; set; }
	public virtual float apeRescueAbility { get; set; }
	public virtual float apeStrength { get; set; }
	public virtual float apeLethality { get; set; }
	public virtual float apeIntelligence { get; set; }
	public virtual float apeSurvival { get; set; }
	public virtual float apeSpeed { get; set; }
	public virtual float changeToHumanImmunity { get; set; }
	public virtual long apeHordeStash { get; set; }
	public virtual float apeHordeSpeed { get; set; }
	public virtual int daysSinceGlobalDrone { get; set; }
	public virtual float apePriorityLevelGlobal { get; set; }
	public virtual float migrationCountryDistanceMax { get; set; }
	public virtual float migrationDistanceWaterMod { get; set; }
	public virtual float migrationDistanceLandMod { get; set; }
	public virtual int apeNoticed { get; set; }
	public virtual int intelligentApeNoticed { get; set; }
	public virtual int apeTotalLabs { get; set; }
	public virtual int apeMaxLabs { get; set; }
	public virtual int apeTotalColonies { get; set; }
	public virtual int apeMaxColonies { get; set; }
	public virtual int apeDaysSinceLastColonyBubble { get; set; }
	public virtual int apeColonyChance { get; set; }
	public virtual int apeNumCreateColonyAAUsed { get; set; }
	public virtual float labBaseResearch { get; set; }
	public virtual int labCounter { get; set; }
	public virtual int labSpawnThreshold { get; set; }
	public virtual float apeBonusPriorityGlobal { get; set; }
	public virtual int labDayCounter { get; set; }
	public virtual int apeTotalDestroyedLabs { get; set; }
	public virtual int apeEscapeFlag { get; set; }
	public virtual int genSysWorking { get; set; }
	public virtual int simianNarrativePath { get; set; }
	public virtual float colonyDNABoost { get; set; }
	public virtual float colonyInfectionBoost { get; set; }
	public virtual int droneAttackFlag { get; set; }
	public virtual int apeHumanResponse { get; set; }
	public virtual int apeColonyBonusPoints { get; set; }
	public virtual int apeSlowDeathFlag { get; set; }
	public virtual int apeInfectiousnessBonusFlag { get; set; }
	public virtual int labDestroyDnaFlag { get; set; }
	public virtual int reducedLabResearchFlag { get; set; }
	public virtual int droneThreshold { get; set; }
	public virtual long apeTotalPopulation { get; set; }
	public virtual int noIdeaFlag { get; set; }
	public virtual float sporeCounter { get; set; }
	public virtual float decayPercentReduction { get; set; }
	public virtual float geneCompressionCounter { get; set; }
	public virtual float nucleicAcidFlag { get; set; }
	public virtual float replicationOverloadFlag { get; set; }
	public virtual float interceptorOverloadFlag { get; set; }
	public virtual float apeIntelligenceFlag { get; set; }
	public virtual float recomputePathsFlag { get; set; }
	public virtual int transcendenceFlag { get; set; }
	public virtual int trojanInfectiousness { get; set; }
	public virtual int trojanLethality { get; set; }
	public virtual float trojanPublicOrder { get; set; }
	public virtual int trojanDna { get; set; }
	public virtual int trojanInfected { get; set; }
	public virtual int migrationCounter { get; set; }
	public virtual int maxVampLabs { get; set; }
	public virtual float vampHealSacrificeMod { get; set; }
	public virtual int lairDroneAttackTimer { get; set; }
	public virtual float lairDroneAttackDuration { get; set; }
	public virtual int templarDestroyed { get; set; }
	public virtual long vampireHordeStash { get; set; }
	public virtual bool vampireWin { get; set; }
	public virtual bool vampireLoss { get; set; }
	public virtual int brexitExecute { get; set; }
	public virtual float deadBodyTransmission { get; set; }
	public virtual bool isFakeNews { get; set; }
	public virtual bool fakeNewsStarted { get; set; }
	public virtual float fakeNewsInformDropPercent { get; set; }
	public virtual bool isCure { get; set; }
	public virtual int cureDiseaseDiscoveredTurn { get; set; }
	public virtual int preSimulate { get; set; }
	public virtual long totalHealthyRecovered { get; set; }
	public virtual long totalInfectedIntel { get; set; }
	public virtual long totalDeadIntel { get; set; }
	public virtual long totalHealthyRecoveredIntel { get; set; }
	public virtual long totalInfectedIntelGUI { get; set; }
	public virtual long totalDeadIntelGUI { get; set; }
	public virtual long totalHealthyRecoveredIntelGUI { get; set; }
	public virtual long totalHealthyRecoveredGUI { get; set; }
	public virtual int numCountriesIntel { get; set; }
	public virtual int autoHqCounter { get; set; }
	public virtual int nextIntelSpread { get; set; }
	public virtual int intelTimeReduction { get; set; }
	public virtual bool intelInfectedFound { get; set; }
	public virtual EVaccineProgressStage vaccineStage { get; set; }
	public virtual float vaccineKnowledge { get; set; }
	public virtual float vaccineKnowledgeMonths { get; set; }
	public virtual float vaccineKnowledgeMonthsStart { get; set; }
	public virtual float vaccineDevMonths { get; set; }
	public virtual float vaccineManMonths { get; set; }
	public virtual float vaccineReleaseMonths { get; set; }
	public virtual float developmentSpeed { get; set; }
	public virtual float understandingSpeed { get; set; }
	public virtual float manufactureSpeed { get; set; }
	public virtual float manufactureSpeedAuthBonus { get; set; }
	public virtual float manufactureProgress { get; set; }
	public virtual bool manufactureSet { get; set; }
	public virtual int totalVaccineDuration { get; set; }
	public virtual int vaccineFailCount { get; set; }
	public virtual bool skipDevSuccess { get; set; }
	public virtual bool skipDevFired { get; set; }
	public virtual int barPulseCounter { get; set; }
	public virtual float globalMedicalCapacityMultiplier { get; set; }
	public virtual float globalInfectMod { get; set; }
	public virtual float globalInfectModMAX { get; set; }
	public virtual float globalLethalityMod { get; set; }
	public virtual float medicalCapacityEffectivenessMulti { get; set; }
	public virtual float economyDefenseEffectivenessMulti { get; set; }
	public virtual float contactTracingEffectiveness { get; set; }
	public virtual float contactTracingEffectivenessMod { get; set; }
	public virtual float contactTracingEffectivenessMult { get; set; }
	public virtual float lockdownEffectiveness { get; set; }
	public virtual float lockdownEffectivenessMod { get; set; }
	public virtual float lockdownEffectivenessMult { get; set; }
	public virtual float globalLocalPriorityMultiplier { get; set; }
	public virtual float globalPriorityAlertModifier { get; set; }
	public virtual float highestLocalPriority { get; set; }
	public virtual float estimatedDeathRate { get; set; }
	public virtual float connectedLocalPriorityMultiplier { get; set; }
	public virtual float influencePoints { get; set; }
	public virtual float globalBaseInfluence { get; set; }
	public virtual float quarantineInfluence { get; set; }
	public virtual int alertLevel { get; set; }
	public virtual float teamHighestInfectedPerc { get; set; }
	public virtual float globalUnrestMod { get; set; }
	public virtual float reproductionVisual { get; set; }
	public virtual float mortalityVisual { get; set; }
	public virtual float unrestVisual { get; set; }
	public virtual float medicalAidDuration { get; set; }
	public virtual float investigatorsDuration { get; set; }
	public virtual float tempLockdownDuration { get; set; }
	public virtual bool easyIntel { get; set; }
	public virtual float landTravelRestriction { get; set; }
	public virtual float airTravelRestriction { get; set; }
	public virtual float oceanTravelRestriction { get; set; }
	public virtual float seaScreeningChance { get; set; }
	public virtual float airScreeningChance { get; set; }
	public virtual float landScreeningChance { get; set; }
	public virtual float globalInfectedPercMAX { get; set; }
	public virtual int infectedCountriesMAX { get; set; }
	public virtual int turnsSinceKnowledge { get; set; }
	public virtual int turnsSinceDeadBubble { get; set; }
	public virtual int numTotalDeadBubbles { get; set; }
	public virtual float deadBubbleChance { get; set; }
	public virtual int numTotalDeadBubblesDNA { get; set; }
	public virtual int quarantinesActiveCount { get; set; }
	public virtual int supportsActiveCount { get; set; }
	public virtual float globalAvgCompliance { get; set; }
	public virtual float globalUnrestCount { get; set; }
	public virtual int lockdownTimerMAX { get; set; }
	public virtual int supportTimerMAX { get; set; }
	public virtual float economyTimeMulti { get; set; }
	public virtual long totalLockdownPopulation { get; set; }
	public virtual int totalActiveLockdowns { get; set; }
	public virtual int spreadCountries { get; set; }
	public virtual bool isNexusContinentBorder { get; set; }
	public virtual float startingAuthority { get; set; }
	public virtual float baseLethality { get; set; }
	public virtual float baseInfectivity { get; set; }
	public virtual float authority { get; set; }
	public virtual float lowestAuthority { get; set; }
	public virtual float authorityDeduction { get; set; }
	public virtual float authorityMod { get; set; }
	public virtual float authorityModHighest { get; set; }
	public virtual float authorityGainHold { get; set; }
	public virtual float authLossInfected { get; set; }
	public virtual float authLossInfectedDelay { get; set; }
	public virtual float authLossInfectedHighest { get; set; }
	public virtual float authLossInfectedActual { get; set; }
	public virtual float authLossInfectedPermanencePerc { get; set; }
	public virtual float authLossInfectedYesterday { get; set; }
	public virtual float authLossInfMulti { get; set; }
	public virtual float authLossDead { get; set; }
	public virtual float authLossDeadDelay { get; set; }
	public virtual float authLossDeadHighest { get; set; }
	public virtual float authLossDeadActual { get; set; }
	public virtual float authLossDeadPermanencePerc { get; set; }
	public virtual float authLossDeadYesterday { get; set; }
	public virtual float authLossDeadMulti { get; set; }
	public virtual float authLossSpread { get; set; }
	public virtual float authLossSpreadYesterday { get; set; }
	public virtual float authLossCompliance { get; set; }
	public virtual float authLossComplianceMulti { get; set; }
	public virtual float authCensorship { get; set; }
	public virtual float authCensorshipTimer { get; set; }
	public virtual float authSpreadMod { get; set; }
	public virtual int authFreezeCount { get; set; }
	public virtual float authWinMin { get; set; }
	public virtual int authLossDaysToTrack { get; set; }
	public virtual float complianceReturnPerc { get; set; }
	public virtual int globalBorderClosedNum { get; set; }
	public virtual int globalAirportClosedNum { get; set; }
	public virtual int globalPortClosedNum { get; set; }
	public virtual float globalBorderClosedPerc { get; set; }
	public virtual float globalAirportClosedPerc { get; set; }
	public virtual float globalPortClosedPerc { get; set; }
	public virtual int infectedCountriesIntel { get; set; }
	public virtual float diseaseDNAComplexity { get; set; }
	public virtual float globalVaccineSpeed { get; set; }
	public virtual float bonusLethality { get; set; }
	public virtual float scoreDeadImpactMulti { get; set; }
	public virtual float narrativeEventCounter { get; set; }
	public virtual float narrativeEventGap { get; set; }
	public virtual float cureBioweaponStrengthMod { get; set; }
	public virtual float cureBioweaponImpact { get; set; }
	public virtual float bioweaponLethalityGain { get; set; }
	public virtual float bioweaponInfectivityGain { get; set; }
	public virtual int prionIncubationMonths { get; set; }
	public virtual float prionVaccineSpeedMulti { get; set; }
	public virtual float prionInfectedThresholdMulti { get; set; }
	public virtual int preSimMAX { get; set; }
	public virtual int nanovirusPauseTimer { get; set; }
	public virtual int nanovirusEndTimer { get; set; }
	public virtual bool nanovirusHeatWeak { get; set; }
	public virtual bool nanovirusColdWeak { get; set; }
	public virtual bool isNanovirus { get; set; }
	public virtual bool isFungus { get; set; }
	public virtual bool isPrion { get; set; }
	public virtual float fungusBloom { get; set; }
	public virtual float fungusSporeMulti { get; set; }
	public virtual int fungusSporesReleased { get; set; }
	public virtual float localPopUpper { get; set; }
	public virtual float localPopLower { get; set; }
	public virtual float localPopThreshold { get; set; }
	public virtual float nationalPopUpper { get; set; }
	public virtual float nationalPopLower { get; set; }
	public virtual float nationalPopThreshold { get; set; }
	public virtual float reproductionBarScale { get; set; }
	public virtual float mortalityBarScale { get; set; }
	public virtual int diseaseLengthMulti { get; set; }
	public virtual float publicOrderAuthorityLossMod { get; set; }
	public virtual float averageCountryInfectedPerc { get; set; }
	public virtual float averageCountryDeadPerc { get; set; }
	public virtual float maxAuthLossPerCountry { get; set; }
	public virtual EGenericDiseaseFlag genericFlags { get; set; }
	public virtual ECureScenario cureScenario { get; set; }
	public virtual bool isFrozenVirus { get; set; }
	public virtual int hasTeamExpansionUpdated { get; set; }
	public virtual int drillZeroCounter { get; set; }

	/// <summary>Evo (DNA) points to spend. Setting it also sets the shadow copy _ep2 that CheckEvo compares.</summary>
	public virtual int evoPoints
	{
		get
		{
			return m_evoPoints;
		}
		set
		{
			m_evoPoints = value;
			_ep2 = value;
		}
	}

	/// <summary>The disease's turn count. Setting it also sets the shadow copy _t2 that CheckTurn compares.</summary>
	public virtual int turnNumber
	{
		get
		{
			return m_turnNumber;
		}
		set
		{
			m_turnNumber = value;
			_t2 = value;
		}
	}

	/// <summary>The scenario the disease plays in; a null or empty name clears isScenario.</summary>
	public virtual string scenario
	{
		get
		{
			return m_scenario;
		}
		set
		{
			m_scenario = value;
			isScenario = !string.IsNullOrEmpty(value);
		}
	}

	/// <summary>The start country.</summary>
	public virtual Country nexus
	{
		get
		{
			return _nexusCountry;
		}
		set
		{
			_nexusCountry = value;
		}
	}

	/// <summary>The country that leads the cure research; cure planes fly to it.</summary>
	public virtual Country superCureCountry
	{
		get
		{
			return _superCureCountry;
		}
		set
		{
			_superCureCountry = value;
		}
	}

	/// <summary>The cure mode headquarters country.</summary>
	public virtual Country hqCountry
	{
		get
		{
			return m_hqCountry;
		}
		set
		{
			m_hqCountry = value;
		}
	}

	/// <summary>Where the cure mode investigation team travels to.</summary>
	public virtual Country teamTravelTarget
	{
		get
		{
			return m_teamTravelTarget;
		}
		set
		{
			m_teamTravelTarget = value;
		}
	}

	/// <summary>The country of the cure mode drill.</summary>
	public virtual Country drillZeroCountry
	{
		get
		{
			return m_drillZeroCountry;
		}
		set
		{
			m_drillZeroCountry = value;
		}
	}

	// Vampire and shadow plague statistics (single player records them too).
	public virtual bool isVampire { get; set; }
	public virtual bool shadowDayDone { get; set; }
	public virtual bool shadowPlagueActive { get; set; }
	public virtual int shadowDayLength { get; set; }
	public virtual int vdayLength { get; set; }
	public virtual int vampFlyFasterLoseHealth { get; set; }
	public virtual float castleReturnSpeed { get; set; }
	public virtual float fortDamageBonus { get; set; }

	/// <summary>Zombie day has begun or is over (Necroa).</summary>
	public bool zdayOrDone
	{
		get
		{
			return zday || zdayDone;
		}
	}

	/// <summary>The disease's name (the same value as name).</summary>
	public string diseaseName
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	/// <summary>
	/// Progress of the current vaccine stage from 0 to 1: knowledge while analysing, research
	/// against the requirement while developing, production while manufacturing, the cure
	/// rollout while releasing.
	/// </summary>
	public float cureCompletePerc
	{
		get
		{
			switch (vaccineStage)
			{
			case EVaccineProgressStage.VACCINE_KNOWLEDGE:
			case EVaccineProgressStage.VACCINE_KNOWLEDGE_FULL:
				return vaccineKnowledge;
			case EVaccineProgressStage.VACCINE_DEVELOPMENT:
				return (cureRequirements > 0f) ? (globalCureResearch / cureRequirements) : 0f;
			case EVaccineProgressStage.VACCINE_MANUFACTURE:
				return manufactureProgress;
			case EVaccineProgressStage.VACCINE_RELEASE:
				return cureCompletePercent;
			default:
				return 0f;
			}
		}
	}

	/// <summary>
	/// Days until the vaccine is out at the present pace, 0 when unknown or done. Development
	/// counts the research still missing at this turn's research (less the inefficiency);
	/// manufacture counts the production left at manufactureSpeed a day; release counts the
	/// rollout left of vaccineReleaseMonths (30 days a month).
	/// </summary>
	public int CureDaysRemaining
	{
		get
		{
			switch (vaccineStage)
			{
			case EVaccineProgressStage.VACCINE_DEVELOPMENT:
				{
					float perDay = globalCureResearchThisTurn - (globalCureResearchThisTurn * researchInefficiencyMultiplier);
					float missing = cureRequirements - globalCureResearch;
					if (perDay <= 0f || missing <= 0f)
					{
						return 0;
					}
					return Mathf.CeilToInt(missing / perDay);
				}
			case EVaccineProgressStage.VACCINE_MANUFACTURE:
				{
					float left = 1f - manufactureProgress;
					if (manufactureSpeed <= 0f || left <= 0f)
					{
						return 0;
					}
					return Mathf.CeilToInt(left / manufactureSpeed);
				}
			case EVaccineProgressStage.VACCINE_RELEASE:
				{
					float left = 1f - cureCompletePercent;
					if (left <= 0f)
					{
						return 0;
					}
					return Mathf.Max(1, Mathf.CeilToInt(left * vaccineReleaseMonths * 30f));
				}
			default:
				return 0;
			}
		}
	}

	/// <summary>
	/// Change of authority over the last seven recorded turns, in whole percent: below zero it
	/// is falling, zero steady.
	/// </summary>
	public int authorityWeekly
	{
		get
		{
			if (CGameManager.game == null)
			{
				return 0;
			}
			List<GameStats> stats = CGameManager.game.GetHistory(this);
			if (stats == null || stats.Count == 0)
			{
				return 0;
			}
			GameStats latest = stats[stats.Count - 1];
			GameStats weekAgo = stats[0];
			for (int i = stats.Count - 1; i >= 0; i--)
			{
				if (stats[i].turn <= latest.turn - WeekLength)
				{
					weekAgo = stats[i];
					break;
				}
			}
			return Mathf.RoundToInt((authority - weekAgo.authority) * 100f);
		}
	}

	#region Cheats and flags

	/// <summary>The bit of a cheat in cheatFlags (NONE has none).</summary>
	public static int GetCheatFlag(ECheatType cheat)
	{
		if (cheat == ECheatType.NONE)
		{
			return 0;
		}
		return 1 << ((int)cheat - 1);
	}

	/// <summary>The cheatFlags value for a set of cheats; null or empty gives 0.</summary>
	public static int GetCheatFlags(ECheatType[] cheats)
	{
		int flags = 0;
		if (cheats != null)
		{
			for (int i = 0; i < cheats.Length; i++)
			{
				flags |= GetCheatFlag(cheats[i]);
			}
		}
		return flags;
	}

	/// <summary>Whether the cheat is on; NONE is "on" when no cheat is.</summary>
	public bool HasCheat(ECheatType cheat)
	{
		if (cheat == ECheatType.NONE)
		{
			return cheatFlags == 0;
		}
		return (cheatFlags & GetCheatFlag(cheat)) != 0;
	}

	public bool HasFlag(EGenericDiseaseFlag flag)
	{
		return (genericFlags & flag) == flag && flag != 0;
	}

	#endregion

	#region Countries

	/// <summary>The disease's state in a country, or null when it has none there.</summary>
	public LocalDisease GetLocalDisease(Country c)
	{
		if (c == null)
		{
			return null;
		}
		LocalDisease localDisease;
		if (countryData.TryGetValue(c, out localDisease))
		{
			return localDisease;
		}
		for (int i = 0; i < localDiseases.Count; i++)
		{
			if (localDiseases[i].country == c)
			{
				countryData[c] = localDiseases[i];
				return localDiseases[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Creates the disease's state in a country and registers it with the country and with this
	/// disease (localDiseases and countryData).
	/// </summary>
	public abstract LocalDisease CreateLocalDisease(Country c);

	/// <summary>Makes a country the start country: the disease adapts to its climate and wealth, and gets its start bonus.</summary>
	public virtual void SetNexus(Country c)
	{
		nexus = c;
		c.diseaseNexus = this;
		if (c.hot)
		{
			hot += 0.5f;
			cold -= 0.5f;
		}
		else if (c.cold)
		{
			hot -= 0.3f;
			cold += 0.5f;
		}
		else if (globalInfectiousnessMax > 0f)
		{
			// A temperate start raises a set cap; 0 is no cap, which a cap of 2 would replace.
			globalInfectiousnessMax += 2f;
		}
		if (c.urban)
		{
			urban += 0.8f;
			rural -= 0.5f;
		}
		if (c.rural)
		{
			urban -= 0.8f;
			rural += 0.8f;
		}
		if (c.wealthy)
		{
			wealthy += 0.2f;
			poverty -= 0.1f;
		}
		if (c.poverty)
		{
			poverty += 0.25f;
			wealthy -= 0.08f;
		}
		if (c.humid)
		{
			humid += 0.1f;
			arid -= 0.1f;
		}
		if (c.arid)
		{
			arid += 0.1f;
			humid -= 0.08f;
		}
		evoPoints += c.startCountryEvoBonus;
	}

	/// <summary>
	/// Picks the country that leads the cure research: the one with the biggest medical budget
	/// (then importance), not the start country while another is left.
	/// </summary>
	public void FindSuperCureCountry()
	{
		if (World.instance == null)
		{
			return;
		}
		Country best = null;
		for (int i = 0; i < World.instance.countries.Count; i++)
		{
			Country c = World.instance.countries[i];
			if (c == nexus || c == secondNexus)
			{
				continue;
			}
			if (best == null || c.medicalBudget > best.medicalBudget || (c.medicalBudget == best.medicalBudget && c.importance > best.importance))
			{
				best = c;
			}
		}
		if (best == null)
		{
			best = nexus;
		}
		superCureCountry = best;
		if (best != null)
		{
			best.diseaseSuperCure = this;
		}
	}

	/// <summary>A random infected country other than the given one, or null when there is none.</summary>
	public Country GetInfectedCountry(Country c)
	{
		List<Country> candidates = new List<Country>();
		for (int i = 0; i < infectedCountries.Count; i++)
		{
			if (infectedCountries[i] != c)
			{
				candidates.Add(infectedCountries[i]);
			}
		}
		if (candidates.Count == 0)
		{
			return null;
		}
		return candidates[ModelUtils.IntRand(0, candidates.Count - 1)];
	}

	/// <summary>A random infected country other than the given one, or null when there is none.</summary>
	public Country GetRandomInfectedCountry(Country c)
	{
		return GetInfectedCountry(c);
	}

	/// <summary>
	/// The vampire of this disease in the country that is nearest to the position; a vampire
	/// with no position counts only when no other is there. Null when none is in the country.
	/// </summary>
	public Vampire GetClosestVampire(Country c, Vector3 position)
	{
		Vampire closest = null;
		float closestDistance = float.MaxValue;
		for (int i = 0; i < vampires.Count; i++)
		{
			Vampire vampire = vampires[i];
			if (vampire.currentCountry != c)
			{
				continue;
			}
			float distance = vampire.currentPosition.HasValue ? Vector3.Distance(vampire.currentPosition.Value, position) : float.MaxValue;
			if (closest == null || distance < closestDistance)
			{
				closest = vampire;
				closestDistance = distance;
			}
		}
		return closest;
	}

	// Sums over the disease's countries as they are now (the totals are only updated each turn).
	public long GetCurrentTotalInfected()
	{
		return SumLocal(local => local.allInfected);
	}

	public long GetCurrentTotalControlledInfected()
	{
		return SumLocal(local => local.controlledInfected);
	}

	public long GetCurrentTotalUncontrolledInfected()
	{
		return SumLocal(local => local.uncontrolledInfected);
	}

	public long GetCurrentTotalKilled()
	{
		return SumLocal(local => local.killedPopulation);
	}

	public long GetCurrentTotalZombie()
	{
		return SumLocal(local => local.zombie);
	}

	public long GetCurrentTotalInfectedApes()
	{
		return SumLocal(local => local.apeInfectedPopulation);
	}

	public long GetCurrentTotalDeadApes()
	{
		return SumLocal(local => local.apeDeadPopulation);
	}

	// The highest value among the disease's countries (the map filters scale their colours by it).
	public float GetHighestAuthorityLoss()
	{
		return HighestLocal(local => local.totalLocalAuthLoss);
	}

	public float GetHighestDeadPercent()
	{
		return HighestLocal(local => local.deadPercent);
	}

	public float GetHighestInfectedPercent()
	{
		return HighestLocal(local => local.infectedPercent);
	}

	public float GetHighestCureResearch()
	{
		return HighestLocal(local => local.localCureResearch);
	}

	private long SumLocal(Func<LocalDisease, long> value)
	{
		long total = 0L;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			total += value(localDiseases[i]);
		}
		return total;
	}

	private float HighestLocal(Func<LocalDisease, float> value)
	{
		float highest = 0f;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			highest = Mathf.Max(highest, value(localDiseases[i]));
		}
		return highest;
	}

	#endregion

	#region Authority (cure mode)

	/// <summary>
	/// The authority loss sources, biggest loss first (equal losses in EAuthLoss order). count
	/// limits the list; 0 returns all four.
	/// </summary>
	public List<AuthorityLossReason> GetAuthorityLossReasons(int count)
	{
		List<AuthorityLossReason> reasons = new List<AuthorityLossReason>
		{
			new AuthorityLossReason(EAuthLoss.AUTH_LOSS_PANIC, authLossInfected),
			new AuthorityLossReason(EAuthLoss.AUTH_LOSS_DEATHS, authLossDead),
			new AuthorityLossReason(EAuthLoss.AUTH_LOSS_SPREAD, authLossSpread),
			new AuthorityLossReason(EAuthLoss.AUTH_LOSS_COMPLIANCE, authLossCompliance)
		};
		// Insertion sort keeps equal losses in their enum order.
		for (int i = 1; i < reasons.Count; i++)
		{
			AuthorityLossReason reason = reasons[i];
			int j = i - 1;
			while (j >= 0 && reasons[j].value < reason.value)
			{
				reasons[j + 1] = reasons[j];
				j--;
			}
			reasons[j + 1] = reason;
		}
		if (count > 0 && count < reasons.Count)
		{
			reasons.RemoveRange(count, reasons.Count - count);
		}
		return reasons;
	}

	/// <summary>
	/// Lines naming the sources that took authority, biggest first, at most count of them,
	/// e.g. "Panic -0.12%".
	/// </summary>
	public List<string> GetTopAuthorityLossReasons(int count)
	{
		List<string> lines = new List<string>();
		List<AuthorityLossReason> reasons = GetAuthorityLossReasons(0);
		for (int i = 0; i < reasons.Count && lines.Count < count; i++)
		{
			if (reasons[i].value <= 0f)
			{
				break;
			}
			lines.Add(CLocalisationManager.GetText(authLossNames[reasons[i].type]) + " -" + (reasons[i].value * 100f).ToString("0.##", CultureInfo.InvariantCulture) + "%");
		}
		return lines;
	}

	/// <summary>Advice (a text key) on the biggest source of authority loss, or that authority holds.</summary>
	public string GetAuthorityLossTip()
	{
		AuthorityLossReason top = GetAuthorityLossReasons(1)[0];
		if (top.value <= 0f)
		{
			return "Authority is holding steady";
		}
		return authLossTips[top.type];
	}

	#endregion

	#region Technologies

	/// <summary>The tech with this id (any case), or null.</summary>
	public Technology GetTechnology(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}
		for (int i = 0; i < technologies.Count; i++)
		{
			if (string.Equals(technologies[i].id, id, StringComparison.OrdinalIgnoreCase))
			{
				return technologies[i];
			}
		}
		return null;
	}

	public bool IsTechEvolved(string id)
	{
		return !string.IsNullOrEmpty(id) && techEvolved.Contains(id.ToLowerInvariant());
	}

	public bool IsTechEvolved(Technology tech)
	{
		return tech != null && IsTechEvolved(tech.id);
	}

	/// <summary>
	/// Whether the tech is open to the disease: not locked by an event or a padlock, every tech
	/// it needs (requiredTechAND) evolved, and one of its alternatives (requiredTechOR) when it
	/// has any. Says nothing about whether it is evolved already or affordable.
	/// </summary>
	public bool CanEvolve(Technology tech)
	{
		if (tech == null || tech.eventLocked || tech.padlocked)
		{
			return false;
		}
		for (int i = 0; i < tech.requiredTechAND.Count; i++)
		{
			if (!IsTechEvolved(tech.requiredTechAND[i]))
			{
				return false;
			}
		}
		if (tech.requiredTechOR.Count == 0)
		{
			return true;
		}
		for (int i = 0; i < tech.requiredTechOR.Count; i++)
		{
			if (IsTechEvolved(tech.requiredTechOR[i]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Whether an evolved tech can be devolved: it allows it, and no other evolved tech needs it
	/// (as a required tech, or as the only evolved one of its alternatives).
	/// </summary>
	public bool CanDeEvolve(Technology tech)
	{
		if (tech == null || tech.cantDevolve || !IsTechEvolved(tech))
		{
			return false;
		}
		for (int i = 0; i < technologies.Count; i++)
		{
			Technology other = technologies[i];
			if (other == tech || !IsTechEvolved(other))
			{
				continue;
			}
			if (ContainsId(other.requiredTechAND, tech.id))
			{
				return false;
			}
			if (ContainsId(other.requiredTechOR, tech.id))
			{
				bool otherRoute = false;
				for (int j = 0; j < other.requiredTechOR.Count; j++)
				{
					if (!string.Equals(other.requiredTechOR[j], tech.id, StringComparison.OrdinalIgnoreCase) && IsTechEvolved(other.requiredTechOR[j]))
					{
						otherRoute = true;
						break;
					}
				}
				if (!otherRoute)
				{
					return false;
				}
			}
		}
		return true;
	}

	private static bool ContainsId(List<string> ids, string id)
	{
		for (int i = 0; i < ids.Count; i++)
		{
			if (string.Equals(ids[i], id, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Price in evo points to evolve the tech: its cost (stored negative, as the change to evo
	/// points) plus the extra cost of its tree and the scenario's cost change, times
	/// evolveCostMultiplier, raised by genetic drift (up to geneticDriftMax); never below 0.
	/// </summary>
	public virtual int GetEvolveCost(Technology tech)
	{
		int cost = -tech.cost + GetExtraCost(tech.gridType);
		int mod;
		if (techCostMod != null && (techCostMod.TryGetValue(tech.id, out mod) || techCostMod.TryGetValue(tech.id.ToLowerInvariant(), out mod)))
		{
			cost += mod;
		}
		float price = cost * evolveCostMultiplier;
		price += price * Mathf.Clamp(geneticDrift, 0f, Mathf.Max(0f, geneticDriftMax));
		return Mathf.Max(0, Mathf.RoundToInt(price));
	}

	/// <summary>
	/// Price in evo points to devolve the tech, negative for a refund: the devolve cost of its
	/// tree (made positive and scaled when the tech has a devolve multiplier); a refund never
	/// exceeds the tech's evolve price.
	/// </summary>
	public virtual int GetDeEvolveCost(Technology tech)
	{
		int cost = 0;
		if (tech.gridType == Technology.ETechType.transmission)
		{
			cost = transmissionDevolveCost;
		}
		else if (tech.gridType == Technology.ETechType.symptom)
		{
			cost = symptomDevolveCost;
		}
		else if (tech.gridType == Technology.ETechType.ability)
		{
			cost = abilityDevolveCost;
		}
		if (tech.devolveCostMultipler > 0f)
		{
			if (cost < 0)
			{
				cost = -cost;
			}
			cost = Mathf.FloorToInt(cost * tech.devolveCostMultipler);
		}
		int evolveCost = GetEvolveCost(tech);
		if (cost < -evolveCost)
		{
			cost = -evolveCost;
		}
		return cost;
	}

	private int GetExtraCost(Technology.ETechType type)
	{
		switch (type)
		{
		case Technology.ETechType.transmission:
			return transmissionExtraCost;
		case Technology.ETechType.symptom:
			return symptomExtraCost;
		case Technology.ETechType.ability:
			return abilityExtraCost;
		default:
			return 0;
		}
	}

	/// <summary>Evolves the tech, paying for it unless free (see ApplyEvolveTech).</summary>
	public virtual void EvolveTech(Technology tech, bool free = false)
	{
		if (tech == null)
		{
			return;
		}
		ApplyEvolveTech(tech, free);
	}

	/// <summary>
	/// Evolves a tech that is not evolved yet: pays its price unless free (evoPointsSpent and
	/// techCostPaid record it), marks it evolved, records it in history, raises the extra cost
	/// of its tree when that tree's cost increase is on, and applies the tech's stat changes
	/// (see ApplyDataChanges). skipDevolveIDs is for modes whose techs devolve others; single
	/// player techs devolve none.
	/// </summary>
	public virtual void ApplyEvolveTech(Technology tech, bool free, bool skipDevolveIDs = false)
	{
		if (tech == null || IsTechEvolved(tech))
		{
			return;
		}
		string id = tech.id.ToLowerInvariant();
		if (!free)
		{
			int cost = GetEvolveCost(tech);
			evoPoints -= cost;
			evoPointsSpent += cost;
			techCostPaid[id] = cost;
		}
		techEvolved.Add(id);
		history.Add(new TechHistory(tech.id, true, turnNumber, history.Count, this));
		if (tech.gridType == Technology.ETechType.transmission && transmissionCostIncrease)
		{
			transmissionExtraCost++;
		}
		else if (tech.gridType == Technology.ETechType.symptom && symptomCostIncrease)
		{
			symptomExtraCost++;
		}
		else if (tech.gridType == Technology.ETechType.ability && abilityCostIncrease)
		{
			abilityExtraCost++;
		}
		ApplyDataChanges(tech.dataValues, typeof(Technology), 1f);
	}

	/// <summary>Devolves the tech, paying (or refunding) unless free (see ApplyDeEvolveTech).</summary>
	public virtual void DeEvolveTech(Technology tech, bool free = false)
	{
		if (tech == null)
		{
			return;
		}
		ApplyDeEvolveTech(tech, free);
	}

	/// <summary>
	/// Devolves an evolved tech: unless free, pays GetDeEvolveCost (a negative cost refunds) and
	/// makes the next devolve of its tree dearer by the tree's devolve cost increase; then takes
	/// the tech's stat changes back and records it in history.
	/// </summary>
	public virtual void ApplyDeEvolveTech(Technology tech, bool free = false)
	{
		if (tech == null || !IsTechEvolved(tech))
		{
			return;
		}
		string id = tech.id.ToLowerInvariant();
		if (!free)
		{
			evoPoints -= GetDeEvolveCost(tech);
			if (tech.gridType == Technology.ETechType.transmission)
			{
				transmissionDevolveCost += transmissionDevolveCostIncrease;
			}
			else if (tech.gridType == Technology.ETechType.symptom)
			{
				symptomDevolveCost += symptomDevolveCostIncrease;
			}
			else if (tech.gridType == Technology.ETechType.ability)
			{
				abilityDevolveCost += abilityDevolveCostIncrease;
			}
		}
		techEvolved.Remove(id);
		techCostPaid.Remove(id);
		ApplyDataChanges(tech.dataValues, typeof(Technology), -1f);
		history.Add(new TechHistory(tech.id, false, turnNumber, history.Count, this));
	}

	/// <summary>Takes evo points, counting them in evoPointsSpent unless countAsSpent is false.</summary>
	public void SpendEvoPoints(int points, bool countAsSpent = true)
	{
		evoPoints -= points;
		if (countAsSpent)
		{
			evoPointsSpent += points;
		}
	}

	/// <summary>
	/// Checks that the evo points were only changed through evoPoints (the shadow copy _ep2
	/// agrees).
	/// </summary>
	public virtual bool CheckEvo()
	{
		return _ep2 == evoPoints;
	}

	/// <summary>Checks that the turn number was only changed through turnNumber (_t2 agrees).</summary>
	public virtual bool CheckTurn()
	{
		return _t2 == turnNumber;
	}

	#endregion

	#region Genes

	/// <summary>Replaces the disease's genes with these (null entries are skipped) and applies each.</summary>
	public void ApplyGenes(Gene[] newGenes)
	{
		genes = new List<Gene>();
		if (newGenes == null)
		{
			return;
		}
		for (int i = 0; i < newGenes.Length; i++)
		{
			if (newGenes[i] != null)
			{
				ApplyGene(newGenes[i]);
			}
		}
	}

	/// <summary>Adds the gene to genes and applies its stat changes (see ApplyDataChanges).</summary>
	public virtual void ApplyGene(Gene gene)
	{
		if (gene == null)
		{
			return;
		}
		if (!genes.Contains(gene))
		{
			genes.Add(gene);
		}
		ApplyDataChanges(gene.dataValues, typeof(Gene), 1f);
	}

	#endregion

	#region Stat changes from data

	private static readonly Dictionary<Type, Dictionary<string, MemberInfo>> statMembers = new Dictionary<Type, Dictionary<string, MemberInfo>>();

	private static string NormaliseKey(string key)
	{
		return key.Replace("_", "").Replace(" ", "").Trim().ToLowerInvariant();
	}

	/// <summary>
	/// Applies the single player stat changes of a tech's or gene's data (its dataValues): a key
	/// "change_to_X" (any case, with or without underscores) adds its value to the disease's
	/// statistic X (a number; a flag is set when the value is non-zero), and "set_flag" names
	/// an EGenericDiseaseFlag to set. sign -1 takes the changes back. Keys that are fields of the
	/// source type itself (the versus and co-op changes) are left to the subclasses.
	/// </summary>
	protected void ApplyDataChanges(IDictionary<string, string> values, Type sourceType, float sign)
	{
		if (values == null)
		{
			return;
		}
		Dictionary<string, MemberInfo> sourceFields = GetStatMembers(sourceType);
		Dictionary<string, MemberInfo> targets = GetStatMembers(GetType());
		foreach (KeyValuePair<string, string> pair in values)
		{
			if (pair.Key == null || pair.Value == null)
			{
				continue;
			}
			string key = NormaliseKey(pair.Key);
			if (sourceFields.ContainsKey(key))
			{
				continue;
			}
			if (key == "setflag")
			{
				EGenericDiseaseFlag flag;
				if (Enum.TryParse(pair.Value.Trim(), true, out flag))
				{
					genericFlags = (sign > 0f) ? (genericFlags | flag) : (genericFlags & ~flag);
				}
				continue;
			}
			MemberInfo member;
			if (!key.StartsWith("changeto") || !targets.TryGetValue(key.Substring(8), out member))
			{
				continue;
			}
			double change;
			if (!double.TryParse(pair.Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out change))
			{
				continue;
			}
			AddToMember(member, change * sign);
		}
	}

	private void AddToMember(MemberInfo member, double change)
	{
		PropertyInfo property = member as PropertyInfo;
		FieldInfo field = member as FieldInfo;
		Type type = (property != null) ? property.PropertyType : field.FieldType;
		object current = (property != null) ? property.GetValue(this, null) : field.GetValue(this);
		object result;
		if (type == typeof(float))
		{
			result = (float)((float)current + change);
		}
		else if (type == typeof(double))
		{
			result = (double)current + change;
		}
		else if (type == typeof(int))
		{
			result = (int)current + (int)Math.Round(change);
		}
		else if (type == typeof(long))
		{
			result = (long)current + (long)Math.Round(change);
		}
		else if (type == typeof(bool))
		{
			// A flag change turns the flag on, and taking it back turns it off.
			result = change > 0.0;
		}
		else
		{
			return;
		}
		if (property != null)
		{
			property.SetValue(this, result, null);
		}
		else
		{
			field.SetValue(this, result);
		}
	}

	/// <summary>Public writable number and flag members of a type, by normalised name.</summary>
	private static Dictionary<string, MemberInfo> GetStatMembers(Type type)
	{
		Dictionary<string, MemberInfo> members;
		if (statMembers.TryGetValue(type, out members))
		{
			return members;
		}
		members = new Dictionary<string, MemberInfo>();
		foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
		{
			if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0 && IsStatType(property.PropertyType))
			{
				members[NormaliseKey(property.Name)] = property;
			}
		}
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (!field.IsInitOnly && IsStatType(field.FieldType))
			{
				members[NormaliseKey(field.Name)] = field;
			}
		}
		statMembers[type] = members;
		return members;
	}

	private static bool IsStatType(Type type)
	{
		return type == typeof(float) || type == typeof(double) || type == typeof(int) || type == typeof(long) || type == typeof(bool);
	}

	#endregion

	#region Active abilities

	public bool IsAbilityActive(string ability)
	{
		return !string.IsNullOrEmpty(ability) && activeAbilities.Contains(ability);
	}

	/// <summary>Unlocks an active ability by name; empty names are ignored.</summary>
	public void SetAbilityActive(string ability)
	{
		if (!string.IsNullOrEmpty(ability) && !activeAbilities.Contains(ability))
		{
			activeAbilities.Add(ability);
		}
	}

	/// <summary>
	/// The DNA cost of an active ability: its base cost plus aaCostModifier plus one for each
	/// counted use (GetActiveAbilityUse), times its multiplier, plus its additional cost; never
	/// below 0.
	/// </summary>
	public virtual float GetActiveAbilityCost(ActiveAbility ability, EAbilityType abilityType)
	{
		float cost = (ability != null) ? ability.aaCost : 0f;
		cost += aaCostModifier;
		cost += GetActiveAbilityUse(abilityType);
		float multiplier;
		if (aaCostMultipliers != null && aaCostMultipliers.TryGetValue(abilityType, out multiplier))
		{
			cost *= multiplier;
		}
		int additional;
		if (aaCostAdditional != null && aaCostAdditional.TryGetValue(abilityType, out additional))
		{
			cost += additional;
		}
		return Mathf.Max(0f, cost);
	}

	/// <summary>How many uses of the ability count toward its cost.</summary>
	public virtual int GetActiveAbilityUse(EAbilityType type)
	{
		int uses;
		return aaUseCount.TryGetValue(type, out uses) ? uses : 0;
	}

	/// <summary>Counts a use of the ability and records it in history.</summary>
	public virtual void RecordActiveAbilityUse(EAbilityType type)
	{
		int uses;
		aaUseCount.TryGetValue(type, out uses);
		aaUseCount[type] = uses + 1;
		history.Add(new AbilityHistory(type, turnNumber, history.Count, this));
	}

	#endregion

	#region Turn

	/// <summary>
	/// Prepares the disease for the simulation: its type's data (LoadTypeData), devolving gets
	/// dearer by 5 a time on difficulty 2 and above, 2 otherwise, and the techs chosen beforehand
	/// (preload) are evolved free.
	/// </summary>
	public virtual void Initialise()
	{
		LoadTypeData();
		int increase = (difficulty >= 2) ? 5 : 2;
		transmissionDevolveCostIncrease = increase;
		symptomDevolveCostIncrease = increase;
		abilityDevolveCostIncrease = increase;
		List<Technology> chosen = new List<Technology>(preload);
		preload.Clear();
		for (int i = 0; i < chosen.Count; i++)
		{
			ApplyEvolveTech(chosen[i], true);
		}
	}

	/// <summary>
	/// The data of the disease's type, under Data/Disease/TYPE/ (TYPE an EDiseaseType name):
	/// "disease" holds its starting values as "key:value" lines naming its members, the form of a
	/// scenario's disease data; "technologies" holds its traits, an unindented "id:" line for each
	/// followed by its indented "key:value" lines (see Technology). The traits replace the
	/// disease's list; those marked pre-evolved are evolved by Initialise. A type without data
	/// keeps what it has.
	/// </summary>
	private void LoadTypeData()
	{
		if (EncodedResources.instance == null)
		{
			return;
		}
		// The tutorials' diseases are their mode's first type.
		EDiseaseType dataType = diseaseType == EDiseaseType.TUTORIAL ? EDiseaseType.BACTERIA : (diseaseType == EDiseaseType.CURETUTORIAL ? EDiseaseType.CURE : diseaseType);
		string folder = "Data/Disease/" + dataType + "/";
		TextAsset values = EncodedResources.Load(folder + "disease");
		if (values != null && !string.IsNullOrEmpty(values.text))
		{
			IGame.ApplyDataText(this, values.text);
		}
		TextAsset traits = EncodedResources.Load(folder + "technologies");
		if (traits == null || string.IsNullOrEmpty(traits.text))
		{
			return;
		}
		technologies = new List<Technology>();
		string id = null;
		Dictionary<string, string> block = null;
		foreach (string line in traits.text.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n'))
		{
			string trimmed = line.Trim();
			if (trimmed.Length == 0 || trimmed[0] == '#')
			{
				continue;
			}
			int colon = trimmed.IndexOf(':');
			if (!char.IsWhiteSpace(line[0]))
			{
				AddTechnology(id, block);
				id = trimmed.TrimEnd(':').Trim();
				block = new Dictionary<string, string>();
			}
			else if (block != null && colon > 0)
			{
				block[trimmed.Substring(0, colon).Trim()] = trimmed.Substring(colon + 1).Trim();
			}
		}
		AddTechnology(id, block);
	}

	/// <summary>
	/// The Disease X values the player set (simulator) become the disease's stats, each row to the
	/// member its cure file key names (DiseaseSimulator.SetSimulatorValuesFromDisease): the
	/// infectiousness and lethality caps, the transmissions, the climate, wealth and land values;
	/// contact tracing effectiveness is a multiplier. Infection duration and quarantine
	/// effectiveness have no member here.
	/// </summary>
	public void ApplySimulatorValues()
	{
		if (simulator == null)
		{
			return;
		}
		float[][] values = simulator.StatValues;
		globalInfectiousnessMax = values[0][1];
		globalLethalityMax = values[1][1];
		airTransmission = values[3][1];
		landTransmission = values[4][1];
		seaTransmission = values[5][1];
		hot = values[6][1];
		humid = values[7][1];
		arid = values[8][1];
		cold = values[9][1];
		wealthy = values[10][1];
		poverty = values[11][1];
		urban = values[12][1];
		rural = values[13][1];
		contactTracingEffectivenessMult = values[14][1];
	}

	private void AddTechnology(string id, Dictionary<string, string> block)
	{
		if (string.IsNullOrEmpty(id))
		{
			return;
		}
		Technology tech = new Technology(id, block);
		technologies.Add(tech);
		if (tech.isPreEvolved)
		{
			preload.Add(tech);
		}
	}

	/// <summary>One day of the disease; each mode (SPDisease, MPDisease, CoopDisease) writes its own.</summary>
	public abstract void GameUpdate();

	/// <summary>
	/// The day's mutation, which each mode's day runs: the counter moves by the disease's mutation
	/// and, once it reaches the trigger, starts again while a random trait open to the disease
	/// evolves free, a symptom (a transmission too with transmissionRandomMutations, an ability with
	/// abilityRandomMutations, both with tARandomMutations), and mutatedThisTurn is set. A disease
	/// whose mutation is 0 never mutates.
	/// </summary>
	protected void Mutate()
	{
		if (mutation <= 0f)
		{
			return;
		}
		mutationCounter += mutation;
		if (mutationCounter < mutationTrigger)
		{
			return;
		}
		mutationCounter = 0f;
		List<Technology> open = technologies.FindAll(t => !IsTechEvolved(t) && CanEvolve(t) && (t.gridType == Technology.ETechType.symptom
			|| (t.gridType == Technology.ETechType.transmission && (transmissionRandomMutations || tARandomMutations))
			|| (t.gridType == Technology.ETechType.ability && (abilityRandomMutations || tARandomMutations))));
		if (open.Count > 0)
		{
			EvolveTech(open[UnityEngine.Random.Range(0, open.Count)], true);
			mutatedThisTurn = true;
		}
	}

	/// <summary>
	/// Records a day's infected and dead and sets infectedWeekly and deadWeekly to their change
	/// since a week ago, in percent (100 when there were none then and are some now). A turn
	/// update calls it once a day.
	/// </summary>
	protected void UpdateWeeklyChanges(long infected, long dead)
	{
		infectedHistory.Enqueue(infected);
		deadHistory.Enqueue(dead);
		while (infectedHistory.Count > WeekLength + 1)
		{
			infectedHistory.Dequeue();
		}
		while (deadHistory.Count > WeekLength + 1)
		{
			deadHistory.Dequeue();
		}
		infectedWeekly = WeeklyChange(infectedHistory.Peek(), infected);
		deadWeekly = WeeklyChange(deadHistory.Peek(), dead);
	}

	private static float WeeklyChange(long weekAgo, long now)
	{
		if (weekAgo <= 0L)
		{
			return (now > 0L) ? 100f : 0f;
		}
		return (float)(now - weekAgo) / weekAgo * 100f;
	}

	/// <summary>
	/// A bubble of this disease was clicked: DNA bubbles pay 1 to 3 points (orangeBubbleMult may
	/// add or take one, at least 1), infect bubbles pay with the log of severity (redBubbleMult
	/// likewise), cure bubbles pay 2 to 5 when blueBubbleBonusDNA is evolved, nexus bubbles 2
	/// (the co-op disease adds its gene's bonus itself), double bubbles 2 to 3.
	/// </summary>
	public virtual void OnBonusIconClicked(BonusIcon b)
	{
		switch (b.type)
		{
		case BonusIcon.EBonusIconType.DNA:
			{
				dnaBubbleShowing = false;
				int points = ModelUtils.IntRand(1, 3);
				if (orangeBubbleMult > 0 && ModelUtils.IntRand(0, 7) < orangeBubbleMult)
				{
					points++;
				}
				else if (orangeBubbleMult < 0 && ModelUtils.IntRand(0, 7) < -orangeBubbleMult)
				{
					points--;
				}
				points = Mathf.Max(points, 1);
				evoPoints += points;
				dnaPointsGained += points;
				evoBoost = 0;
				numDNABubblesWithoutTouch = 0;
				break;
			}
		case BonusIcon.EBonusIconType.INFECT:
			{
				float points = Mathf.Round(ModelUtils.FloatRand(0.4f, 1f) * ((globalSeverity > 0f) ? Mathf.Log(globalSeverity) : 0f) + 1f);
				points = Mathf.Max(1f, points);
				if (redBubbleMult > 0 && ModelUtils.IntRand(0, 12) < redBubbleMult)
				{
					points += 1f;
				}
				else if (redBubbleMult < 0 && ModelUtils.IntRand(0, 11) < -redBubbleMult)
				{
					points -= 1f;
				}
				evoPoints += (int)Mathf.Max(points, 1f);
				numInfectBubblesWithoutTouch = 0;
				break;
			}
		case BonusIcon.EBonusIconType.CURE:
			numCureBubblesWithoutTouch = 0;
			if (blueBubbleBonusDNA)
			{
				evoPoints += ModelUtils.IntRand(2, 5);
			}
			break;
		case BonusIcon.EBonusIconType.NEXUS_DNA:
			evoPoints += 2;
			evoBoost = 0;
			numDNABubblesWithoutTouch = 0;
			break;
		case BonusIcon.EBonusIconType.DOUBLE_INFECTED_DNA:
			{
				int points = ModelUtils.IntRand(2, 3);
				evoPoints += points;
				dnaPointsGained += points;
				evoBoost = 0;
				numDNABubblesWithoutTouch = 0;
				break;
			}
		default:
			Debug.Log("Disease[" + name + "] - bonus icon " + b.type + " clicked, nothing to give");
			break;
		}
	}

	/// <summary>
	/// The score of a finished game: severity times (unspent points twice plus spent points),
	/// times 4, 8 or 12 for difficulty 1, 2 or 3, divided by half the cure percent (at least 1)
	/// times the whole log of the turn count, plus the dead percent. A win multiplies it by 10,
	/// a loss keeps ten times its log. Scenarios score only wins, by speed and cure progress.
	/// </summary>
	public virtual long GetScore(bool won, bool scenario)
	{
		double score = (double)globalSeverity * (evoPoints * 2 + evoPointsSpent);
		double difficultyMod = 1.0;
		if (difficulty == 1)
		{
			difficultyMod = 4.0;
		}
		else if (difficulty == 2)
		{
			difficultyMod = 8.0;
		}
		else if (difficulty == 3)
		{
			difficultyMod = 12.0;
		}
		double cureFraction = 0.0;
		if (cureRequirements > 0f)
		{
			cureFraction = (double)globalCureResearch / cureRequirements;
		}
		double cureProgress = ModelUtils.Clamp(cureFraction * 100.0, 0.0, 100.0);
		int turnTerm = Math.Max(1, ModelUtils.FloorToInt(ModelUtils.Log(Math.Max(1, turnNumber))));
		long result = (long)(ModelUtils.Max(0.0, score * difficultyMod / (ModelUtils.Max(cureProgress, 1.0) / 2.0 * turnTerm)) + globalDeadPercent * 100.0);
		if (won)
		{
			result *= 10L;
		}
		else
		{
			result = (long)ModelUtils.Max(0.0, ModelUtils.Log(Math.Max(1L, result)) * 10.0);
		}
		if (scenario)
		{
			double multiplier = (World.instance != null) ? World.instance.scenarioScoreMultiplier : 1.0;
			result = won ? (long)ModelUtils.Max(0.0, 1E+07 / (Math.Max(1, turnNumber) / 2.0) * ((1.0 - cureFraction) / 3.0 + 1.0) * multiplier) : 0L;
		}
		return result;
	}

	#endregion

	#region Game event functions (called by name from event data)

	/// <summary>Cure genes: the Technical Officer cuts the infectiousness cap by 8%, the Construction Manager the lethality cap by 6%; planning cheats start with monitoring stations.</summary>
	[GameEventFunction]
	public virtual void ApplyCureGenes()
	{
		if (HasFlag(EGenericDiseaseFlag.GeneTechnicalOfficer))
		{
			globalInfectiousnessMax -= globalInfectiousnessMax * 0.08f;
		}
		if (HasFlag(EGenericDiseaseFlag.GeneConstructionManager))
		{
			globalLethalityMax -= globalLethalityMax * 0.06f;
		}
		if (HasFlag(EGenericDiseaseFlag.CheatAdvancePlanning) || HasCheat(ECheatType.SHUFFLE) || HasFlag(EGenericDiseaseFlag.CheatCureShuffle))
		{
			EvolveTech(GetTechnology("Build_Monitoring_Stations"), true);
		}
	}

	/// <summary>Tells the player (popup and news) which source is taking the most authority.</summary>
	[GameEventFunction]
	public virtual void CureAuthFallingPopup()
	{
		if (CGameManager.gameType == IGame.GameType.CureTutorial)
		{
			return;
		}
		EAuthLoss type = GetAuthorityLossReasons(1)[0].type;
		string text;
		switch (type)
		{
		case EAuthLoss.AUTH_LOSS_PANIC:
			text = "%s Panic hurts Authority";
			break;
		case EAuthLoss.AUTH_LOSS_DEATHS:
			text = "%s Fatality rate hurts Authority";
			break;
		case EAuthLoss.AUTH_LOSS_SPREAD:
			text = "%s spread hurts Authority";
			break;
		default:
			text = "Non-Compliance damaging Authority";
			break;
		}
		ParameterisedString premessage = new ParameterisedString(CLocalisationManager.GetText(text), new string[] { "disease.name" });
		ParameterisedString message = new ParameterisedString(CLocalisationManager.GetText(authLossTips[type]));
		World.instance.popupMessages.Add(new PopupMessage("event_authority", premessage, CGameManager.GetDisplayDate(), message, this));
		World.instance.AddNewsItem(new IGame.NewsItem(premessage, this, null, 3));
	}

	/// <summary>A country reached by fungal spores was infected from a random infected country (the nexus when none).</summary>
	[GameEventFunction]
	public virtual void SetFungusInfectedFromCountry(Country c)
	{
		LocalDisease localDisease = GetLocalDisease(c);
		Country from = GetRandomInfectedCountry(c) ?? nexus;
		localDisease.infectedFromCountry = from;
		localDisease.infectionMethod = Country.EInfectionMethod.IM_FUNGALSPORE;
	}

	/// <summary>A danger warning makes every country about 10% more compliant.</summary>
	[GameEventFunction]
	public virtual void CureVirusWarnDanger()
	{
		AddComplianceModifier(0.09f, 0.11f);
	}

	/// <summary>International cooperation makes every country 1 to 5% more compliant.</summary>
	[GameEventFunction]
	public virtual void CureComboCooperation()
	{
		AddComplianceModifier(0.01f, 0.05f);
	}

	/// <summary>Snitch lines raise every country's compliance by 1 to 5%, and its cap by half that (at most 1).</summary>
	[GameEventFunction]
	public virtual void CureComboSnitches()
	{
		List<Country> countries = World.instance.countries;
		for (int i = 0; i < countries.Count; i++)
		{
			LocalDisease localDisease = GetLocalDisease(countries[i]);
			float improvement = ModelUtils.FloatRand(0.01f, 0.05f);
			localDisease.complianceMAX = Mathf.Min(localDisease.complianceMAX + improvement / 2f, 1f);
			localDisease.compliance = Mathf.Min(localDisease.compliance + improvement, localDisease.complianceMAX);
		}
	}

	private void AddComplianceModifier(float min, float max)
	{
		List<Country> countries = World.instance.countries;
		for (int i = 0; i < countries.Count; i++)
		{
			GetLocalDisease(countries[i]).compliancePercMod += ModelUtils.FloatRand(min, max);
		}
	}

	/// <summary>When a theme, mechanic, component and player line are all evolved, announces the finished manifesto.</summary>
	[GameEventFunction]
	public virtual void FakeNewsCreationConfirmation()
	{
		Technology theme = technologies.Find(a => IsTechEvolved(a) && a.themeQtyChange > 0);
		Technology mechanic = technologies.Find(a => IsTechEvolved(a) && a.mechanicsQtyChange > 0);
		Technology component = technologies.Find(a => IsTechEvolved(a) && a.componentQtyChange > 0);
		Technology player = technologies.Find(a => IsTechEvolved(a) && a.playerQtyChange > 0);
		if (theme == null || mechanic == null || component == null || player == null)
		{
			return;
		}
		ParameterisedString premessage = new ParameterisedString(CLocalisationManager.GetText("%s manifesto complete!"), new string[] { "disease.name" });
		ParameterisedString message = new ParameterisedString(CLocalisationManager.GetText("%s\n%s\n%s\n%s"),
			new StringParameter(null, CLocalisationManager.GetText(theme.name)),
			new StringParameter(null, CLocalisationManager.GetText(mechanic.name)),
			new StringParameter(null, CLocalisationManager.GetText(component.name)),
			new StringParameter(null, CLocalisationManager.GetText(player.name)));
		message.useLocalisation = false;
		World.instance.popupMessages.Add(new PopupMessage("scenario_fake_news", premessage, CGameManager.GetDisplayDate(), message, this));
	}

	#endregion
}
