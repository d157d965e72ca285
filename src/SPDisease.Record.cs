/// <summary>
/// The part of SPDisease that holds its simulation record and forwards to it the statistics
/// SPDisease.cs does not, so diseaseData is the single store of every value the native
/// simulation reads or writes. Country references are kept by Disease and stored in the
/// record as country numbers (-1 for none).
/// </summary>
public partial class SPDisease
{
	/// <summary>The record shared with the native simulation (PlagueExternal).</summary>
	public SPDiseaseData diseaseData = new SPDiseaseData();

	/// <summary>
	/// Makes the disease's state in a country: an SPLocalDisease registered with the country and
	/// with this disease.
	/// </summary>
	public override LocalDisease CreateLocalDisease(Country c)
	{
		// Builds the per-country state and fills all four back references before the object is
		// handed to the country and to the two collections, so each holder gets an object already
		// tied to this disease and to c. c must not be null: the next line can store a null c, but
		// reading c.countryNumber two lines down then throws NullReferenceException before any
		// registration happens.
		SPLocalDisease localDisease = new SPLocalDisease();
		localDisease.disease = this;
		localDisease.country = c;
		// countryNumber is copied as an int now. A later change to c.countryNumber does not reach
		// an SPLocalDisease that was made before it.
		localDisease.countryNumber = c.countryNumber;
		// id reads diseaseData.id through the id property, so the value copied is whatever the
		// record holds at this moment. For a record whose id is 3, the local disease gets
		// diseaseID 3, and an id set after this call is not seen by local diseases made earlier.
		localDisease.diseaseID = id;
		// No existing entry is looked for. Calling this twice for the same country hands the
		// country a second object and adds a second element to localDiseases, while countryData[c]
		// is assigned the newer one.
		c.AddLocalDisease(localDisease);
		localDiseases.Add(localDisease);
		// countryData is keyed by the Country object itself, which lets the disease reach this
		// state from a country without searching localDiseases.
		countryData[c] = localDisease;
		// The signature says LocalDisease, but the runtime type of the returned object is
		// SPLocalDisease.
		return localDisease;
	}

	/// <summary>Writes go through the native side (SPDiseaseExternal.SetEvoPoints).</summary>
	public override int evoPoints { get { return diseaseData.evoPoints; } set { diseaseData.evoPoints = value; } }

	/// <summary>Writes go through the native side (SPDiseaseExternal.SetTurn).</summary>
	public override int turnNumber { get { return diseaseData.turnNumber; } set { diseaseData.turnNumber = value; } }

	// A country is stored in the record as its number, -1 for none.
	public override Country nexus { set { base.nexus = value; diseaseData.nexusCountryNumber = CountryNumber(value); } }
	/// <summary>
	/// This follows the same pattern as nexus. Only the setter is overridden, so reading
	/// superCureCountry still uses the base getter, while a write also records the number. The base
	/// setter runs first; if it throws, the record keeps its old number. Setting a country whose
	/// countryNumber is 7 stores 7 in superCureCountryNumber, and setting null stores -1.
	/// </summary>
	public override Country superCureCountry { set { base.superCureCountry = value; diseaseData.superCureCountryNumber = CountryNumber(value); } }
	/// <summary>
	/// hqCountry's getter is the base one. A write made directly to diseaseData.hqCountryNumber
	/// changes the record but not what hqCountry returns, so the two match only after a write
	/// through this property.
	/// </summary>
	public override Country hqCountry { set { base.hqCountry = value; diseaseData.hqCountryNumber = CountryNumber(value); } }
	/// <summary>
	/// teamTravelTarget keeps its number in step only on writes through this property; clearing the
	/// target with null writes -1.
	/// </summary>
	public override Country teamTravelTarget { set { base.teamTravelTarget = value; diseaseData.teamTravelTargetCountryNumber = CountryNumber(value); } }
	/// <summary>
	/// drillZeroCountry uses the same order: the base property is set first, then the record number
	/// from CountryNumber.
	/// </summary>
	public override Country drillZeroCountry { set { base.drillZeroCountry = value; diseaseData.drillZeroCountryNumber = CountryNumber(value); } }

	/// <summary>
	/// Shared by the five country setters, so every one of them encodes a missing country the same
	/// way.
	/// </summary>
	private static int CountryNumber(Country c)
	{
		// The conversion does no lookup; it only reads the field. A Country with countryNumber 0
		// maps to 0, which is distinct from the -1 used for null.
		return (c == null) ? -1 : c.countryNumber;
	}

	/// <summary>The record keeps public order impact in ten-thousandths.</summary>
	public override float trojanPublicOrder { get { return diseaseData.trojanPublicOrder / 10000f; } set { diseaseData.trojanPublicOrder = UnityEngine.Mathf.RoundToInt(value * 10000f); } }

	/// <summary>
	/// Unlike trojanPublicOrder above, these mode-specific values are stored unscaled. Get returns
	/// the record field as it is, and set writes the given value with no rounding, clamping or
	/// range check.
	/// </summary>
	public override bool isVampire { get { return diseaseData.isVampire; } set { diseaseData.isVampire = value; } }
	/// <summary>
	/// shadowDayDone and shadowPlagueActive are separate bools; neither setter touches the other.
	/// </summary>
	public override bool shadowDayDone { get { return diseaseData.shadowDayDone; } set { diseaseData.shadowDayDone = value; } }
	public override bool shadowPlagueActive { get { return diseaseData.shadowPlagueActive; } set { diseaseData.shadowPlagueActive = value; } }
	public override int shadowDayLength { get { return diseaseData.shadowDayLength; } set { diseaseData.shadowDayLength = value; } }
	public override int vdayLength { get { return diseaseData.vdayLength; } set { diseaseData.vdayLength = value; } }
	public override int vampFlyFasterLoseHealth { get { return diseaseData.vampFlyFasterLoseHealth; } set { diseaseData.vampFlyFasterLoseHealth = value; } }
	/// <summary>
	/// castleReturnSpeed and fortDamageBonus pass straight through, so 1.5f written is 1.5f read
	/// back, with none of the ten-thousandths scaling that trojanPublicOrder uses.
	/// </summary>
	public override float castleReturnSpeed { get { return diseaseData.castleReturnSpeed; } set { diseaseData.castleReturnSpeed = value; } }
	public override float fortDamageBonus { get { return diseaseData.fortDamageBonus; } set { diseaseData.fortDamageBonus = value; } }

	// The statistics every mode keeps in its record.
	public override int id { get { return diseaseData.id; } set { diseaseData.id = value; } }
	/// <summary>
	/// Every property from here down reads or writes diseaseData on each access and keeps no copy.
	/// Assigning a new SPDiseaseData to diseaseData therefore switches all of them to the new
	/// record at once, while the Country references held by the base class are not rewritten by
	/// that assignment.
	/// </summary>
	public override bool closedBordersSpreadEnhance { get { return diseaseData.closedBordersSpreadEnhance; } set { diseaseData.closedBordersSpreadEnhance = value; } }
	/// <summary>
	/// nexusBonus is a bool stored apart from the nexus country number; setting nexus does not set
	/// nexusBonus.
	/// </summary>
	public override bool nexusBonus { get { return diseaseData.nexusBonus; } set { diseaseData.nexusBonus = value; } }
	/// <summary>
	/// Each current value and its ...Max companion are two unrelated fields. No setter here clamps
	/// globalInfectiousness to globalInfectiousnessMax, so setting 12 while the maximum is 10
	/// stores 12; the same holds for severity and lethality below.
	/// </summary>
	public override float globalInfectiousness { get { return diseaseData.globalInfectiousness; } set { diseaseData.globalInfectiousness = value; } }
	public override float globalInfectiousnessMax { get { return diseaseData.globalInfectiousnessMax; } set { diseaseData.globalInfectiousnessMax = value; } }
	public override float globalSeverity { get { return diseaseData.globalSeverity; } set { diseaseData.globalSeverity = value; } }
	public override float globalSeverityMax { get { return diseaseData.globalSeverityMax; } set { diseaseData.globalSeverityMax = value; } }
	public override float globalLethality { get { return diseaseData.globalLethality; } set { diseaseData.globalLethality = value; } }
	public override float globalLethalityMax { get { return diseaseData.globalLethalityMax; } set { diseaseData.globalLethalityMax = value; } }
	/// <summary>
	/// cureRequirements, cureRequirementBase and cureBaseMultiplier are each stored separately.
	/// None is recomputed from the others when one is set.
	/// </summary>
	public override float cureRequirements { get { return diseaseData.cureRequirements; } set { diseaseData.cureRequirements = value; } }
	public override float cureRequirementBase { get { return diseaseData.cureRequirementBase; } set { diseaseData.cureRequirementBase = value; } }
	public override float cureBaseMultiplier { get { return diseaseData.cureBaseMultiplier; } set { diseaseData.cureBaseMultiplier = value; } }
	public override float researchInefficiencyMultiplier { get { return diseaseData.researchInefficiencyMultiplier; } set { diseaseData.researchInefficiencyMultiplier = value; } }
	public override float researchInefficiency { get { return diseaseData.researchInefficiency; } set { diseaseData.researchInefficiency = value; } }
	/// <summary>
	/// globalCureResearch and globalCureResearchThisTurn are independent fields: writing the
	/// per-turn value does not add it to the total.
	/// </summary>
	public override float globalCureResearch { get { return diseaseData.globalCureResearch; } set { diseaseData.globalCureResearch = value; } }
	public override float globalCureResearchThisTurn { get { return diseaseData.globalCureResearchThisTurn; } set { diseaseData.globalCureResearchThisTurn = value; } }
	/// <summary>
	/// cureCompletePercent is a plain float with no range check, so a value such as 150 is stored
	/// as 150.
	/// </summary>
	public override float cureCompletePercent { get { return diseaseData.cureCompletePercent; } set { diseaseData.cureCompletePercent = value; } }
	public override float globalAirRate { get { return diseaseData.globalAirRate; } set { diseaseData.globalAirRate = value; } }
	public override float globalSeaRate { get { return diseaseData.globalSeaRate; } set { diseaseData.globalSeaRate = value; } }
	public override float globalLandRate { get { return diseaseData.globalLandRate; } set { diseaseData.globalLandRate = value; } }
	/// <summary>
	/// The percent fields here are written and read exactly as given; this class does not fix
	/// whether they hold fractions or hundreds.
	/// </summary>
	public override float globalInfectedPercent { get { return diseaseData.globalInfectedPercent; } set { diseaseData.globalInfectedPercent = value; } }
	public override float globalZombiePercent { get { return diseaseData.globalZombiePercent; } set { diseaseData.globalZombiePercent = value; } }
	/// <summary>
	/// infectedPointsPotAll and infectedPointsPot are two fields, and infectedPointsPotChange
	/// further down is a third; writing one updates none of the others.
	/// </summary>
	public override float infectedPointsPotAll { get { return diseaseData.infectedPointsPotAll; } set { diseaseData.infectedPointsPotAll = value; } }
	public override float infectedPointsPot { get { return diseaseData.infectedPointsPot; } set { diseaseData.infectedPointsPot = value; } }
	/// <summary>
	/// dnaPointsGained is an int sitting beside the float pots above. Assigning a float to it needs
	/// an explicit cast, which truncates, so 2.9f becomes 2.
	/// </summary>
	public override int dnaPointsGained { get { return diseaseData.dnaPointsGained; } set { diseaseData.dnaPointsGained = value; } }
	public override float globalSeverityPlusLethality { get { return diseaseData.globalSeverityPlusLethality; } set { diseaseData.globalSeverityPlusLethality = value; } }
	public override int natCatCounter { get { return diseaseData.natCatCounter; } set { diseaseData.natCatCounter = value; } }
	public override float uncontrolledAttackBias { get { return diseaseData.uncontrolledAttackBias; } set { diseaseData.uncontrolledAttackBias = value; } }
	/// <summary>
	/// evoPointsSpent and evoPointsPrevTurn share the record with evoPoints, but changing one of
	/// these three does not change another.
	/// </summary>
	public override int evoPointsSpent { get { return diseaseData.evoPointsSpent; } set { diseaseData.evoPointsSpent = value; } }
	public override int evoPointsPrevTurn { get { return diseaseData.evoPointsPrevTurn; } set { diseaseData.evoPointsPrevTurn = value; } }
	public override int numTurnsWithoutEvoChange { get { return diseaseData.numTurnsWithoutEvoChange; } set { diseaseData.numTurnsWithoutEvoChange = value; } }
	public override int evoBoost { get { return diseaseData.evoBoost; } set { diseaseData.evoBoost = value; } }
	/// <summary>
	/// The three ...ExtraCost ints pair with the three ...CostIncrease bools below, and each of the
	/// six is its own record field.
	/// </summary>
	public override int symptomExtraCost { get { return diseaseData.symptomExtraCost; } set { diseaseData.symptomExtraCost = value; } }
	public override int abilityExtraCost { get { return diseaseData.abilityExtraCost; } set { diseaseData.abilityExtraCost = value; } }
	public override int transmissionExtraCost { get { return diseaseData.transmissionExtraCost; } set { diseaseData.transmissionExtraCost = value; } }
	public override bool symptomCostIncrease { get { return diseaseData.symptomCostIncrease; } set { diseaseData.symptomCostIncrease = value; } }
	public override bool abilityCostIncrease { get { return diseaseData.abilityCostIncrease; } set { diseaseData.abilityCostIncrease = value; } }
	public override bool transmissionCostIncrease { get { return diseaseData.transmissionCostIncrease; } set { diseaseData.transmissionCostIncrease = value; } }
	/// <summary>
	/// geneticDrift and geneticDriftMax, like the other value and max pairs, are not clamped
	/// against each other.
	/// </summary>
	public override float geneticDrift { get { return diseaseData.geneticDrift; } set { diseaseData.geneticDrift = value; } }
	public override float geneticDriftMax { get { return diseaseData.geneticDriftMax; } set { diseaseData.geneticDriftMax = value; } }
	/// <summary>
	/// The bubble counters are ints with no lower bound here, so a value of -1 is stored as -1.
	/// </summary>
	public override int numDNABubbles { get { return diseaseData.numDNABubbles; } set { diseaseData.numDNABubbles = value; } }
	public override int numDNABubblesWithoutTouch { get { return diseaseData.numDNABubblesWithoutTouch; } set { diseaseData.numDNABubblesWithoutTouch = value; } }
	public override int numCureBubblesWithoutTouch { get { return diseaseData.numCureBubblesWithoutTouch; } set { diseaseData.numCureBubblesWithoutTouch = value; } }
	public override int numInfectBubblesWithoutTouch { get { return diseaseData.numInfectBubblesWithoutTouch; } set { diseaseData.numInfectBubblesWithoutTouch = value; } }
	/// <summary>
	/// orangeBubbleMult and redBubbleMult are ints, so a multiplier such as 1.5 cannot be expressed
	/// through them.
	/// </summary>
	public override int orangeBubbleMult { get { return diseaseData.orangeBubbleMult; } set { diseaseData.orangeBubbleMult = value; } }
	public override int redBubbleMult { get { return diseaseData.redBubbleMult; } set { diseaseData.redBubbleMult = value; } }
	/// <summary>
	/// blueBubbleBonusDNA, bubbleAutopress and dnaBubbleShowing are bools, each stored on its own.
	/// </summary>
	public override bool blueBubbleBonusDNA { get { return diseaseData.blueBubbleBonusDNA; } set { diseaseData.blueBubbleBonusDNA = value; } }
	public override bool bubbleAutopress { get { return diseaseData.bubbleAutopress; } set { diseaseData.bubbleAutopress = value; } }
	public override bool dnaBubbleShowing { get { return diseaseData.dnaBubbleShowing; } set { diseaseData.dnaBubbleShowing = value; } }
	/// <summary>
	/// Each devolve cost has a matching ...Increase field stored beside it. Setting
	/// symptomDevolveCost does not apply symptomDevolveCostIncrease; the increase is only held
	/// here.
	/// </summary>
	public override int symptomDevolveCost { get { return diseaseData.symptomDevolveCost; } set { diseaseData.symptomDevolveCost = value; } }
	public override int symptomDevolveCostIncrease { get { return diseaseData.symptomDevolveCostIncrease; } set { diseaseData.symptomDevolveCostIncrease = value; } }
	public override int transmissionDevolveCost { get { return diseaseData.transmissionDevolveCost; } set { diseaseData.transmissionDevolveCost = value; } }
	public override int transmissionDevolveCostIncrease { get { return diseaseData.transmissionDevolveCostIncrease; } set { diseaseData.transmissionDevolveCostIncrease = value; } }
	public override int abilityDevolveCost { get { return diseaseData.abilityDevolveCost; } set { diseaseData.abilityDevolveCost = value; } }
	public override int abilityDevolveCostIncrease { get { return diseaseData.abilityDevolveCostIncrease; } set { diseaseData.abilityDevolveCostIncrease = value; } }
	/// <summary>
	/// cureFlag and cureFlagOverride are two separate bools. This class does not combine them, so
	/// reading cureFlag gives its stored value whatever the override holds.
	/// </summary>
	public override bool cureFlag { get { return diseaseData.cureFlag; } set { diseaseData.cureFlag = value; } }
	public override bool cureFlagOverride { get { return diseaseData.cureFlagOverride; } set { diseaseData.cureFlagOverride = value; } }
	public override bool diseaseNoticed { get { return diseaseData.diseaseNoticed; } set { diseaseData.diseaseNoticed = value; } }
	/// <summary>
	/// The environment and transmission modifiers, from wealthy down to corpseTransmission, are
	/// floats stored exactly as set, one record field each.
	/// </summary>
	public override float wealthy { get { return diseaseData.wealthy; } set { diseaseData.wealthy = value; } }
	public override float poverty { get { return diseaseData.poverty; } set { diseaseData.poverty = value; } }
	public override float urban { get { return diseaseData.urban; } set { diseaseData.urban = value; } }
	public override float rural { get { return diseaseData.rural; } set { diseaseData.rural = value; } }
	public override float hot { get { return diseaseData.hot; } set { diseaseData.hot = value; } }
	public override float cold { get { return diseaseData.cold; } set { diseaseData.cold = value; } }
	public override float humid { get { return diseaseData.humid; } set { diseaseData.humid = value; } }
	public override float arid { get { return diseaseData.arid; } set { diseaseData.arid = value; } }
	public override float landTransmission { get { return diseaseData.landTransmission; } set { diseaseData.landTransmission = value; } }
	public override float seaTransmission { get { return diseaseData.seaTransmission; } set { diseaseData.seaTransmission = value; } }
	public override float airTransmission { get { return diseaseData.airTransmission; } set { diseaseData.airTransmission = value; } }
	public override float corpseTransmission { get { return diseaseData.corpseTransmission; } set { diseaseData.corpseTransmission = value; } }
	/// <summary>
	/// mutation, mutationCounter and mutationTrigger are held side by side. Nothing here compares
	/// the counter with the trigger or resets it, so both stay as written.
	/// </summary>
	public override float mutation { get { return diseaseData.mutation; } set { diseaseData.mutation = value; } }
	public override float mutationCounter { get { return diseaseData.mutationCounter; } set { diseaseData.mutationCounter = value; } }
	public override float mutationTrigger { get { return diseaseData.mutationTrigger; } set { diseaseData.mutationTrigger = value; } }
	public override bool transmissionRandomMutations { get { return diseaseData.transmissionRandomMutations; } set { diseaseData.transmissionRandomMutations = value; } }
	public override bool abilityRandomMutations { get { return diseaseData.abilityRandomMutations; } set { diseaseData.abilityRandomMutations = value; } }
	public override bool mutatedThisTurn { get { return diseaseData.mutatedThisTurn; } set { diseaseData.mutatedThisTurn = value; } }
	public override float nexusMinInfect { get { return diseaseData.nexusMinInfect; } set { diseaseData.nexusMinInfect = value; } }
	public override float nexusBonusGene { get { return diseaseData.nexusBonusGene; } set { diseaseData.nexusBonusGene = value; } }
	/// <summary>
	/// Each property and its record field share one name throughout, including the ...TopMultipler
	/// ones, so searching for a property name also finds its record field.
	/// </summary>
	public override float globalInfectiousnessTopMultipler { get { return diseaseData.globalInfectiousnessTopMultipler; } set { diseaseData.globalInfectiousnessTopMultipler = value; } }
	public override float globalInfectiousnessBottomValue { get { return diseaseData.globalInfectiousnessBottomValue; } set { diseaseData.globalInfectiousnessBottomValue = value; } }
	public override float globalSeverityTopMultipler { get { return diseaseData.globalSeverityTopMultipler; } set { diseaseData.globalSeverityTopMultipler = value; } }
	public override float globalSeverityBottomValue { get { return diseaseData.globalSeverityBottomValue; } set { diseaseData.globalSeverityBottomValue = value; } }
	public override float globalLethalityTopMultipler { get { return diseaseData.globalLethalityTopMultipler; } set { diseaseData.globalLethalityTopMultipler = value; } }
	public override float globalLethalityBottomValue { get { return diseaseData.globalLethalityBottomValue; } set { diseaseData.globalLethalityBottomValue = value; } }
	public override float cureRequirementBaseMultipler { get { return diseaseData.cureRequirementBaseMultipler; } set { diseaseData.cureRequirementBaseMultipler = value; } }
	public override float infectedPointsPotChange { get { return diseaseData.infectedPointsPotChange; } set { diseaseData.infectedPointsPotChange = value; } }
	/// <summary>
	/// difficulty is an int and difficultyVariable is a float, each in its own field; setting
	/// difficulty does not recompute difficultyVariable.
	/// </summary>
	public override int difficulty { get { return diseaseData.difficulty; } set { diseaseData.difficulty = value; } }
	public override float difficultyVariable { get { return diseaseData.difficultyVariable; } set { diseaseData.difficultyVariable = value; } }
	/// <summary>
	/// zday and zdayDone are independent bools, as are zombieWin and zombieLoss further down. This
	/// class lets both of a pair be true at once.
	/// </summary>
	public override bool zday { get { return diseaseData.zday; } set { diseaseData.zday = value; } }
	public override bool zdayDone { get { return diseaseData.zdayDone; } set { diseaseData.zdayDone = value; } }
	public override bool firstFortSelected { get { return diseaseData.firstFortSelected; } set { diseaseData.firstFortSelected = value; } }
	/// <summary>
	/// The z-day counters and lengths are ints with no range checks, so a zdayCounter greater than
	/// zdayLength is stored as it is.
	/// </summary>
	public override int zdayCounter { get { return diseaseData.zdayCounter; } set { diseaseData.zdayCounter = value; } }
	public override int zombieDecreaseTurnCount { get { return diseaseData.zombieDecreaseTurnCount; } set { diseaseData.zombieDecreaseTurnCount = value; } }
	public override int zdayLength { get { return diseaseData.zdayLength; } set { diseaseData.zdayLength = value; } }
	/// <summary>
	/// daysUntilMinifortPlaneSpawn and fortSelectionDay are ints written as given; no countdown
	/// runs in this class.
	/// </summary>
	public override int daysUntilMinifortPlaneSpawn { get { return diseaseData.daysUntilMinifortPlaneSpawn; } set { diseaseData.daysUntilMinifortPlaneSpawn = value; } }
	public override int fortSelectionDay { get { return diseaseData.fortSelectionDay; } set { diseaseData.fortSelectionDay = value; } }
	/// <summary>
	/// numAliveForts is not derived from any fort list here, so it changes only when it is set.
	/// </summary>
	public override int numAliveForts { get { return diseaseData.numAliveForts; } set { diseaseData.numAliveForts = value; } }
	public override float zdayDead { get { return diseaseData.zdayDead; } set { diseaseData.zdayDead = value; } }
	public override float zdayInfected { get { return diseaseData.zdayInfected; } set { diseaseData.zdayInfected = value; } }
	/// <summary>
	/// The zombie and human combat and decay modifiers are floats forwarded without scaling, so
	/// 0.25f written is 0.25f read.
	/// </summary>
	public override float zombieConversionMod { get { return diseaseData.zombieConversionMod; } set { diseaseData.zombieConversionMod = value; } }
	public override float zombieCombatStrength { get { return diseaseData.zombieCombatStrength; } set { diseaseData.zombieCombatStrength = value; } }
	public override float humanCombatStrength { get { return diseaseData.humanCombatStrength; } set { diseaseData.humanCombatStrength = value; } }
	public override float zombieDecay { get { return diseaseData.zombieDecay; } set { diseaseData.zombieDecay = value; } }
	public override float zombieInfect { get { return diseaseData.zombieInfect; } set { diseaseData.zombieInfect = value; } }
	public override float zombieDecayTechMultiplier { get { return diseaseData.zombieDecayTechMultiplier; } set { diseaseData.zombieDecayTechMultiplier = value; } }
	public override float globalZombieDecayMultiplier { get { return diseaseData.globalZombieDecayMultiplier; } set { diseaseData.globalZombieDecayMultiplier = value; } }
	public override float hiZombifiedPopulation { get { return diseaseData.hiZombifiedPopulation; } set { diseaseData.hiZombifiedPopulation = value; } }
	public override float fortDifficultyModifier { get { return diseaseData.fortDifficultyModifier; } set { diseaseData.fortDifficultyModifier = value; } }
	public override float globalDecayChance { get { return diseaseData.globalDecayChance; } set { diseaseData.globalDecayChance = value; } }
	/// <summary>
	/// globalBattleVictoryCount is a count held as a float. An assigned int converts implicitly and
	/// stays exact up to 16,777,216; beyond that, float loses whole-number precision.
	/// </summary>
	public override float globalBattleVictoryCount { get { return diseaseData.globalBattleVictoryCount; } set { diseaseData.globalBattleVictoryCount = value; } }
	public override bool hotDecayFlag { get { return diseaseData.hotDecayFlag; } set { diseaseData.hotDecayFlag = value; } }
	public override int _ep2 { get { return diseaseData._ep2; } set { diseaseData._ep2 = value; } }
	public override float hordeSpeed { get { return diseaseData.hordeSpeed; } set { diseaseData.hordeSpeed = value; } }
	public override float hordeSize { get { return diseaseData.hordeSize; } set { diseaseData.hordeSize = value; } }
	public override float reanimateSize { get { return diseaseData.reanimateSize; } set { diseaseData.reanimateSize = value; } }
	public override float hordeWaterSpeed { get { return diseaseData.hordeWaterSpeed; } set { diseaseData.hordeWaterSpeed = value; } }
	public override float reanimateZombieCombatStrengthMod { get { return diseaseData.reanimateZombieCombatStrengthMod; } set { diseaseData.reanimateZombieCombatStrengthMod = value; } }
	/// <summary>
	/// wimpFlag is a float, not a bool, so code that tests it compares numbers. Any value, such as
	/// 0.5f, is kept as set.
	/// </summary>
	public override float wimpFlag { get { return diseaseData.wimpFlag; } set { diseaseData.wimpFlag = value; } }
	public override int aaCostModifier { get { return diseaseData.aaCostModifier; } set { diseaseData.aaCostModifier = value; } }
	public override bool zombieWin { get { return diseaseData.zombieWin; } set { diseaseData.zombieWin = value; } }
	public override bool zombieLoss { get { return diseaseData.zombieLoss; } set { diseaseData.zombieLoss = value; } }
	/// <summary>
	/// isSpeedRun and showExtraPopups are plain bools, and toggling them here changes only the
	/// record.
	/// </summary>
	public override bool isSpeedRun { get { return diseaseData.isSpeedRun; } set { diseaseData.isSpeedRun = value; } }
	public override bool showExtraPopups { get { return diseaseData.showExtraPopups; } set { diseaseData.showExtraPopups = value; } }
	public override float wormPlaneChance { get { return diseaseData.wormPlaneChance; } set { diseaseData.wormPlaneChance = value; } }
	public override int wormBubbleLastDay { get { return diseaseData.wormBubbleLastDay; } set { diseaseData.wormBubbleLastDay = value; } }
	public override int numWormBubblesWithoutTouch { get { return diseaseData.numWormBubblesWithoutTouch; } set { diseaseData.numWormBubblesWithoutTouch = value; } }
	/// <summary>
	/// daysToGameWin and turnsUntilGameEnd below are separate ints; setting one leaves the other as
	/// it was.
	/// </summary>
	public override int daysToGameWin { get { return diseaseData.daysToGameWin; } set { diseaseData.daysToGameWin = value; } }
	public override int wormBubbleHiddenStatus { get { return diseaseData.wormBubbleHiddenStatus; } set { diseaseData.wormBubbleHiddenStatus = value; } }
	/// <summary>
	/// The population totals are longs, so counts above int.MaxValue (2,147,483,647) fit:
	/// 7,000,000,000 infected is stored exactly. Assigning one of them to an int needs an explicit
	/// cast, which can overflow for such values.
	/// </summary>
	public override long totalInfected { get { return diseaseData.totalInfected; } set { diseaseData.totalInfected = value; } }
	public override long totalControlledInfected { get { return diseaseData.totalControlledInfected; } set { diseaseData.totalControlledInfected = value; } }
	public override long totalDead { get { return diseaseData.totalDead; } set { diseaseData.totalDead = value; } }
	public override long totalKilled { get { return diseaseData.totalKilled; } set { diseaseData.totalKilled = value; } }
	public override long totalZombie { get { return diseaseData.totalZombie; } set { diseaseData.totalZombie = value; } }
	public override long totalHealthy { get { return diseaseData.totalHealthy; } set { diseaseData.totalHealthy = value; } }
	public override long totalUninfected { get { return diseaseData.totalUninfected; } set { diseaseData.totalUninfected = value; } }
	/// <summary>
	/// The ...ThisTurn counts are separate from the running totals. Setting infectedThisTurn does
	/// not add to totalInfected, and this class resets neither.
	/// </summary>
	public override long infectedThisTurn { get { return diseaseData.infectedThisTurn; } set { diseaseData.infectedThisTurn = value; } }
	public override long deadThisTurn { get { return diseaseData.deadThisTurn; } set { diseaseData.deadThisTurn = value; } }
	public override long zombiesThisTurn { get { return diseaseData.zombiesThisTurn; } set { diseaseData.zombiesThisTurn = value; } }
	public override long infectedApesThisTurn { get { return diseaseData.infectedApesThisTurn; } set { diseaseData.infectedApesThisTurn = value; } }
	/// <summary>
	/// averageInfected and averageDead are the only double fields here, so they keep more precision
	/// than the float percentages; assigning one to a float needs a cast.
	/// </summary>
	public override double averageInfected { get { return diseaseData.averageInfected; } set { diseaseData.averageInfected = value; } }
	public override double averageDead { get { return diseaseData.averageDead; } set { diseaseData.averageDead = value; } }
	public override float globalPriority { get { return diseaseData.globalPriority; } set { diseaseData.globalPriority = value; } }
	public override float globalAwareness { get { return diseaseData.globalAwareness; } set { diseaseData.globalAwareness = value; } }
	public override float cureResearchAllocationAverage { get { return diseaseData.cureResearchAllocationAverage; } set { diseaseData.cureResearchAllocationAverage = value; } }
	public override float publicOrderAverage { get { return diseaseData.publicOrderAverage; } set { diseaseData.publicOrderAverage = value; } }
	public override float bonusPriority { get { return diseaseData.bonusPriority; } set { diseaseData.bonusPriority = value; } }
	/// <summary>
	/// priorityCounter and recentEventCounter are unbounded ints, and each write replaces the old
	/// value.
	/// </summary>
	public override int priorityCounter { get { return diseaseData.priorityCounter; } set { diseaseData.priorityCounter = value; } }
	public override int recentEventCounter { get { return diseaseData.recentEventCounter; } set { diseaseData.recentEventCounter = value; } }
	/// <summary>
	/// The dead, healthy, uninfected and killed percentages are stored independently; nothing
	/// checks that they add up with globalInfectedPercent.
	/// </summary>
	public override float globalDeadPercent { get { return diseaseData.globalDeadPercent; } set { diseaseData.globalDeadPercent = value; } }
	public override float globalHealthyPercent { get { return diseaseData.globalHealthyPercent; } set { diseaseData.globalHealthyPercent = value; } }
	public override float globalUninfectedPercent { get { return diseaseData.globalUninfectedPercent; } set { diseaseData.globalUninfectedPercent = value; } }
	public override float globalKilledPercent { get { return diseaseData.globalKilledPercent; } set { diseaseData.globalKilledPercent = value; } }
	/// <summary>
	/// infectedCountryCount and uninfectedCountryCount are held separately, and this class does not
	/// keep them summing to the number of countries.
	/// </summary>
	public override int infectedCountryCount { get { return diseaseData.infectedCountryCount; } set { diseaseData.infectedCountryCount = value; } }
	public override int uninfectedCountryCount { get { return diseaseData.uninfectedCountryCount; } set { diseaseData.uninfectedCountryCount = value; } }
	/// <summary>
	/// lethalityDelayTurns is an int held as set; nothing here counts it down.
	/// </summary>
	public override int lethalityDelayTurns { get { return diseaseData.lethalityDelayTurns; } set { diseaseData.lethalityDelayTurns = value; } }
	public override int turnsUntilGameEnd { get { return diseaseData.turnsUntilGameEnd; } set { diseaseData.turnsUntilGameEnd = value; } }
	/// <summary>
	/// The three flask totals are independent ints; raising totalFlaskBroken changes neither of the
	/// others.
	/// </summary>
	public override int totalFlaskBroken { get { return diseaseData.totalFlaskBroken; } set { diseaseData.totalFlaskBroken = value; } }
	public override int totalFlaskResearched { get { return diseaseData.totalFlaskResearched; } set { diseaseData.totalFlaskResearched = value; } }
	public override int totalFlaskEmpty { get { return diseaseData.totalFlaskEmpty; } set { diseaseData.totalFlaskEmpty = value; } }
	/// <summary>
	/// diseaseType stores the EDiseaseType value directly. An enum accepts a cast from any integer,
	/// and no check is made here, so (EDiseaseType)99 would be stored too.
	/// </summary>
	public override EDiseaseType diseaseType { get { return diseaseData.diseaseType; } set { diseaseData.diseaseType = value; } }
	public override float zombieTechMummy { get { return diseaseData.zombieTechMummy; } set { diseaseData.zombieTechMummy = value; } }
	public override int _t2 { get { return diseaseData._t2; } set { diseaseData._t2 = value; } }
	public override bool isScenario { get { return diseaseData.isScenario; } set { diseaseData.isScenario = value; } }
	/// <summary>
	/// A compound assignment such as numCheats += 1 runs the getter and then the setter, so it
	/// makes one read and one write of the record.
	/// </summary>
	public override int numCheats { get { return diseaseData.numCheats; } set { diseaseData.numCheats = value; } }
	public override int cheatFlags { get { return diseaseData.cheatFlags; } set { diseaseData.cheatFlags = value; } }
	/// <summary>
	/// countryOrigin is an int in the record. Unlike the five Country setters above, which take a
	/// Country and convert it, this one takes the number directly from the caller.
	/// </summary>
	public override int countryOrigin { get { return diseaseData.countryOrigin; } set { diseaseData.countryOrigin = value; } }
	/// <summary>
	/// populationImmunity and the later changeToHumanImmunity are separate floats, each forwarded
	/// on its own.
	/// </summary>
	public override float populationImmunity { get { return diseaseData.populationImmunity; } set { diseaseData.populationImmunity = value; } }
	/// <summary>
	/// The ape totals are floats, while apeHordeStash and apeTotalPopulation below are longs;
	/// arithmetic that mixes them is carried out in float.
	/// </summary>
	public override float apeTotalHealthy { get { return diseaseData.apeTotalHealthy; } set { diseaseData.apeTotalHealthy = value; } }
	public override float apeTotalInfected { get { return diseaseData.apeTotalInfected; } set { diseaseData.apeTotalInfected = value; } }
	public override float apeTotalDead { get { return diseaseData.apeTotalDead; } set { diseaseData.apeTotalDead = value; } }
	public override float apeTotalAliveGlobal { get { return diseaseData.apeTotalAliveGlobal; } set { diseaseData.apeTotalAliveGlobal = value; } }
	public override float apeTotalHealthyPercent { get { return diseaseData.apeTotalHealthyPercent; } set { diseaseData.apeTotalHealthyPercent = value; } }
	public override float apeTotalInfectedPercent { get { return diseaseData.apeTotalInfectedPercent; } set { diseaseData.apeTotalInfectedPercent = value; } }
	public override float apeTotalDeadPercent { get { return diseaseData.apeTotalDeadPercent; } set { diseaseData.apeTotalDeadPercent = value; } }
	public override float apeXSpeciesInfectiousness { get { return diseaseData.apeXSpeciesInfectiousness; } set { diseaseData.apeXSpeciesInfectiousness = value; } }
	public override float apeInfectiousness { get { return diseaseData.apeInfectiousness; } set { diseaseData.apeInfectiousness = value; } }
	public override float apeRescueAbility { get { return diseaseData.apeRescueAbility; } set { diseaseData.apeRescueAbility = value; } }
	public override float apeStrength { get { return diseaseData.apeStrength; } set { diseaseData.apeStrength = value; } }
	public override float apeLethality { get { return diseaseData.apeLethality; } set { diseaseData.apeLethality = value; } }
	public override float apeIntelligence { get { return diseaseData.apeIntelligence; } set { diseaseData.apeIntelligence = value; } }
	public override float apeSurvival { get { return diseaseData.apeSurvival; } set { diseaseData.apeSurvival = value; } }
	public override float apeSpeed { get { return diseaseData.apeSpeed; } set { diseaseData.apeSpeed = value; } }
	public override float changeToHumanImmunity { get { return diseaseData.changeToHumanImmunity; } set { diseaseData.changeToHumanImmunity = value; } }
	public override long apeHordeStash { get { return diseaseData.apeHordeStash; } set { diseaseData.apeHordeStash = value; } }
	public override float apeHordeSpeed { get { return diseaseData.apeHordeSpeed; } set { diseaseData.apeHordeSpeed = value; } }
	/// <summary>
	/// daysSinceGlobalDrone is an int counter written as set; this class never advances it.
	/// </summary>
	public override int daysSinceGlobalDrone { get { return diseaseData.daysSinceGlobalDrone; } set { diseaseData.daysSinceGlobalDrone = value; } }
	public override float apePriorityLevelGlobal { get { return diseaseData.apePriorityLevelGlobal; } set { diseaseData.apePriorityLevelGlobal = value; } }
	/// <summary>
	/// The migration distance limit and its water and land modifiers are three independent floats;
	/// none is applied to the others here.
	/// </summary>
	public override float migrationCountryDistanceMax { get { return diseaseData.migrationCountryDistanceMax; } set { diseaseData.migrationCountryDistanceMax = value; } }
	public override float migrationDistanceWaterMod { get { return diseaseData.migrationDistanceWaterMod; } set { diseaseData.migrationDistanceWaterMod = value; } }
	public override float migrationDistanceLandMod { get { return diseaseData.migrationDistanceLandMod; } set { diseaseData.migrationDistanceLandMod = value; } }
	/// <summary>
	/// apeNoticed and intelligentApeNoticed are ints rather than bools, so they can store more than
	/// two states.
	/// </summary>
	public override int apeNoticed { get { return diseaseData.apeNoticed; } set { diseaseData.apeNoticed = value; } }
	public override int intelligentApeNoticed { get { return diseaseData.intelligentApeNoticed; } set { diseaseData.intelligentApeNoticed = value; } }
	/// <summary>
	/// Each ape total has a max beside it (apeTotalLabs with apeMaxLabs, apeTotalColonies with
	/// apeMaxColonies). No setter stops a total from passing its maximum, so 5 labs with a maximum
	/// of 4 are stored as given.
	/// </summary>
	public override int apeTotalLabs { get { return diseaseData.apeTotalLabs; } set { diseaseData.apeTotalLabs = value; } }
	public override int apeMaxLabs { get { return diseaseData.apeMaxLabs; } set { diseaseData.apeMaxLabs = value; } }
	public override int apeTotalColonies { get { return diseaseData.apeTotalColonies; } set { diseaseData.apeTotalColonies = value; } }
	public override int apeMaxColonies { get { return diseaseData.apeMaxColonies; } set { diseaseData.apeMaxColonies = value; } }
	public override int apeDaysSinceLastColonyBubble { get { return diseaseData.apeDaysSinceLastColonyBubble; } set { diseaseData.apeDaysSinceLastColonyBubble = value; } }
	/// <summary>
	/// apeColonyChance is an int, so a fractional chance cannot be stored through it.
	/// </summary>
	public override int apeColonyChance { get { return diseaseData.apeColonyChance; } set { diseaseData.apeColonyChance = value; } }
	public override int apeNumCreateColonyAAUsed { get { return diseaseData.apeNumCreateColonyAAUsed; } set { diseaseData.apeNumCreateColonyAAUsed = value; } }
	public override float labBaseResearch { get { return diseaseData.labBaseResearch; } set { diseaseData.labBaseResearch = value; } }
	/// <summary>
	/// labCounter, labSpawnThreshold and labDayCounter are independent ints; reaching the threshold
	/// triggers nothing in this class.
	/// </summary>
	public override int labCounter { get { return diseaseData.labCounter; } set { diseaseData.labCounter = value; } }
	public override int labSpawnThreshold { get { return diseaseData.labSpawnThreshold; } set { diseaseData.labSpawnThreshold = value; } }
	public override float apeBonusPriorityGlobal { get { return diseaseData.apeBonusPriorityGlobal; } set { diseaseData.apeBonusPriorityGlobal = value; } }
	public override int labDayCounter { get { return diseaseData.labDayCounter; } set { diseaseData.labDayCounter = value; } }
	public override int apeTotalDestroyedLabs { get { return diseaseData.apeTotalDestroyedLabs; } set { diseaseData.apeTotalDestroyedLabs = value; } }
	/// <summary>
	/// The int ...Flag fields from here on are stored as numbers, not bools, and are passed through
	/// unchanged.
	/// </summary>
	public override int apeEscapeFlag { get { return diseaseData.apeEscapeFlag; } set { diseaseData.apeEscapeFlag = value; } }
	public override int genSysWorking { get { return diseaseData.genSysWorking; } set { diseaseData.genSysWorking = value; } }
	public override int simianNarrativePath { get { return diseaseData.simianNarrativePath; } set { diseaseData.simianNarrativePath = value; } }
	/// <summary>
	/// colonyDNABoost and colonyInfectionBoost are floats sitting beside the int
	/// apeColonyBonusPoints, and each is stored as written.
	/// </summary>
	public override float colonyDNABoost { get { return diseaseData.colonyDNABoost; } set { diseaseData.colonyDNABoost = value; } }
	public override float colonyInfectionBoost { get { return diseaseData.colonyInfectionBoost; } set { diseaseData.colonyInfectionBoost = value; } }
	public override int droneAttackFlag { get { return diseaseData.droneAttackFlag; } set { diseaseData.droneAttackFlag = value; } }
	public override int apeHumanResponse { get { return diseaseData.apeHumanResponse; } set { diseaseData.apeHumanResponse = value; } }
	public override int apeColonyBonusPoints { get { return diseaseData.apeColonyBonusPoints; } set { diseaseData.apeColonyBonusPoints = value; } }
	public override int apeSlowDeathFlag { get { return diseaseData.apeSlowDeathFlag; } set { diseaseData.apeSlowDeathFlag = value; } }
	public override int apeInfectiousnessBonusFlag { get { return diseaseData.apeInfectiousnessBonusFlag; } set { diseaseData.apeInfectiousnessBonusFlag = value; } }
	public override int labDestroyDnaFlag { get { return diseaseData.labDestroyDnaFlag; } set { diseaseData.labDestroyDnaFlag = value; } }
	public override int reducedLabResearchFlag { get { return diseaseData.reducedLabResearchFlag; } set { diseaseData.reducedLabResearchFlag = value; } }
	public override int droneThreshold { get { return diseaseData.droneThreshold; } set { diseaseData.droneThreshold = value; } }
	/// <summary>
	/// apeTotalPopulation is a long, matching the human population totals rather than the float ape
	/// totals.
	/// </summary>
	public override long apeTotalPopulation { get { return diseaseData.apeTotalPopulation; } set { diseaseData.apeTotalPopulation = value; } }
	public override int noIdeaFlag { get { return diseaseData.noIdeaFlag; } set { diseaseData.noIdeaFlag = value; } }
	/// <summary>
	/// sporeCounter and geneCompressionCounter are counters held as floats, so they can hold
	/// fractions such as 0.5.
	/// </summary>
	public override float sporeCounter { get { return diseaseData.sporeCounter; } set { diseaseData.sporeCounter = value; } }
	public override float decayPercentReduction { get { return diseaseData.decayPercentReduction; } set { diseaseData.decayPercentReduction = value; } }
	public override float geneCompressionCounter { get { return diseaseData.geneCompressionCounter; } set { diseaseData.geneCompressionCounter = value; } }
	/// <summary>
	/// nucleicAcidFlag through recomputePathsFlag are floats even though their names end in Flag,
	/// while transcendenceFlag is an int; each keeps exactly the number written.
	/// </summary>
	public override float nucleicAcidFlag { get { return diseaseData.nucleicAcidFlag; } set { diseaseData.nucleicAcidFlag = value; } }
	public override float replicationOverloadFlag { get { return diseaseData.replicationOverloadFlag; } set { diseaseData.replicationOverloadFlag = value; } }
	public override float interceptorOverloadFlag { get { return diseaseData.interceptorOverloadFlag; } set { diseaseData.interceptorOverloadFlag = value; } }
	public override float apeIntelligenceFlag { get { return diseaseData.apeIntelligenceFlag; } set { diseaseData.apeIntelligenceFlag = value; } }
	public override float recomputePathsFlag { get { return diseaseData.recomputePathsFlag; } set { diseaseData.recomputePathsFlag = value; } }
	public override int transcendenceFlag { get { return diseaseData.transcendenceFlag; } set { diseaseData.transcendenceFlag = value; } }
	/// <summary>
	/// These trojan values are ints stored unscaled, unlike trojanPublicOrder, whose property turns
	/// 0.25f into 2500 in the record; trojanInfectiousness = 25 is stored as 25.
	/// </summary>
	public override int trojanInfectiousness { get { return diseaseData.trojanInfectiousness; } set { diseaseData.trojanInfectiousness = value; } }
	public override int trojanLethality { get { return diseaseData.trojanLethality; } set { diseaseData.trojanLethality = value; } }
	public override int trojanDna { get { return diseaseData.trojanDna; } set { diseaseData.trojanDna = value; } }
	public override int trojanInfected { get { return diseaseData.trojanInfected; } set { diseaseData.trojanInfected = value; } }
	/// <summary>
	/// migrationCounter, like the rest, is an int forwarded with no conversion.
	/// </summary>
	public override int migrationCounter { get { return diseaseData.migrationCounter; } set { diseaseData.migrationCounter = value; } }

	// The tutorial tells the disease about its modules; the disease has nothing to do for them.

	public void OnTutorialBegin(BravoVel.Tutorial.Module withModule)
	{
	}

	/// <summary>
	/// Ignores completedModule and returns at once, so completing a module changes no field of
	/// diseaseData.
	/// </summary>
	public void OnTutorialComplete(BravoVel.Tutorial.Module completedModule)
	{
	}

	/// <summary>
	/// Skipping a module is treated the same as completing one: nothing changes.
	/// </summary>
	public void OnTutorialSkip(BravoVel.Tutorial.Module skippedModule)
	{
	}

	/// <summary>
	/// Leaving tutorial mode leaves the record and the local diseases untouched.
	/// </summary>
	public void OnTutorialModeExit(BravoVel.Tutorial.Module currentModule)
	{
	}

	/// <summary>
	/// Suspending does nothing and saves no state, so OnTutorialResume has nothing to restore.
	/// </summary>
	public void OnTutorialSuspend(BravoVel.Tutorial.Module currentModule)
	{
	}

	/// <summary>
	/// Resuming has nothing to undo, since suspending saved nothing.
	/// </summary>
	public void OnTutorialResume(BravoVel.Tutorial.Module currentModule)
	{
	}
}
