/* PlagueExternalMP: the versus simulation (see PlagueExternalMP.h for the calls).
 *
 * The model, one day per disease:
 * - A country's people are healthy, dead, or infected. Each infected person is controlled by one
 *   disease (its _controlledInfected); the other disease may carry them too, uncontrolled (its
 *   uncontrolledInfected, never more than the first controls).
 * - Spread: each infected person of a disease (controlled or not) infects BASE_SPREAD_RATE plus
 *   SPREAD_PER_INFECTIOUSNESS per point of infectiousness (global, local, the government's, the
 *   gems' and the abilities', times the gems' multiplier) people a day, scaled by how well the
 *   disease suits the country's climate, wealth and density (within the gems' local condition
 *   range when one is set). Of those, the healthy share become its own (controlled); the share the
 *   other disease controls and this one does not carry yet become its uncontrolled infections,
 *   times 1 + its uncontrolledAttackBias.
 * - Competition: people carried by both go over to the stronger disease (infectiousness plus
 *   severity plus lethality here): TAKEOVER_RATE of the stronger one's uncontrolled a day, times
 *   its lead over the two strengths' sum, become its controlled and the other's uncontrolled.
 * - Deaths: each point of lethality kills DEATHS_PER_LETHALITY of the disease's controlled a day
 *   (LAST_DEATHS_FACTOR times as many once nobody healthy is left), and attacks the people it
 *   shares at the same rate (the game's lethal attack kills the shared part of it).
 * - The world notices a disease once it has killed, once a quarter of the world carries it, or once
 *   severity times that share reaches 0.5. Its priority then follows the infected share weighted by
 *   severity and, as its dead priority, the killed share; awareness climbs with both. Countries
 *   research each noticed disease's cure: RESEARCH_PER_BUDGET points a day per point of medical
 *   budget, times their allocation (a quarter, rising with the country's priority, and shifted
 *   by the game's researchFocusMod towards the disease the world fears more), the share alive and
 *   public order. Research meets the requirement (cureRequirementBase times cureBaseMultiplier)
 *   and the cure is out: it rolls out over about a month in each country, stops that disease's
 *   spread and cures CURE_RATE of its infected a day at full rollout (people carried by both are
 *   left to the other disease).
 * - The government answers the highest priority of the diseases in its country: it cuts
 *   infectiousness and lethality and closes airports, ports and borders as in single player.
 * - Land: the disease crosses a border with the chance of the neighbour's infected share of its
 *   living, raised by land transmission; a closed border stops it unless the disease has the
 *   closed borders trait.
 * - DNA: INFECTED_DNA_FOR_WORLD for infecting the whole world and CORPSE_DNA_FOR_WORLD (more with
 *   corpseIncomeMultiplier) for killing it, paid in whole points as the day's changes add up.
 * Fractions of a person are left to the game's transfer, which keeps them for the next day. */
#include <math.h>
#include <stdint.h>
#include "PlagueExternalMP.h"

/* The version the game logs at start (MPPluginManager). */
#define HANDSHAKE 140

#define BASE_SPREAD_RATE 0.1
#define SPREAD_PER_INFECTIOUSNESS 0.02
#define DEATHS_PER_LETHALITY 0.002
#define LAST_DEATHS_FACTOR 50.0
#define TAKEOVER_RATE 0.2
#define CURE_RATE 0.1
#define CURE_ROLLOUT_DAYS 30.0
#define RESEARCH_PER_BUDGET 1000.0
#define BASE_RESEARCH_ALLOCATION 0.25

#define NOTICE_INFECTED_SHARE 0.25
#define NOTICE_SEVERE_SHARE 0.5
#define FULL_ALARM_SEVERITY 20.0
#define DEAD_PRIORITY_WEIGHT 400.0

#define GOV_INFECTIOUSNESS_CUT 4.0
#define GOV_LETHALITY_CUT 2.0
#define AIRPORT_CLOSE_PRIORITY 50.0
#define PORT_CLOSE_PRIORITY 60.0
#define BORDER_CLOSE_PRIORITY 70.0
#define CLOSED_BORDER_SPREAD 0.25

#define INFECTED_DNA_FOR_WORLD 60.0
#define CORPSE_DNA_FOR_WORLD 30.0

PE_EXPORT int GetHandshake(void)
{
	return HANDSHAKE;
}

/* The other disease's record of the same country, from the registered tables; NULL when there is
 * none (a single disease, or records the game has not registered). */
static MPLocalDiseaseData *OtherLocalDisease(const MPLocalDiseaseData *ld)
{
	int i;
	for (i = 0; i < diseaseCount; i++)
	{
		long index = (long)i * countryCount + ld->countryNumber;
		if (i != ld->diseaseID && ld->countryNumber >= 0 && ld->countryNumber < countryCount && index < localDiseaseCount && localDiseases[index] != NULL)
		{
			return localDiseases[index];
		}
	}
	return NULL;
}

static MPDiseaseData *DiseaseOf(const MPLocalDiseaseData *ld)
{
	return ld->diseaseID >= 0 && ld->diseaseID < diseaseCount ? diseases[ld->diseaseID] : NULL;
}

/* A random number from 0 to 1. */
double RandUnit(void)
{
	if (doubleRandFunction != NULL)
	{
		return doubleRandFunction(0.0, 1.0);
	}
	Log("no random function set (SetDoubleRandFunction)");
	return 0.5;
}

/* Moves people of the disease through the game (TransferPopulation); returns how many moved. */
static double Transfer(const MPLocalDiseaseData *ld, double number, int from, int to)
{
	if (!(number > 0.0))
	{
		return 0.0;
	}
	if (transferPopulationFunction == NULL)
	{
		Log("no transfer function set (SetTransferPopulationFunction)");
		return 0.0;
	}
	return number - transferPopulationFunction(ld->countryNumber, number, from, ld->diseaseID, to);
}

int64_t Alive(const MPCountryData *c)
{
	return c->healthyPopulation + c->totalInfected + c->totalZombie;
}

/* The gems' multiplier: 1 when none is set. */
static double GemMultiplier(double multiplier)
{
	return multiplier > 0.0 ? multiplier : 1.0;
}

static double Infectiousness(const MPDiseaseData *d, const MPLocalDiseaseData *ld, const MPCountryData *c)
{
	return Max(0.0, d->globalInfectiousness + ld->localInfectiousness + c->govLocalInfectiousness + ld->gemBonusInfectivity + ld->diseaseSpecificLocalInfectiousness) * GemMultiplier(ld->gemBonusInfectivityMultiplier);
}

static double Severity(const MPDiseaseData *d, const MPLocalDiseaseData *ld, const MPCountryData *c)
{
	return Max(0.0, d->globalSeverity + ld->localSeverity + c->govLocalSeverity + ld->gemBonusSeverity) * GemMultiplier(ld->gemBonusSeverityMultiplier);
}

static double Lethality(const MPDiseaseData *d, const MPLocalDiseaseData *ld, const MPCountryData *c)
{
	return Max(0.0, d->globalLethality + ld->localLethality + c->govLocalLethality + ld->gemBonusLethality + ld->diseaseSpecificLocalLethality) * GemMultiplier(ld->gemBonusLethalityMultiplier);
}

/* The disease's suitability to the country, kept within the gems' local condition range when one
 * is set, at least 0.1. */
static double LocalSuitability(const MPDiseaseData *d, const MPLocalDiseaseData *ld, const MPCountryData *c)
{
	double suitability = Suitability(d, c);
	if (ld->gemBonusLocalConditionMultiplierMin > 0.0)
	{
		suitability = Max(suitability, ld->gemBonusLocalConditionMultiplierMin);
	}
	if (ld->gemBonusLocalConditionMultiplierMax > 0.0 && suitability > ld->gemBonusLocalConditionMultiplierMax)
	{
		suitability = ld->gemBonusLocalConditionMultiplierMax;
	}
	return Max(0.1, suitability);
}

PE_EXPORT void DiseaseInitialise(MPDiseaseData *d)
{
	if (d->cureBaseMultiplier <= 0.0)
	{
		d->cureBaseMultiplier = 1.0;
	}
	if (d->daysToGameWin <= 0)
	{
		d->daysToGameWin = INT32_MAX;
	}
	d->cureRequirements = d->cureRequirementBase * d->cureBaseMultiplier;
	d->_ep2 = d->_evoPoints;
	d->_t2 = d->_turnNumber;
}

PE_EXPORT int GetGeneticDriftCost(MPDiseaseData *d, int cost)
{
	double price;
	if (d == NULL)
	{
		return cost;
	}
	price = cost + cost * Clamp(d->geneticDrift, 0.0, Max(0.0, d->geneticDriftMax));
	return price > 0.0 ? (int)floor(price + 0.5) : 0;
}

PE_EXPORT void DiseaseUpdate(MPDiseaseData *d, int64_t totalPop)
{
	double alarm;
	(void)totalPop;
	CapGlobals(d);
	/* The countries add today's research in their first pass. */
	d->globalCureResearchThisTurn = 0.0;
	/* The other player's traits change the multiplier during the game. */
	d->cureRequirements = d->cureRequirementBase * (d->cureBaseMultiplier > 0.0 ? d->cureBaseMultiplier : 1.0);
	if (!d->_diseaseNoticed && (d->totalKilled > 0 || d->globalInfectedPercent >= NOTICE_INFECTED_SHARE || d->globalSeverity * d->globalInfectedPercent >= NOTICE_SEVERE_SHARE))
	{
		d->_diseaseNoticed = 1;
	}
	if (!d->_diseaseNoticed)
	{
		d->globalPriority = 0.0;
		d->globalDeadPriority = 0.0;
		return;
	}
	alarm = Clamp(d->globalSeverity / FULL_ALARM_SEVERITY, 0.0, 1.0);
	d->globalPriority = Clamp(100.0 * d->globalInfectedPercent * alarm + d->bonusPriority, 0.0, 100.0);
	d->globalDeadPriority = Clamp(DEAD_PRIORITY_WEIGHT * d->globalKilledPercent, 0.0, 100.0);
	d->globalAwareness = Clamp(d->globalAwareness + 1.0 + (d->globalPriority + d->globalDeadPriority) / 10.0, 0.0, 100.0);
}

static void UpdateFigures(MPLocalDiseaseData *ld, const MPCountryData *c)
{
	int64_t all = AllInfected(ld);
	double original = (double)c->originalPopulation;
	ld->originalPopulation = c->originalPopulation;
	ld->uninfectedPopulation = c->healthyPopulation + c->totalInfected - all > 0 ? c->healthyPopulation + c->totalInfected - all : 0;
	ld->localInfectedPercent = InfectedShare(ld, c);
	if (original > 0.0)
	{
		ld->infectedPercent = all / original;
		ld->deadPercent = ld->killedPopulation / original;
		ld->zombiePercent = ld->zombie / original;
	}
}

/* Priority here, the government's answer and the cure research of the day. */
static void UpdateResponse(MPDiseaseData *d, MPLocalDiseaseData *ld, MPCountryData *c)
{
	double before = ld->localPriority;
	double alarm, priority, share, shift, target, allocation, alive;
	if (!d->_diseaseNoticed)
	{
		ld->localPriority = 0.0;
		ld->localCureResearch = 0.0;
	}
	else
	{
		alarm = Clamp(Severity(d, ld, c) / FULL_ALARM_SEVERITY, 0.0, 1.0);
		priority = Clamp(Max(100.0 * ld->infectedPercent * alarm + DEAD_PRIORITY_WEIGHT * ld->deadPercent + ld->localBonusPriority, 0.5 * (d->globalPriority + d->globalDeadPriority)), 0.0, 100.0);
		ld->localPriority = priority;
		share = priority / 100.0;
		if (c->_govActionsAllowed)
		{
			/* Measures taken for either disease stay. */
			double infectiousnessCut = -GOV_INFECTIOUSNESS_CUT * share * (c->_wealthy ? 1.5 : (c->_poverty ? 0.5 : 1.0));
			double lethalityCut = -GOV_LETHALITY_CUT * share * MedicalBudgetShare(c);
			if (infectiousnessCut < c->govLocalInfectiousness)
			{
				c->govLocalInfectiousness = infectiousnessCut;
			}
			if (lethalityCut < c->govLocalLethality)
			{
				c->govLocalLethality = lethalityCut;
			}
			shift = c->_wealthy ? -10.0 : (c->_poverty ? 10.0 : 0.0);
			if (Crossed(before, priority, AIRPORT_CLOSE_PRIORITY + shift))
			{
				c->_airportStatus = 0;
			}
			if (Crossed(before, priority, PORT_CLOSE_PRIORITY + shift))
			{
				c->_portStatus = 0;
			}
			if (Crossed(before, priority, BORDER_CLOSE_PRIORITY + shift))
			{
				c->_borderStatus = 0;
			}
		}
		if (d->_cureFlag || c->originalPopulation <= 0)
		{
			ld->localCureResearch = 0.0;
		}
		else
		{
			/* The allocation only grows (a benign mimic adds to it too). */
			target = BASE_RESEARCH_ALLOCATION + (1.0 - BASE_RESEARCH_ALLOCATION) * share;
			if (ld->cureResearchAllocation < target)
			{
				ld->cureResearchAllocation = target;
			}
			allocation = Clamp(ld->cureResearchAllocation * (1.0 + d->researchFocusMod), 0.0, 1.0);
			alive = Clamp((double)Alive(c) / (double)c->originalPopulation, 0.0, 1.0);
			ld->localCureResearch = Max(0.0, c->medicalBudget) * RESEARCH_PER_BUDGET * allocation * alive * Clamp(c->publicOrder, 0.0, 1.0);
		}
	}
	/* A benign mimic hides the disease from research, or turns research on the other one. */
	if (benignMimicFunction != NULL)
	{
		benignMimicFunction(ld->countryNumber, ld->diseaseID);
	}
	d->globalCureResearchThisTurn += ld->localCureResearch;
}

PE_EXPORT void LocalDiseaseUpdate(MPLocalDiseaseData *ld, MPCountryData *c, MPDiseaseData *d)
{
	MPLocalDiseaseData *other = OtherLocalDisease(ld);
	int64_t all = AllInfected(ld);
	int64_t alive = Alive(c);
	double rollout, rate, deathRate;
	ld->H2I = 0.0;
	ld->I2D = 0.0;
	if (all > 0 && alive > 0)
	{
		if (d->_cureFlag)
		{
			ld->cureRollout = Clamp(ld->cureRollout + (1.0 + MedicalBudgetShare(c)) / CURE_ROLLOUT_DAYS, 0.0, 1.0);
		}
		rollout = Clamp(ld->cureRollout, 0.0, 1.0);
		rate = all * (BASE_SPREAD_RATE + SPREAD_PER_INFECTIOUSNESS * Infectiousness(d, ld, c)) * LocalSuitability(d, ld, c) * DensityFactor(c) * (1.0 - rollout) / (double)alive;

		ld->H2I = Transfer(ld, rate * (double)c->healthyPopulation, MP_POP_HEALTHY, MP_POP_INFECTED);
		if (other != NULL && other->_controlledInfected > ld->uncontrolledInfected)
		{
			int64_t room = other->_controlledInfected - ld->uncontrolledInfected;
			int64_t people = RoundPeople(rate * (double)room * Max(0.0, 1.0 + d->uncontrolledAttackBias));
			ld->uncontrolledInfected += people < room ? people : room;
		}

		deathRate = Clamp(Lethality(d, ld, c) * DEATHS_PER_LETHALITY * (c->healthyPopulation > 0 ? 1.0 : LAST_DEATHS_FACTOR), 0.0, 1.0);
		ld->I2D = Transfer(ld, (double)ld->_controlledInfected * deathRate, MP_POP_INFECTED, MP_POP_DEAD);
		if (ld->uncontrolledInfected > 0 && deathRate > 0.0 && lethalAttackFunction != NULL)
		{
			lethalAttackFunction(ld->countryNumber, (double)AllInfected(ld) * deathRate, ld->diseaseID);
		}
		if (ld->immuneShockCounter > 0 && immuneShockFunction != NULL)
		{
			immuneShockFunction(ld->countryNumber, ld->diseaseID);
		}
	}
	UpdateFigures(ld, c);
	UpdateResponse(d, ld, c);
}

PE_EXPORT void LocalDiseaseUpdateSecond(MPLocalDiseaseData *ld, MPCountryData *c, MPDiseaseData *d)
{
	MPLocalDiseaseData *other = OtherLocalDisease(ld);
	MPDiseaseData *otherDisease = other != NULL ? DiseaseOf(other) : NULL;
	double rollout = Clamp(ld->cureRollout, 0.0, 1.0);
	int64_t people;
	if (other != NULL && otherDisease != NULL && ld->uncontrolledInfected > 0)
	{
		double mine = 1.0 + Infectiousness(d, ld, c) + Severity(d, ld, c) + Lethality(d, ld, c);
		double theirs = 1.0 + Infectiousness(otherDisease, other, c) + Severity(otherDisease, other, c) + Lethality(otherDisease, other, c);
		people = RoundPeople((double)ld->uncontrolledInfected * TAKEOVER_RATE * Max(0.0, mine - theirs) / (mine + theirs));
		if (people > other->_controlledInfected)
		{
			people = other->_controlledInfected;
		}
		ld->uncontrolledInfected -= people;
		ld->_controlledInfected += people;
		other->_controlledInfected -= people;
		other->uncontrolledInfected += people;
	}
	if (rollout > 0.0)
	{
		/* The people the other disease carries too keep it, under its control. */
		int64_t shared = other != NULL ? other->uncontrolledInfected : 0;
		if (shared > ld->_controlledInfected)
		{
			shared = ld->_controlledInfected;
		}
		Transfer(ld, (double)(ld->_controlledInfected - shared) * CURE_RATE * rollout, MP_POP_INFECTED, MP_POP_HEALTHY);
		if (other != NULL)
		{
			people = RoundPeople((double)shared * CURE_RATE * rollout);
			ld->_controlledInfected -= people;
			other->_controlledInfected += people;
			other->uncontrolledInfected -= people;
		}
		people = RoundPeople((double)ld->uncontrolledInfected * CURE_RATE * rollout);
		ld->uncontrolledInfected -= people;
	}
	UpdateFigures(ld, c);
}

/* The day's DNA: infectedPointsPot holds the fraction of a point not yet paid. */
static void PayDna(MPDiseaseData *d, double population)
{
	double dna = Max(0.0, (double)d->infectedThisTurn) / population * INFECTED_DNA_FOR_WORLD + Max(0.0, (double)d->deadThisTurn) / population * CORPSE_DNA_FOR_WORLD * (1.0 + Max(0.0, d->corpseIncomeMultiplier));
	int paid;
	d->infectedPointsPotAll += dna;
	d->infectedPointsPot += dna;
	paid = (int)floor(d->infectedPointsPot);
	if (paid > 0)
	{
		d->infectedPointsPot -= paid;
		d->dnaPointsGained += paid;
		SetEvoPoints(d, d->_evoPoints + paid);
	}
}

PE_EXPORT void DiseasePostLocalUpdate(MPDiseaseData *d, int64_t totalPop, int64_t infectedPop)
{
	double population = totalPop > 0 ? (double)totalPop : 1.0;
	int j;
	if (d->id >= 0 && d->id < diseaseCount && diseases[d->id] == d && (long)(d->id + 1) * countryCount <= localDiseaseCount)
	{
		d->totalInfected = d->totalControlledInfected = d->totalDead = d->totalKilled = d->totalZombie = d->totalHealthy = 0;
		d->infectedThisTurn = d->deadThisTurn = d->zombiesThisTurn = 0;
		d->publicOrderAverage = d->cureResearchAllocationAverage = 0.0;
		for (j = 0; j < countryCount; j++)
		{
			MPLocalDiseaseData *ld = localDiseases[(long)d->id * countryCount + j];
			MPCountryData *c = countries[j];
			int64_t all = AllInfected(ld);
			d->totalInfected += all;
			d->totalControlledInfected += ld->_controlledInfected;
			d->totalKilled += ld->killedPopulation;
			d->totalZombie += ld->zombie;
			d->totalDead += c->deadPopulation;
			d->totalHealthy += c->healthyPopulation;
			d->infectedThisTurn += all - ld->prevInfected;
			d->deadThisTurn += ld->killedPopulation - ld->prevKilled;
			d->zombiesThisTurn += ld->zombie - ld->prevZombie;
			ld->prevInfected = all;
			ld->prevKilled = ld->killedPopulation;
			ld->prevZombie = ld->zombie;
			d->publicOrderAverage += c->publicOrder;
			d->cureResearchAllocationAverage += ld->cureResearchAllocation;
		}
		if (countryCount > 0)
		{
			d->publicOrderAverage /= countryCount;
			d->cureResearchAllocationAverage /= countryCount;
		}
	}
	/* Those alive and free of this disease: the healthy and the other disease's own. */
	d->totalUninfected = d->totalHealthy + infectedPop - d->totalInfected > 0 ? d->totalHealthy + infectedPop - d->totalInfected : 0;
	d->globalInfectedPercent = d->totalInfected / population;
	d->globalDeadPercent = d->totalDead / population;
	d->globalKilledPercent = d->totalKilled / population;
	d->globalZombiePercent = d->totalZombie / population;
	d->globalHealthyPercent = d->totalHealthy / population;
	d->globalUninfectedPercent = d->totalUninfected / population;
	d->globalSeverityPlusLethality = d->globalSeverity + d->globalLethality;

	if (!d->_cureFlag && d->_diseaseNoticed && d->cureRequirements > 0.0)
	{
		d->globalCureResearch += d->globalCureResearchThisTurn * (1.0 - Clamp(d->researchInefficiencyMultiplier, 0.0, 1.0));
		d->cureCompletePercent = Clamp(d->globalCureResearch / d->cureRequirements, 0.0, 1.0);
		if (d->cureCompletePercent >= 1.0)
		{
			d->_cureFlag = 1;
		}
	}
	PayDna(d, population);
}

PE_EXPORT int LandTransfer(MPDiseaseData *d, MPLocalDiseaseData *ld, MPCountryData *c, MPLocalDiseaseData *sourceLd, MPCountryData *sourceC, double landRoutesMult)
{
	double chance;
	int open = c->_borderStatus && sourceC->_borderStatus;
	(void)ld;
	if (Alive(c) <= 0 || (!open && !d->_closedBordersSpreadEnhance))
	{
		return 0;
	}
	chance = InfectedShare(sourceLd, sourceC) * (1.0 + Max(0.0, d->landTransmission)) * landRoutesMult * (d->globalLandRate > 0.0 ? d->globalLandRate : 1.0);
	if (!open)
	{
		chance *= CLOSED_BORDER_SPREAD;
	}
	return Roll(chance);
}

PE_EXPORT double GetPublicOrderEffect(MPLocalDiseaseData *ld)
{
	return 0.5 * ld->infectedPercent + 2.0 * ld->deadPercent + ld->zombiePercent;
}

PE_EXPORT void UpdatePublicOrder(MPCountryData *c, double infectedPublicOrder, double difficultyVariable)
{
	c->publicOrder = Clamp(1.0 - infectedPublicOrder * (1.0 + Max(0.0, difficultyVariable)) + c->govPublicOrder, 0.0, 1.0);
}

PE_EXPORT void DiseaseTest(MPDiseaseData *d)
{
	d->totalInfected += 57000;
	d->totalFlaskEmpty += 666;
	d->infectedCountryCount += 777;
	d->zombiesThisTurn += 93;
	d->hordeWaterSpeed += 0.34f;
	d->nexusMinInfect += 0.123f;
	d->_nexusBonus = 1;
	d->totalControlledInfected += 67;
	d->diseaseType = 8; /* Disease.EDiseaseType.NECROA */
	d->fortDifficultyModifier = 0.5f;
	d->_isScenario = 1;
	d->cheatFlags |= 1 << 1; /* Disease.ECheatType.TURBO */
	d->apeBonusPriorityGlobal += 50;
	d->populationImmunity += 19;
	d->simianNarrativePath += 2;
	d->recomputePathsFlag += 1;
	d->superCureCountryNumber += 1;
}

PE_EXPORT void LocalDiseaseTest(MPLocalDiseaseData *ld)
{
	double *reals[] = {
		&ld->localPriority, &ld->localBonusPriority, &ld->localCureResearch, &ld->cureResearchAllocation,
		&ld->localPriorityCounter, &ld->localInfectiousness, &ld->localSeverity, &ld->localLethality,
		&ld->localCorpseTransmission, &ld->localInfectedPercent, &ld->deadPercent, &ld->infectedPercent,
		&ld->zombiePercent, &ld->infectedPopulationOverride, &ld->deadPopulationOverride, &ld->maxDeadChangePerTurn,
		&ld->H2I, &ld->I2D, &ld->D2Z, &ld->I2Z, &ld->H2Z, &ld->H2D, &ld->Z2D, &ld->D2ZOverride, &ld->I2ZOverride,
		&ld->H2ZOverride, &ld->H2DOverride, &ld->Z2DOverride, &ld->cureRollout, &ld->borderStatusValue, &ld->I2DAdditional,
	};
	double *gems[] = {
		&ld->gemBonusInfectivity, &ld->gemBonusSeverity, &ld->gemBonusLethality, &ld->gemBonusInfectivityMultiplier,
		&ld->gemBonusSeverityMultiplier, &ld->gemBonusLethalityMultiplier, &ld->gemBonusLocalConditionMultiplierMin,
		&ld->gemBonusLocalConditionMultiplierMax,
	};
	static const double gemChanges[] = { 31.01, 31.02, 31.03, 31.04, 31.05, 31.06, 31.07, 31.08 };
	size_t i;
	for (i = 0; i < sizeof(reals) / sizeof(reals[0]); i++)
	{
		*reals[i] *= 2.45f;
	}
	for (i = 0; i < sizeof(gems) / sizeof(gems[0]); i++)
	{
		*gems[i] += gemChanges[i];
	}
	ld->countryNumber += 1024;
	ld->diseaseID += 2048;
	ld->killedPopulation += 1024;
	ld->_controlledInfected += 1024;
	ld->zombie += 1024;
	ld->uncontrolledInfected += 1024;
	ld->prevKilled += 1024;
	ld->prevInfected += 1024;
	ld->prevZombie += 1024;
	ld->prevInfectedApes += 1024;
	ld->turnsSinceBluePlane += 1024;
	ld->_isSuperCureCountry = 0;
	ld->_isNexus = 0;
	ld->originalPopulation += 1024;
	ld->uninfectedPopulation += 1024;
	ld->flaskBroken += 1024;
	ld->flaskResearched += 1024;
	ld->flaskEmpty += 1024;
}

PE_EXPORT void CountryTest(MPCountryData *c)
{
	c->totalZombie /= 10;
	c->battleVictoryCount += 0.1f;
	c->_urban = 0;
	c->publicOrder -= 0.06999f;
	c->_airport = 1;
	c->apeColonyStatus = 2; /* EApeColonyState.APE_COLONY_DESTROYED */
	c->labDailyResearch += 19;
	c->localDanger -= 2;
}
