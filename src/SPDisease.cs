/*
 * Exposes the disease's simulation state as overrides of Disease's properties, and each getter and
 * setter reads or writes the member of diseaseData with the same name instead of keeping storage
 * in SPDisease. Because the values live only in diseaseData, replacing or restoring that object
 * changes what every property here reports at once. Code that reads or writes these properties
 * through a Disease reference is dispatched to these overrides, so it works on the diseaseData
 * values. Setters store what they are given, with no clamping, validation or cross-checks. The
 * only extra step is a debug log when fakeNewsInformDropPercent is set to a non-zero value.
 */
using BravoVel;
using UnityEngine;

public partial class SPDisease : Disease, ITutorial
{
	/// <summary>
	/// Each getter returns the stored member unchanged and each setter writes its value straight
	/// back, so a read right after a write returns exactly what was written; setting maxVampLabs to
	/// -1 stores -1, because no range is enforced.
	/// </summary>
	public override int maxVampLabs
	{
		get
		{
			return diseaseData.maxVampLabs;
		}
		set
		{
			diseaseData.maxVampLabs = value;
		}
	}
	/// <summary>
	/// A plain float with no bounds: 0, negative values and values above 1 are all stored as given,
	/// so any limit on this modifier must be applied by whoever sets it.
	/// </summary>
	public override float vampHealSacrificeMod
	{
		get
		{
			return diseaseData.vampHealSacrificeMod;
		}
		set
		{
			diseaseData.vampHealSacrificeMod = value;
		}
	}
	/// <summary>
	/// The timer (int) and the duration at the next property (float) are separate members; writing
	/// one never adjusts the other, so a caller that restarts an attack must set both.
	/// </summary>
	public override int lairDroneAttackTimer
	{
		get
		{
			return diseaseData.lairDroneAttackTimer;
		}
		set
		{
			diseaseData.lairDroneAttackTimer = value;
		}
	}
	public override float lairDroneAttackDuration
	{
		get
		{
			return diseaseData.lairDroneAttackDuration;
		}
		set
		{
			diseaseData.lairDroneAttackDuration = value;
		}
	}
	public override int templarDestroyed
	{
		get
		{
			return diseaseData.templarDestroyed;
		}
		set
		{
			diseaseData.templarDestroyed = value;
		}
	}
	/// <summary>
	/// Stored as long, so totals beyond int's limit of 2,147,483,647 fit; 5,000,000,000 round-trips
	/// intact here, though it would overflow an int.
	/// </summary>
	public override long vampireHordeStash
	{
		get
		{
			return diseaseData.vampireHordeStash;
		}
		set
		{
			diseaseData.vampireHordeStash = value;
		}
	}
	/// <summary>
	/// vampireWin and vampireLoss are independent flags, and nothing here stops both from being
	/// true, so callers must keep them mutually consistent.
	/// </summary>
	public override bool vampireWin
	{
		get
		{
			return diseaseData.vampireWin;
		}
		set
		{
			diseaseData.vampireWin = value;
		}
	}
	public override bool vampireLoss
	{
		get
		{
			return diseaseData.vampireLoss;
		}
		set
		{
			diseaseData.vampireLoss = value;
		}
	}
	public override int brexitExecute
	{
		get
		{
			return diseaseData.brexitExecute;
		}
		set
		{
			diseaseData.brexitExecute = value;
		}
	}
	/// <summary>
	/// Written and returned unchanged; a value of 0 is stored as 0, with no fallback to a default.
	/// </summary>
	public override float deadBodyTransmission
	{
		get
		{
			return diseaseData.deadBodyTransmission;
		}
		set
		{
			diseaseData.deadBodyTransmission = value;
		}
	}
	/// <summary>
	/// isFakeNews and fakeNewsStarted are separate flags; setting isFakeNews to true does not also
	/// set fakeNewsStarted, so the two can disagree until a caller updates the second.
	/// </summary>
	public override bool isFakeNews
	{
		get
		{
			return diseaseData.isFakeNews;
		}
		set
		{
			diseaseData.isFakeNews = value;
		}
	}
	public override bool fakeNewsStarted
	{
		get
		{
			return diseaseData.fakeNewsStarted;
		}
		set
		{
			diseaseData.fakeNewsStarted = value;
		}
	}
	/// <summary>
	/// The only setter in this class with a side effect beyond storing its value.
	/// </summary>
	public override float fakeNewsInformDropPercent
	{
		get
		{
			return diseaseData.fakeNewsInformDropPercent;
		}
		set
		{
			// The value is stored before the log line runs, so the logged number is the one
			// already in effect; the check below does not block or alter the assignment.
			diseaseData.fakeNewsInformDropPercent = value;
			// An exact float comparison: both 0f and -0f equal 0f under IEEE rules, so neither
			// logs, while any non-zero value, even 0.0001f, does.
			if (value != 0f)
			{
				// The float is turned into text by string concatenation, so setting 0.25 logs
				// "SETTING INFORM DROP PERCENT: 0.25"; setting the same non-zero value twice logs
				// twice, because nothing tracks the previous value.
				Debug.Log("SETTING INFORM DROP PERCENT: " + value);
			}
		}
	}
	/// <summary>
	/// isCure and cureDiseaseDiscoveredTurn are separate members; setting isCure does not record a
	/// turn, so the turn keeps whatever value it last received.
	/// </summary>
	public override bool isCure
	{
		get
		{
			return diseaseData.isCure;
		}
		set
		{
			diseaseData.isCure = value;
		}
	}
	public override int cureDiseaseDiscoveredTurn
	{
		get
		{
			return diseaseData.cureDiseaseDiscoveredTurn;
		}
		set
		{
			diseaseData.cureDiseaseDiscoveredTurn = value;
		}
	}
	/// <summary>
	/// preSimulate is not capped by preSimMAX further down; assigning 50 while preSimMAX is 10
	/// stores 50 unchanged.
	/// </summary>
	public override int preSimulate
	{
		get
		{
			return diseaseData.preSimulate;
		}
		set
		{
			diseaseData.preSimulate = value;
		}
	}

	/// <summary>
	/// These totals use long so that world-scale population counts above about 2.1 billion can be
	/// held without wrapping.
	/// </summary>
	public override long totalHealthyRecovered
	{
		get
		{
			return diseaseData.totalHealthyRecovered;
		}
		set
		{
			diseaseData.totalHealthyRecovered = value;
		}
	}

	/// <summary>
	/// The "Intel" totals are separate from the plain totals; updating totalHealthyRecovered does
	/// not touch totalHealthyRecoveredIntel, so each has to be written on its own.
	/// </summary>
	public override long totalInfectedIntel
	{
		get
		{
			return diseaseData.totalInfectedIntel;
		}
		set
		{
			diseaseData.totalInfectedIntel = value;
		}
	}

	public override long totalDeadIntel
	{
		get
		{
			return diseaseData.totalDeadIntel;
		}
		set
		{
			diseaseData.totalDeadIntel = value;
		}
	}

	public override long totalHealthyRecoveredIntel
	{
		get
		{
			return diseaseData.totalHealthyRecoveredIntel;
		}
		set
		{
			diseaseData.totalHealthyRecoveredIntel = value;
		}
	}

	/// <summary>
	/// The GUI variants have their own storage as well: writing totalInfectedIntel leaves
	/// totalInfectedIntelGUI at its previous value until it is set explicitly.
	/// </summary>
	public override long totalInfectedIntelGUI
	{
		get
		{
			return diseaseData.totalInfectedIntelGUI;
		}
		set
		{
			diseaseData.totalInfectedIntelGUI = value;
		}
	}

	public override long totalDeadIntelGUI
	{
		get
		{
			return diseaseData.totalDeadIntelGUI;
		}
		set
		{
			diseaseData.totalDeadIntelGUI = value;
		}
	}

	public override long totalHealthyRecoveredIntelGUI
	{
		get
		{
			return diseaseData.totalHealthyRecoveredIntelGUI;
		}
		set
		{
			diseaseData.totalHealthyRecoveredIntelGUI = value;
		}
	}

	public override long totalHealthyRecoveredGUI
	{
		get
		{
			return diseaseData.totalHealthyRecoveredGUI;
		}
		set
		{
			diseaseData.totalHealthyRecoveredGUI = value;
		}
	}

	/// <summary>
	/// An int count; it is independent of infectedCountriesIntel further down, so the two can
	/// differ unless a caller keeps them in step.
	/// </summary>
	public override int numCountriesIntel
	{
		get
		{
			return diseaseData.numCountriesIntel;
		}
		set
		{
			diseaseData.numCountriesIntel = value;
		}
	}

	public override int autoHqCounter
	{
		get
		{
			return diseaseData.autoHqCounter;
		}
		set
		{
			diseaseData.autoHqCounter = value;
		}
	}

	/// <summary>
	/// Both are plain ints with no lower bound; a negative reduction is stored as given rather than
	/// being treated as zero.
	/// </summary>
	public override int nextIntelSpread
	{
		get
		{
			return diseaseData.nextIntelSpread;
		}
		set
		{
			diseaseData.nextIntelSpread = value;
		}
	}

	public override int intelTimeReduction
	{
		get
		{
			return diseaseData.intelTimeReduction;
		}
		set
		{
			diseaseData.intelTimeReduction = value;
		}
	}

	public override bool intelInfectedFound
	{
		get
		{
			return diseaseData.intelInfectedFound;
		}
		set
		{
			diseaseData.intelInfectedFound = value;
		}
	}

	/// <summary>
	/// The enum is stored without checking; because C# allows any underlying integer to be cast to
	/// an enum, a value with no named stage can be written and read back as is.
	/// </summary>
	public override Disease.EVaccineProgressStage vaccineStage
	{
		get
		{
			return diseaseData.vaccineStage;
		}
		set
		{
			diseaseData.vaccineStage = value;
		}
	}

	public override float vaccineKnowledge
	{
		get
		{
			return diseaseData.vaccineKnowledge;
		}
		set
		{
			diseaseData.vaccineKnowledge = value;
		}
	}

	/// <summary>
	/// vaccineKnowledgeMonths and vaccineKnowledgeMonthsStart are distinct members; changing the
	/// current months does not reset or move the start value.
	/// </summary>
	public override float vaccineKnowledgeMonths
	{
		get
		{
			return diseaseData.vaccineKnowledgeMonths;
		}
		set
		{
			diseaseData.vaccineKnowledgeMonths = value;
		}
	}

	public override float vaccineKnowledgeMonthsStart
	{
		get
		{
			return diseaseData.vaccineKnowledgeMonthsStart;
		}
		set
		{
			diseaseData.vaccineKnowledgeMonthsStart = value;
		}
	}

	/// <summary>
	/// The development, manufacture and release month figures are separate floats; none of them is
	/// derived from the others by this class.
	/// </summary>
	public override float vaccineDevMonths
	{
		get
		{
			return diseaseData.vaccineDevMonths;
		}
		set
		{
			diseaseData.vaccineDevMonths = value;
		}
	}

	public override float vaccineManMonths
	{
		get
		{
			return diseaseData.vaccineManMonths;
		}
		set
		{
			diseaseData.vaccineManMonths = value;
		}
	}

	public override float vaccineReleaseMonths
	{
		get
		{
			return diseaseData.vaccineReleaseMonths;
		}
		set
		{
			diseaseData.vaccineReleaseMonths = value;
		}
	}

	/// <summary>
	/// The speed multipliers are stored without clamping; a speed of 0 stays 0 and a negative speed
	/// stays negative.
	/// </summary>
	public override float developmentSpeed
	{
		get
		{
			return diseaseData.developmentSpeed;
		}
		set
		{
			diseaseData.developmentSpeed = value;
		}
	}

	public override float understandingSpeed
	{
		get
		{
			return diseaseData.understandingSpeed;
		}
		set
		{
			diseaseData.understandingSpeed = value;
		}
	}

	public override float manufactureSpeed
	{
		get
		{
			return diseaseData.manufactureSpeed;
		}
		set
		{
			diseaseData.manufactureSpeed = value;
		}
	}

	/// <summary>
	/// The authority bonus is a separate member from manufactureSpeed; writing the bonus does not
	/// change the base speed stored above.
	/// </summary>
	public override float manufactureSpeedAuthBonus
	{
		get
		{
			return diseaseData.manufactureSpeedAuthBonus;
		}
		set
		{
			diseaseData.manufactureSpeedAuthBonus = value;
		}
	}

	/// <summary>
	/// manufactureProgress and manufactureSet are independent, so progress can be non-zero while
	/// manufactureSet is false if a caller writes them that way.
	/// </summary>
	public override float manufactureProgress
	{
		get
		{
			return diseaseData.manufactureProgress;
		}
		set
		{
			diseaseData.manufactureProgress = value;
		}
	}

	public override bool manufactureSet
	{
		get
		{
			return diseaseData.manufactureSet;
		}
		set
		{
			diseaseData.manufactureSet = value;
		}
	}

	/// <summary>
	/// An int, so durations are whole units only; the setter cannot hold fractional values.
	/// </summary>
	public override int totalVaccineDuration
	{
		get
		{
			return diseaseData.totalVaccineDuration;
		}
		set
		{
			diseaseData.totalVaccineDuration = value;
		}
	}

	public override int vaccineFailCount
	{
		get
		{
			return diseaseData.vaccineFailCount;
		}
		set
		{
			diseaseData.vaccineFailCount = value;
		}
	}

	/// <summary>
	/// skipDevSuccess and skipDevFired are two separate flags; setting one leaves the other
	/// unchanged.
	/// </summary>
	public override bool skipDevSuccess
	{
		get
		{
			return diseaseData.skipDevSuccess;
		}
		set
		{
			diseaseData.skipDevSuccess = value;
		}
	}

	public override bool skipDevFired
	{
		get
		{
			return diseaseData.skipDevFired;
		}
		set
		{
			diseaseData.skipDevFired = value;
		}
	}

	public override int barPulseCounter
	{
		get
		{
			return diseaseData.barPulseCounter;
		}
		set
		{
			diseaseData.barPulseCounter = value;
		}
	}

	/// <summary>
	/// A global multiplier stored as given; 1 and 0 receive no special handling here.
	/// </summary>
	public override float globalMedicalCapacityMultiplier
	{
		get
		{
			return diseaseData.globalMedicalCapacityMultiplier;
		}
		set
		{
			diseaseData.globalMedicalCapacityMultiplier = value;
		}
	}

	public override float globalInfectMod
	{
		get
		{
			return diseaseData.globalInfectMod;
		}
		set
		{
			diseaseData.globalInfectMod = value;
		}
	}

	/// <summary>
	/// The MAX value is not enforced against globalInfectMod: with globalInfectModMAX at 1, setting
	/// globalInfectMod to 2 still stores 2.
	/// </summary>
	public override float globalInfectModMAX
	{
		get
		{
			return diseaseData.globalInfectModMAX;
		}
		set
		{
			diseaseData.globalInfectModMAX = value;
		}
	}

	public override float globalLethalityMod
	{
		get
		{
			return diseaseData.globalLethalityMod;
		}
		set
		{
			diseaseData.globalLethalityMod = value;
		}
	}

	/// <summary>
	/// Both effectiveness multipliers are stored as given, and neither is linked to the other.
	/// </summary>
	public override float medicalCapacityEffectivenessMulti
	{
		get
		{
			return diseaseData.medicalCapacityEffectivenessMulti;
		}
		set
		{
			diseaseData.medicalCapacityEffectivenessMulti = value;
		}
	}

	public override float economyDefenseEffectivenessMulti
	{
		get
		{
			return diseaseData.economyDefenseEffectivenessMulti;
		}
		set
		{
			diseaseData.economyDefenseEffectivenessMulti = value;
		}
	}

	/// <summary>
	/// The base effectiveness, its Mod and its Mult are three separate members; this class never
	/// combines them, so setting the Mult to 0 changes only the stored Mult.
	/// </summary>
	public override float contactTracingEffectiveness
	{
		get
		{
			return diseaseData.contactTracingEffectiveness;
		}
		set
		{
			diseaseData.contactTracingEffectiveness = value;
		}
	}

	public override float contactTracingEffectivenessMod
	{
		get
		{
			return diseaseData.contactTracingEffectivenessMod;
		}
		set
		{
			diseaseData.contactTracingEffectivenessMod = value;
		}
	}

	public override float contactTracingEffectivenessMult
	{
		get
		{
			return diseaseData.contactTracingEffectivenessMult;
		}
		set
		{
			diseaseData.contactTracingEffectivenessMult = value;
		}
	}

	/// <summary>
	/// The lockdown trio mirrors the contact-tracing trio above: three independent floats, each
	/// stored exactly as written.
	/// </summary>
	public override float lockdownEffectiveness
	{
		get
		{
			return diseaseData.lockdownEffectiveness;
		}
		set
		{
			diseaseData.lockdownEffectiveness = value;
		}
	}

	public override float lockdownEffectivenessMod
	{
		get
		{
			return diseaseData.lockdownEffectivenessMod;
		}
		set
		{
			diseaseData.lockdownEffectivenessMod = value;
		}
	}

	public override float lockdownEffectivenessMult
	{
		get
		{
			return diseaseData.lockdownEffectivenessMult;
		}
		set
		{
			diseaseData.lockdownEffectivenessMult = value;
		}
	}

	public override float globalLocalPriorityMultiplier
	{
		get
		{
			return diseaseData.globalLocalPriorityMultiplier;
		}
		set
		{
			diseaseData.globalLocalPriorityMultiplier = value;
		}
	}

	public override float globalPriorityAlertModifier
	{
		get
		{
			return diseaseData.globalPriorityAlertModifier;
		}
		set
		{
			diseaseData.globalPriorityAlertModifier = value;
		}
	}

	/// <summary>
	/// highestLocalPriority is not recomputed when other priority values change; it holds only what
	/// was last assigned.
	/// </summary>
	public override float highestLocalPriority
	{
		get
		{
			return diseaseData.highestLocalPriority;
		}
		set
		{
			diseaseData.highestLocalPriority = value;
		}
	}

	/// <summary>
	/// Stored unchanged; the estimate is not derived here from the lethality values further down.
	/// </summary>
	public override float estimatedDeathRate
	{
		get
		{
			return diseaseData.estimatedDeathRate;
		}
		set
		{
			diseaseData.estimatedDeathRate = value;
		}
	}

	public override float connectedLocalPriorityMultiplier
	{
		get
		{
			return diseaseData.connectedLocalPriorityMultiplier;
		}
		set
		{
			diseaseData.connectedLocalPriorityMultiplier = value;
		}
	}

	/// <summary>
	/// influencePoints is a float, so fractional points survive a round trip, for example 12.5
	/// stays 12.5.
	/// </summary>
	public override float influencePoints
	{
		get
		{
			return diseaseData.influencePoints;
		}
		set
		{
			diseaseData.influencePoints = value;
		}
	}

	public override float globalBaseInfluence
	{
		get
		{
			return diseaseData.globalBaseInfluence;
		}
		set
		{
			diseaseData.globalBaseInfluence = value;
		}
	}

	public override float quarantineInfluence
	{
		get
		{
			return diseaseData.quarantineInfluence;
		}
		set
		{
			diseaseData.quarantineInfluence = value;
		}
	}

	/// <summary>
	/// An int level with no range check; 0, negative values and large values are all stored.
	/// </summary>
	public override int alertLevel
	{
		get
		{
			return diseaseData.alertLevel;
		}
		set
		{
			diseaseData.alertLevel = value;
		}
	}

	public override float teamHighestInfectedPerc
	{
		get
		{
			return diseaseData.teamHighestInfectedPerc;
		}
		set
		{
			diseaseData.teamHighestInfectedPerc = value;
		}
	}

	public override float globalUnrestMod
	{
		get
		{
			return diseaseData.globalUnrestMod;
		}
		set
		{
			diseaseData.globalUnrestMod = value;
		}
	}

	/// <summary>
	/// The visual values are separate from the values they display; writing reproductionVisual does
	/// not affect baseInfectivity or any other member.
	/// </summary>
	public override float reproductionVisual
	{
		get
		{
			return diseaseData.reproductionVisual;
		}
		set
		{
			diseaseData.reproductionVisual = value;
		}
	}

	public override float mortalityVisual
	{
		get
		{
			return diseaseData.mortalityVisual;
		}
		set
		{
			diseaseData.mortalityVisual = value;
		}
	}

	public override float unrestVisual
	{
		get
		{
			return diseaseData.unrestVisual;
		}
		set
		{
			diseaseData.unrestVisual = value;
		}
	}

	/// <summary>
	/// The three durations are independent floats with no lower bound.
	/// </summary>
	public override float medicalAidDuration
	{
		get
		{
			return diseaseData.medicalAidDuration;
		}
		set
		{
			diseaseData.medicalAidDuration = value;
		}
	}

	public override float investigatorsDuration
	{
		get
		{
			return diseaseData.investigatorsDuration;
		}
		set
		{
			diseaseData.investigatorsDuration = value;
		}
	}

	public override float tempLockdownDuration
	{
		get
		{
			return diseaseData.tempLockdownDuration;
		}
		set
		{
			diseaseData.tempLockdownDuration = value;
		}
	}

	/// <summary>
	/// A single flag stored as given.
	/// </summary>
	public override bool easyIntel
	{
		get
		{
			return diseaseData.easyIntel;
		}
		set
		{
			diseaseData.easyIntel = value;
		}
	}

	/// <summary>
	/// The land, air and ocean restrictions are separate floats, so restricting one route never
	/// changes the others.
	/// </summary>
	public override float landTravelRestriction
	{
		get
		{
			return diseaseData.landTravelRestriction;
		}
		set
		{
			diseaseData.landTravelRestriction = value;
		}
	}

	public override float airTravelRestriction
	{
		get
		{
			return diseaseData.airTravelRestriction;
		}
		set
		{
			diseaseData.airTravelRestriction = value;
		}
	}

	public override float oceanTravelRestriction
	{
		get
		{
			return diseaseData.oceanTravelRestriction;
		}
		set
		{
			diseaseData.oceanTravelRestriction = value;
		}
	}

	/// <summary>
	/// The screening chances are not limited to 0..1 here; 1.5 is stored as 1.5.
	/// </summary>
	public override float seaScreeningChance
	{
		get
		{
			return diseaseData.seaScreeningChance;
		}
		set
		{
			diseaseData.seaScreeningChance = value;
		}
	}

	public override float airScreeningChance
	{
		get
		{
			return diseaseData.airScreeningChance;
		}
		set
		{
			diseaseData.airScreeningChance = value;
		}
	}

	public override float landScreeningChance
	{
		get
		{
			return diseaseData.landScreeningChance;
		}
		set
		{
			diseaseData.landScreeningChance = value;
		}
	}

	/// <summary>
	/// These MAX values hold whatever is assigned and are not updated automatically from current
	/// values.
	/// </summary>
	public override float globalInfectedPercMAX
	{
		get
		{
			return diseaseData.globalInfectedPercMAX;
		}
		set
		{
			diseaseData.globalInfectedPercMAX = value;
		}
	}

	public override int infectedCountriesMAX
	{
		get
		{
			return diseaseData.infectedCountriesMAX;
		}
		set
		{
			diseaseData.infectedCountriesMAX = value;
		}
	}

	/// <summary>
	/// Counters stored as ints; nothing here increments them, so they change only when a caller
	/// writes a new value.
	/// </summary>
	public override int turnsSinceKnowledge
	{
		get
		{
			return diseaseData.turnsSinceKnowledge;
		}
		set
		{
			diseaseData.turnsSinceKnowledge = value;
		}
	}

	public override int turnsSinceDeadBubble
	{
		get
		{
			return diseaseData.turnsSinceDeadBubble;
		}
		set
		{
			diseaseData.turnsSinceDeadBubble = value;
		}
	}

	public override int numTotalDeadBubbles
	{
		get
		{
			return diseaseData.numTotalDeadBubbles;
		}
		set
		{
			diseaseData.numTotalDeadBubbles = value;
		}
	}

	/// <summary>
	/// A float chance stored as given, separate from the bubble counts around it.
	/// </summary>
	public override float deadBubbleChance
	{
		get
		{
			return diseaseData.deadBubbleChance;
		}
		set
		{
			diseaseData.deadBubbleChance = value;
		}
	}

	/// <summary>
	/// The DNA bubble count is separate from numTotalDeadBubbles above; incrementing one leaves the
	/// other alone.
	/// </summary>
	public override int numTotalDeadBubblesDNA
	{
		get
		{
			return diseaseData.numTotalDeadBubblesDNA;
		}
		set
		{
			diseaseData.numTotalDeadBubblesDNA = value;
		}
	}

	/// <summary>
	/// The active counts are plain ints; they are not recounted from any list here, so they stay
	/// correct only if callers update them.
	/// </summary>
	public override int quarantinesActiveCount
	{
		get
		{
			return diseaseData.quarantinesActiveCount;
		}
		set
		{
			diseaseData.quarantinesActiveCount = value;
		}
	}

	public override int supportsActiveCount
	{
		get
		{
			return diseaseData.supportsActiveCount;
		}
		set
		{
			diseaseData.supportsActiveCount = value;
		}
	}

	public override float globalAvgCompliance
	{
		get
		{
			return diseaseData.globalAvgCompliance;
		}
		set
		{
			diseaseData.globalAvgCompliance = value;
		}
	}

	public override float globalUnrestCount
	{
		get
		{
			return diseaseData.globalUnrestCount;
		}
		set
		{
			diseaseData.globalUnrestCount = value;
		}
	}

	/// <summary>
	/// The timer MAX values are not applied to any timer by this class.
	/// </summary>
	public override int lockdownTimerMAX
	{
		get
		{
			return diseaseData.lockdownTimerMAX;
		}
		set
		{
			diseaseData.lockdownTimerMAX = value;
		}
	}

	public override int supportTimerMAX
	{
		get
		{
			return diseaseData.supportTimerMAX;
		}
		set
		{
			diseaseData.supportTimerMAX = value;
		}
	}

	public override float economyTimeMulti
	{
		get
		{
			return diseaseData.economyTimeMulti;
		}
		set
		{
			diseaseData.economyTimeMulti = value;
		}
	}

	/// <summary>
	/// A long, so a population above about 2.1 billion in lockdown still fits.
	/// </summary>
	public override long totalLockdownPopulation
	{
		get
		{
			return diseaseData.totalLockdownPopulation;
		}
		set
		{
			diseaseData.totalLockdownPopulation = value;
		}
	}

	public override int totalActiveLockdowns
	{
		get
		{
			return diseaseData.totalActiveLockdowns;
		}
		set
		{
			diseaseData.totalActiveLockdowns = value;
		}
	}

	/// <summary>
	/// An int count stored as given.
	/// </summary>
	public override int spreadCountries
	{
		get
		{
			return diseaseData.spreadCountries;
		}
		set
		{
			diseaseData.spreadCountries = value;
		}
	}

	public override bool isNexusContinentBorder
	{
		get
		{
			return diseaseData.isNexusContinentBorder;
		}
		set
		{
			diseaseData.isNexusContinentBorder = value;
		}
	}

	/// <summary>
	/// startingAuthority is a separate member; changing authority later does not alter it.
	/// </summary>
	public override float startingAuthority
	{
		get
		{
			return diseaseData.startingAuthority;
		}
		set
		{
			diseaseData.startingAuthority = value;
		}
	}

	public override float baseLethality
	{
		get
		{
			return diseaseData.baseLethality;
		}
		set
		{
			diseaseData.baseLethality = value;
		}
	}

	public override float baseInfectivity
	{
		get
		{
			return diseaseData.baseInfectivity;
		}
		set
		{
			diseaseData.baseInfectivity = value;
		}
	}

	/// <summary>
	/// authority and lowestAuthority are independent: setting authority to 0.2 while
	/// lowestAuthority is 0.5 leaves lowestAuthority at 0.5.
	/// </summary>
	public override float authority
	{
		get
		{
			return diseaseData.authority;
		}
		set
		{
			diseaseData.authority = value;
		}
	}

	public override float lowestAuthority
	{
		get
		{
			return diseaseData.lowestAuthority;
		}
		set
		{
			diseaseData.lowestAuthority = value;
		}
	}

	public override float authorityDeduction
	{
		get
		{
			return diseaseData.authorityDeduction;
		}
		set
		{
			diseaseData.authorityDeduction = value;
		}
	}

	public override float authorityMod
	{
		get
		{
			return diseaseData.authorityMod;
		}
		set
		{
			diseaseData.authorityMod = value;
		}
	}

	/// <summary>
	/// The Highest value is not raised automatically when authorityMod is set above it.
	/// </summary>
	public override float authorityModHighest
	{
		get
		{
			return diseaseData.authorityModHighest;
		}
		set
		{
			diseaseData.authorityModHighest = value;
		}
	}

	public override float authorityGainHold
	{
		get
		{
			return diseaseData.authorityGainHold;
		}
		set
		{
			diseaseData.authorityGainHold = value;
		}
	}

	/// <summary>
	/// The infected-loss group stores current, delay, highest, actual, permanence and yesterday
	/// values separately; none is derived from another here.
	/// </summary>
	public override float authLossInfected
	{
		get
		{
			return diseaseData.authLossInfected;
		}
		set
		{
			diseaseData.authLossInfected = value;
		}
	}

	public override float authLossInfectedDelay
	{
		get
		{
			return diseaseData.authLossInfectedDelay;
		}
		set
		{
			diseaseData.authLossInfectedDelay = value;
		}
	}

	public override float authLossInfectedHighest
	{
		get
		{
			return diseaseData.authLossInfectedHighest;
		}
		set
		{
			diseaseData.authLossInfectedHighest = value;
		}
	}

	public override float authLossInfectedActual
	{
		get
		{
			return diseaseData.authLossInfectedActual;
		}
		set
		{
			diseaseData.authLossInfectedActual = value;
		}
	}

	public override float authLossInfectedPermanencePerc
	{
		get
		{
			return diseaseData.authLossInfectedPermanencePerc;
		}
		set
		{
			diseaseData.authLossInfectedPermanencePerc = value;
		}
	}

	/// <summary>
	/// Yesterday's value is not copied from authLossInfected by this class, so a caller must write
	/// it before overwriting the current value.
	/// </summary>
	public override float authLossInfectedYesterday
	{
		get
		{
			return diseaseData.authLossInfectedYesterday;
		}
		set
		{
			diseaseData.authLossInfectedYesterday = value;
		}
	}

	public override float authLossInfMulti
	{
		get
		{
			return diseaseData.authLossInfMulti;
		}
		set
		{
			diseaseData.authLossInfMulti = value;
		}
	}

	/// <summary>
	/// The death-loss group has the same layout as the infected-loss group above, with every member
	/// stored independently.
	/// </summary>
	public override float authLossDead
	{
		get
		{
			return diseaseData.authLossDead;
		}
		set
		{
			diseaseData.authLossDead = value;
		}
	}

	public override float authLossDeadDelay
	{
		get
		{
			return diseaseData.authLossDeadDelay;
		}
		set
		{
			diseaseData.authLossDeadDelay = value;
		}
	}

	public override float authLossDeadHighest
	{
		get
		{
			return diseaseData.authLossDeadHighest;
		}
		set
		{
			diseaseData.authLossDeadHighest = value;
		}
	}

	public override float authLossDeadActual
	{
		get
		{
			return diseaseData.authLossDeadActual;
		}
		set
		{
			diseaseData.authLossDeadActual = value;
		}
	}

	public override float authLossDeadPermanencePerc
	{
		get
		{
			return diseaseData.authLossDeadPermanencePerc;
		}
		set
		{
			diseaseData.authLossDeadPermanencePerc = value;
		}
	}

	/// <summary>
	/// Like the infected-loss yesterday value, this is never filled automatically from
	/// authLossDead.
	/// </summary>
	public override float authLossDeadYesterday
	{
		get
		{
			return diseaseData.authLossDeadYesterday;
		}
		set
		{
			diseaseData.authLossDeadYesterday = value;
		}
	}

	public override float authLossDeadMulti
	{
		get
		{
			return diseaseData.authLossDeadMulti;
		}
		set
		{
			diseaseData.authLossDeadMulti = value;
		}
	}

	public override float authLossSpread
	{
		get
		{
			return diseaseData.authLossSpread;
		}
		set
		{
			diseaseData.authLossSpread = value;
		}
	}

	/// <summary>
	/// The spread-loss yesterday value is kept apart from authLossSpread, with no copying between
	/// them.
	/// </summary>
	public override float authLossSpreadYesterday
	{
		get
		{
			return diseaseData.authLossSpreadYesterday;
		}
		set
		{
			diseaseData.authLossSpreadYesterday = value;
		}
	}

	public override float authLossCompliance
	{
		get
		{
			return diseaseData.authLossCompliance;
		}
		set
		{
			diseaseData.authLossCompliance = value;
		}
	}

	public override float authLossComplianceMulti
	{
		get
		{
			return diseaseData.authLossComplianceMulti;
		}
		set
		{
			diseaseData.authLossComplianceMulti = value;
		}
	}

	/// <summary>
	/// The censorship amount and its timer are separate; setting the timer to 0 does not clear
	/// authCensorship.
	/// </summary>
	public override float authCensorship
	{
		get
		{
			return diseaseData.authCensorship;
		}
		set
		{
			diseaseData.authCensorship = value;
		}
	}

	public override float authCensorshipTimer
	{
		get
		{
			return diseaseData.authCensorshipTimer;
		}
		set
		{
			diseaseData.authCensorshipTimer = value;
		}
	}

	public override float authSpreadMod
	{
		get
		{
			return diseaseData.authSpreadMod;
		}
		set
		{
			diseaseData.authSpreadMod = value;
		}
	}

	/// <summary>
	/// An int count stored as given; it is not decremented here.
	/// </summary>
	public override int authFreezeCount
	{
		get
		{
			return diseaseData.authFreezeCount;
		}
		set
		{
			diseaseData.authFreezeCount = value;
		}
	}

	public override float authWinMin
	{
		get
		{
			return diseaseData.authWinMin;
		}
		set
		{
			diseaseData.authWinMin = value;
		}
	}

	/// <summary>
	/// An int number of days; the setter cannot hold fractional days.
	/// </summary>
	public override int authLossDaysToTrack
	{
		get
		{
			return diseaseData.authLossDaysToTrack;
		}
		set
		{
			diseaseData.authLossDaysToTrack = value;
		}
	}

	public override float complianceReturnPerc
	{
		get
		{
			return diseaseData.complianceReturnPerc;
		}
		set
		{
			diseaseData.complianceReturnPerc = value;
		}
	}

	/// <summary>
	/// The counts and the percentages below are separate members: setting globalBorderClosedNum to
	/// 10 does not recompute globalBorderClosedPerc.
	/// </summary>
	public override int globalBorderClosedNum
	{
		get
		{
			return diseaseData.globalBorderClosedNum;
		}
		set
		{
			diseaseData.globalBorderClosedNum = value;
		}
	}

	public override int globalAirportClosedNum
	{
		get
		{
			return diseaseData.globalAirportClosedNum;
		}
		set
		{
			diseaseData.globalAirportClosedNum = value;
		}
	}

	public override int globalPortClosedNum
	{
		get
		{
			return diseaseData.globalPortClosedNum;
		}
		set
		{
			diseaseData.globalPortClosedNum = value;
		}
	}

	/// <summary>
	/// These percentages are not derived from the closed counts above and are not clamped to any
	/// range.
	/// </summary>
	public override float globalBorderClosedPerc
	{
		get
		{
			return diseaseData.globalBorderClosedPerc;
		}
		set
		{
			diseaseData.globalBorderClosedPerc = value;
		}
	}

	public override float globalAirportClosedPerc
	{
		get
		{
			return diseaseData.globalAirportClosedPerc;
		}
		set
		{
			diseaseData.globalAirportClosedPerc = value;
		}
	}

	public override float globalPortClosedPerc
	{
		get
		{
			return diseaseData.globalPortClosedPerc;
		}
		set
		{
			diseaseData.globalPortClosedPerc = value;
		}
	}

	public override int infectedCountriesIntel
	{
		get
		{
			return diseaseData.infectedCountriesIntel;
		}
		set
		{
			diseaseData.infectedCountriesIntel = value;
		}
	}

	/// <summary>
	/// A plain float stored without bounds.
	/// </summary>
	public override float diseaseDNAComplexity
	{
		get
		{
			return diseaseData.diseaseDNAComplexity;
		}
		set
		{
			diseaseData.diseaseDNAComplexity = value;
		}
	}

	public override float globalVaccineSpeed
	{
		get
		{
			return diseaseData.globalVaccineSpeed;
		}
		set
		{
			diseaseData.globalVaccineSpeed = value;
		}
	}

	/// <summary>
	/// bonusLethality is separate from baseLethality above; writing the bonus does not change the
	/// base.
	/// </summary>
	public override float bonusLethality
	{
		get
		{
			return diseaseData.bonusLethality;
		}
		set
		{
			diseaseData.bonusLethality = value;
		}
	}

	public override float scoreDeadImpactMulti
	{
		get
		{
			return diseaseData.scoreDeadImpactMulti;
		}
		set
		{
			diseaseData.scoreDeadImpactMulti = value;
		}
	}

	/// <summary>
	/// A float counter, so fractional steps such as 0.5 accumulate without rounding.
	/// </summary>
	public override float narrativeEventCounter
	{
		get
		{
			return diseaseData.narrativeEventCounter;
		}
		set
		{
			diseaseData.narrativeEventCounter = value;
		}
	}

	public override float narrativeEventGap
	{
		get
		{
			return diseaseData.narrativeEventGap;
		}
		set
		{
			diseaseData.narrativeEventGap = value;
		}
	}

	/// <summary>
	/// The bioweapon strength, impact and gain values are separate floats, with no link kept
	/// between them.
	/// </summary>
	public override float cureBioweaponStrengthMod
	{
		get
		{
			return diseaseData.cureBioweaponStrengthMod;
		}
		set
		{
			diseaseData.cureBioweaponStrengthMod = value;
		}
	}

	public override float cureBioweaponImpact
	{
		get
		{
			return diseaseData.cureBioweaponImpact;
		}
		set
		{
			diseaseData.cureBioweaponImpact = value;
		}
	}

	public override float bioweaponLethalityGain
	{
		get
		{
			return diseaseData.bioweaponLethalityGain;
		}
		set
		{
			diseaseData.bioweaponLethalityGain = value;
		}
	}

	public override float bioweaponInfectivityGain
	{
		get
		{
			return diseaseData.bioweaponInfectivityGain;
		}
		set
		{
			diseaseData.bioweaponInfectivityGain = value;
		}
	}

	/// <summary>
	/// Whole months only, because the property is an int.
	/// </summary>
	public override int prionIncubationMonths
	{
		get
		{
			return diseaseData.prionIncubationMonths;
		}
		set
		{
			diseaseData.prionIncubationMonths = value;
		}
	}

	/// <summary>
	/// Both prion multipliers are stored as given; a multiplier of 0 is not replaced with 1.
	/// </summary>
	public override float prionVaccineSpeedMulti
	{
		get
		{
			return diseaseData.prionVaccineSpeedMulti;
		}
		set
		{
			diseaseData.prionVaccineSpeedMulti = value;
		}
	}

	public override float prionInfectedThresholdMulti
	{
		get
		{
			return diseaseData.prionInfectedThresholdMulti;
		}
		set
		{
			diseaseData.prionInfectedThresholdMulti = value;
		}
	}

	/// <summary>
	/// Not compared with preSimulate; lowering preSimMAX does not reduce a preSimulate value
	/// already stored.
	/// </summary>
	public override int preSimMAX
	{
		get
		{
			return diseaseData.preSimMAX;
		}
		set
		{
			diseaseData.preSimMAX = value;
		}
	}

	/// <summary>
	/// The pause and end timers are independent ints.
	/// </summary>
	public override int nanovirusPauseTimer
	{
		get
		{
			return diseaseData.nanovirusPauseTimer;
		}
		set
		{
			diseaseData.nanovirusPauseTimer = value;
		}
	}

	public override int nanovirusEndTimer
	{
		get
		{
			return diseaseData.nanovirusEndTimer;
		}
		set
		{
			diseaseData.nanovirusEndTimer = value;
		}
	}

	/// <summary>
	/// The heat and cold flags are independent, so both can be true or both false.
	/// </summary>
	public override bool nanovirusHeatWeak
	{
		get
		{
			return diseaseData.nanovirusHeatWeak;
		}
		set
		{
			diseaseData.nanovirusHeatWeak = value;
		}
	}

	public override bool nanovirusColdWeak
	{
		get
		{
			return diseaseData.nanovirusColdWeak;
		}
		set
		{
			diseaseData.nanovirusColdWeak = value;
		}
	}

	/// <summary>
	/// isNanovirus, isFungus and isPrion are separate flags; setting one does not clear the others.
	/// </summary>
	public override bool isNanovirus
	{
		get
		{
			return diseaseData.isNanovirus;
		}
		set
		{
			diseaseData.isNanovirus = value;
		}
	}

	public override bool isFungus
	{
		get
		{
			return diseaseData.isFungus;
		}
		set
		{
			diseaseData.isFungus = value;
		}
	}

	public override bool isPrion
	{
		get
		{
			return diseaseData.isPrion;
		}
		set
		{
			diseaseData.isPrion = value;
		}
	}

	/// <summary>
	/// The bloom amount, spore multiplier and release count are each stored apart from the others.
	/// </summary>
	public override float fungusBloom
	{
		get
		{
			return diseaseData.fungusBloom;
		}
		set
		{
			diseaseData.fungusBloom = value;
		}
	}

	public override float fungusSporeMulti
	{
		get
		{
			return diseaseData.fungusSporeMulti;
		}
		set
		{
			diseaseData.fungusSporeMulti = value;
		}
	}

	public override int fungusSporesReleased
	{
		get
		{
			return diseaseData.fungusSporesReleased;
		}
		set
		{
			diseaseData.fungusSporesReleased = value;
		}
	}

	/// <summary>
	/// Upper, lower and threshold are not ordered by the setters; lower 0.8 with upper 0.2 is
	/// stored exactly as written.
	/// </summary>
	public override float localPopUpper
	{
		get
		{
			return diseaseData.localPopUpper;
		}
		set
		{
			diseaseData.localPopUpper = value;
		}
	}

	public override float localPopLower
	{
		get
		{
			return diseaseData.localPopLower;
		}
		set
		{
			diseaseData.localPopLower = value;
		}
	}

	public override float localPopThreshold
	{
		get
		{
			return diseaseData.localPopThreshold;
		}
		set
		{
			diseaseData.localPopThreshold = value;
		}
	}

	/// <summary>
	/// The national thresholds follow the same pattern as the local ones, with no ordering
	/// enforced.
	/// </summary>
	public override float nationalPopUpper
	{
		get
		{
			return diseaseData.nationalPopUpper;
		}
		set
		{
			diseaseData.nationalPopUpper = value;
		}
	}

	public override float nationalPopLower
	{
		get
		{
			return diseaseData.nationalPopLower;
		}
		set
		{
			diseaseData.nationalPopLower = value;
		}
	}

	public override float nationalPopThreshold
	{
		get
		{
			return diseaseData.nationalPopThreshold;
		}
		set
		{
			diseaseData.nationalPopThreshold = value;
		}
	}

	/// <summary>
	/// The bar scales are stored apart from the visual values above.
	/// </summary>
	public override float reproductionBarScale
	{
		get
		{
			return diseaseData.reproductionBarScale;
		}
		set
		{
			diseaseData.reproductionBarScale = value;
		}
	}

	public override float mortalityBarScale
	{
		get
		{
			return diseaseData.mortalityBarScale;
		}
		set
		{
			diseaseData.mortalityBarScale = value;
		}
	}

	/// <summary>
	/// An int multiplier, so only whole multiples can be stored.
	/// </summary>
	public override int diseaseLengthMulti
	{
		get
		{
			return diseaseData.diseaseLengthMulti;
		}
		set
		{
			diseaseData.diseaseLengthMulti = value;
		}
	}

	public override float publicOrderAuthorityLossMod
	{
		get
		{
			return diseaseData.publicOrderAuthorityLossMod;
		}
		set
		{
			diseaseData.publicOrderAuthorityLossMod = value;
		}
	}

	/// <summary>
	/// The averages are stored as given and are not recomputed from country data here.
	/// </summary>
	public override float averageCountryInfectedPerc
	{
		get
		{
			return diseaseData.averageCountryInfectedPerc;
		}
		set
		{
			diseaseData.averageCountryInfectedPerc = value;
		}
	}

	public override float averageCountryDeadPerc
	{
		get
		{
			return diseaseData.averageCountryDeadPerc;
		}
		set
		{
			diseaseData.averageCountryDeadPerc = value;
		}
	}

	public override float maxAuthLossPerCountry
	{
		get
		{
			return diseaseData.maxAuthLossPerCountry;
		}
		set
		{
			diseaseData.maxAuthLossPerCountry = value;
		}
	}

	/// <summary>
	/// The setter replaces the whole stored enum value; nothing is merged, so keeping existing bits
	/// means reading, combining and writing back.
	/// </summary>
	public override Disease.EGenericDiseaseFlag genericFlags
	{
		get
		{
			return diseaseData.genericFlags;
		}
		set
		{
			diseaseData.genericFlags = value;
		}
	}

	/// <summary>
	/// Stored without checking that the value is a named scenario.
	/// </summary>
	public override Disease.ECureScenario cureScenario
	{
		get
		{
			return diseaseData.cureScenario;
		}
		set
		{
			diseaseData.cureScenario = value;
		}
	}

	/// <summary>
	/// A single flag stored as given.
	/// </summary>
	public override bool isFrozenVirus
	{
		get
		{
			return diseaseData.isFrozenVirus;
		}
		set
		{
			diseaseData.isFrozenVirus = value;
		}
	}

    /// <summary>
    /// Stored as an int, exactly as assigned.
    /// </summary>
    public override int hasTeamExpansionUpdated
    {
        get
        {
            return diseaseData.hasTeamExpansionUpdated;
        }
        set
        {
            diseaseData.hasTeamExpansionUpdated = value;
        }
    }

    /// <summary>
    /// An int counter that changes only when a caller writes it.
    /// </summary>
    public override int drillZeroCounter
    {
        get
        {
            return diseaseData.drillZeroCounter;
        }
        set
        {
            diseaseData.drillZeroCounter = value;
        }
    }

}
