/* PlagueExternalCoop: the co-op simulation (see PlagueExternalCoop.h for the calls).
 *
 * Two diseases share one world and work against one cure:
 * - Each disease spreads in a country as in single player: its infected (controlled and
 *   uncontrolled) infect BASE_SPREAD_RATE plus SPREAD_PER_INFECTIOUSNESS per point of
 *   infectiousness people a day, scaled by climate, wealth and density and by the share of the
 *   living it has not yet infected. People already controlled by the partner can still catch it:
 *   the game's transfer callback splits the new infections into controlled ones (from the
 *   healthy) and uncontrolled ones (from the partner's infected).
 * - Each point of lethality kills DEATHS_PER_LETHALITY of the disease's infected a day
 *   (LAST_DEATHS_FACTOR times as many once nobody is left to infect); where both diseases share
 *   infected, the lethal attack callback kills among those too. Corpses count for both: the
 *   dead of the whole world pay the disease's DNA in the share it killed.
 * - The world notices a disease once it has killed, once a quarter of the world has it, or once
 *   severity times its infected share reaches 0.5; then its priority follows its infected share
 *   weighted by severity (globalPriority) and its dead share (globalDeadPriority). The
 *   countries research one cure: the game sets researchFocusMod (-0.95 to 1) from the two
 *   diseases' priorities, and a disease gets (1 + researchFocusMod) / 2 of the research against
 *   it. A co-op lab (the game adds 0.5 to the research allocation of its disease in the
 *   country) counts its days. Once a disease's cure is out it rolls out over about a month in
 *   each country and cures CURE_RATE of its infected a day at full rollout.
 * - A country's public order falls with the unrest of its diseases (infected share times
 *   alarm, and the dead), moving PUBLIC_ORDER_STEP of the way a day; its government answers the
 *   highest local priority of the two diseases as in single player.
 * - DNA: INFECTED_DNA_FOR_WORLD for infecting the whole world and CORPSE_DNA_FOR_WORLD for
 *   killing it, paid in whole points, the fraction carried in incomeRemainder. */
#include <math.h>
#include <stdint.h>
#include "PlagueExternalCoop.h"

/* The value GetHandshake answers, logged by the game at start. */
#define COOP_HANDSHAKE 1

#define BASE_SPREAD_RATE 0.1
#define SPREAD_PER_INFECTIOUSNESS 0.02
#define DEATHS_PER_LETHALITY 0.002
#define LAST_DEATHS_FACTOR 50.0
#define CURE_RATE 0.1
#define CURE_ROLLOUT_DAYS 60.0
/* Research points a day per point of medical budget, at full allocation, public order and
 * population. */
#define RESEARCH_PER_BUDGET 2500.0
#define BASE_RESEARCH_ALLOCATION 0.25
#define DEFAULT_CURE_REQUIREMENT 2.5e7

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
#define PUBLIC_ORDER_STEP 0.2

#define INFECTED_DNA_FOR_WORLD 60.0
#define CORPSE_DNA_FOR_WORLD 30.0

PEC_EXPORT int GetHandshake(void)
{
	return COOP_HANDSHAKE;
}

/* The registered local disease of a disease in a country, or NULL. */
static CoopLocalDiseaseData *LocalOf(int diseaseID, int countryNumber)
{
	int index = diseaseID * countryCount + countryNumber;
	if (diseaseID < 0 || countryNumber < 0 || countryNumber >= countryCount || index >= localDiseaseCount)
	{
		return NULL;
	}
	return localDiseases[index];
}

static CoopDiseaseData *DiseaseOf(int diseaseID)
{
	return diseaseID >= 0 && diseaseID < diseaseCount ? diseases[diseaseID] : NULL;
}

/* A random number from 0 to 1, from the game's function; 0.5 (and a warning once) without it. */
double RandUnit(void)
{
	static int warned;
	if (doubleRandFunction != NULL)
	{
		return doubleRandFunction(0.0, 1.0);
	}
	if (!warned)
	{
		warned = 1;
		Log("no random function set (SetDoubleRandFunction)");
	}
	return 0.5;
}

/* Moves people through the game's transfer callback (which keeps the control of the infected);
 * nothing moves without it. */
static void Transfer(const CoopCountryData *c, const CoopDiseaseData *d, double number, int from, int to)
{
	if (number <= 0.0)
	{
		return;
	}
	if (transferPopulationFunction == NULL)
	{
		Log("no transfer function set (SetTransferPopulationFunction)");
		return;
	}
	transferPopulationFunction(c->countryNumber, number, from, d->id, to);
}

/* The country's infected: each infected person is controlled by exactly one disease. */
static int64_t CountryInfected(const CoopCountryData *c)
{
	int64_t infected = 0;
	int i;
	int counted = 0;
	for (i = 0; i < diseaseCount; i++)
	{
		CoopLocalDiseaseData *ld = LocalOf(i, c->countryNumber);
		if (ld != NULL)
		{
			infected += ld->_controlledInfected;
			counted = 1;
		}
	}
	return counted ? infected : c->totalInfected;
}

int64_t Alive(const CoopCountryData *c)
{
	return c->healthyPopulation + CountryInfected(c) + c->totalZombie;
}

/* A gem's multiplier: 1 when unset. */
static double Multiplier(double value)
{
	return value > 0.0 ? value : 1.0;
}

static double Infectiousness(const CoopDiseaseData *d, const CoopLocalDiseaseData *ld, const CoopCountryData *c)
{
	return Max(0.0, (d->globalInfectiousness + ld->localInfectiousness + c->govLocalInfectiousness + ld->diseaseSpecificLocalInfectiousness + ld->gemBonusInfectivity) * Multiplier(ld->gemBonusInfectivityMultiplier));
}

static double Severity(const CoopDiseaseData *d, const CoopLocalDiseaseData *ld, const CoopCountryData *c)
{
	return Max(0.0, (d->globalSeverity + ld->localSeverity + (c != NULL ? c->govLocalSeverity : 0.0) + ld->gemBonusSeverity) * Multiplier(ld->gemBonusSeverityMultiplier));
}

static double Lethality(const CoopDiseaseData *d, const CoopLocalDiseaseData *ld, const CoopCountryData *c)
{
	return Max(0.0, (d->globalLethality + ld->localLethality + c->govLocalLethality + ld->diseaseSpecificLocalLethality + ld->gemBonusLethality) * Multiplier(ld->gemBonusLethalityMultiplier));
}

/* The local figures: people not infected by this disease, the percentages. */
static void UpdateFigures(CoopLocalDiseaseData *ld, const CoopCountryData *c)
{
	int64_t alive = Alive(c);
	int64_t infected = AllInfected(ld);
	double original = (double)c->originalPopulation;
	ld->originalPopulation = c->originalPopulation;
	ld->uninfectedPopulation = alive - c->totalZombie - infected > 0 ? alive - c->totalZombie - infected : 0;
	ld->localInfectedPercent = InfectedShare(ld, c);
	if (original > 0.0)
	{
		ld->infectedPercent = infected / original;
		ld->deadPercent = ld->killedPopulation / original;
		ld->zombiePercent = ld->zombie / original;
	}
	if (c->healthyPopulation > 0)
	{
		ld->healthyImmunePercent = Clamp((double)c->healthyPopulationImmune / (double)c->healthyPopulation, 0.0, 1.0);
		ld->healthySusceptiblePercent = 1.0 - ld->healthyImmunePercent;
	}
}

/* Priority and the research against the disease in the country (the benign mimic callback may
 * then change it). */
static void UpdateResearch(const CoopDiseaseData *d, CoopLocalDiseaseData *ld, const CoopCountryData *c)
{
	double alarm, priority, alive;
	if (!d->_diseaseNoticed || c->originalPopulation <= 0)
	{
		ld->localPriority = 0.0;
		ld->localCureResearch = 0.0;
		return;
	}
	alarm = Clamp(Severity(d, ld, c) / FULL_ALARM_SEVERITY, 0.0, 1.0);
	priority = Clamp(Max(100.0 * ld->infectedPercent * alarm + DEAD_PRIORITY_WEIGHT * ld->deadPercent + ld->localBonusPriority, 0.5 * (d->globalPriority + d->globalDeadPriority)), 0.0, 100.0);
	ld->localPriority = priority;
	/* The allocation only grows with priority; a lab's 0.5 (added by the game) comes on top. */
	if (ld->cureResearchAllocation < BASE_RESEARCH_ALLOCATION + (1.0 - BASE_RESEARCH_ALLOCATION) * priority / 100.0)
	{
		ld->cureResearchAllocation = BASE_RESEARCH_ALLOCATION + (1.0 - BASE_RESEARCH_ALLOCATION) * priority / 100.0;
	}
	if (d->_cureFlag)
	{
		ld->localCureResearch = 0.0;
		return;
	}
	alive = (double)Alive(c) / (double)c->originalPopulation;
	ld->localCureResearch = Max(0.0, c->medicalBudget) * RESEARCH_PER_BUDGET * ld->cureResearchAllocation * Clamp(alive, 0.0, 1.0) * Clamp(c->publicOrder, 0.0, 1.0);
}

/* Whether a local disease of the country other than ld mimics a benign disease. */
static int PartnerMimics(const CoopLocalDiseaseData *ld, const CoopCountryData *c)
{
	int i;
	for (i = 0; i < diseaseCount; i++)
	{
		CoopLocalDiseaseData *other = LocalOf(i, c->countryNumber);
		if (other != NULL && other != ld && other->benignMimicCounter > 0)
		{
			return 1;
		}
	}
	return 0;
}

PEC_EXPORT void LocalDiseaseUpdate(CoopLocalDiseaseData *ld, CoopCountryData *c, CoopDiseaseData *d)
{
	int64_t infected, alive;
	double rollout, uninfectedShare, people, rate;
	if (ld == NULL || c == NULL || d == NULL)
	{
		return;
	}
	UpdateFigures(ld, c);
	UpdateResearch(d, ld, c);
	if (benignMimicFunction != NULL && (ld->benignMimicCounter > 0 || PartnerMimics(ld, c)))
	{
		benignMimicFunction(c->countryNumber, d->id);
	}
	ld->H2I = 0.0;
	ld->I2D = 0.0;
	infected = AllInfected(ld);
	alive = Alive(c);
	if (infected <= 0 || alive <= 0)
	{
		return;
	}
	if (d->_cureFlag)
	{
		ld->cureRollout = Clamp(ld->cureRollout + (1.0 + MedicalBudgetShare(c)) / CURE_ROLLOUT_DAYS, 0.0, 1.0);
	}
	rollout = Clamp(ld->cureRollout, 0.0, 1.0);

	/* Spread among those it has not yet infected, healthy or the partner's. */
	uninfectedShare = (double)ld->uninfectedPopulation / (double)alive;
	people = (double)infected * (BASE_SPREAD_RATE + SPREAD_PER_INFECTIOUSNESS * Infectiousness(d, ld, c)) * Suitability(d, c) * DensityFactor(c) * uninfectedShare * (1.0 - rollout);
	ld->H2I = people;
	Transfer(c, d, people, POP_HEALTHY, POP_INFECTED);

	rate = Clamp(Lethality(d, ld, c) * DEATHS_PER_LETHALITY * (ld->uninfectedPopulation > 0 ? 1.0 : LAST_DEATHS_FACTOR), 0.0, 1.0);
	infected = AllInfected(ld);
	people = (double)infected * rate;
	ld->I2D = people + ld->I2DAdditional;
	Transfer(c, d, people, POP_INFECTED, POP_DEAD);
	/* Where both diseases infect the same people, the shared infected die of both. */
	if (lethalAttackFunction != NULL && people > 0.0 && ld->uncontrolledInfected > 0)
	{
		lethalAttackFunction(c->countryNumber, people, d->id);
	}
	if (immuneShockFunction != NULL && ld->immuneShockCounter > 0)
	{
		immuneShockFunction(c->countryNumber, d->id);
	}

	if (rollout > 0.0)
	{
		Transfer(c, d, (double)AllInfected(ld) * CURE_RATE * rollout, POP_INFECTED, POP_HEALTHY);
	}
	UpdateFigures(ld, c);
}

PEC_EXPORT void LocalDiseaseUpdateSecond(CoopLocalDiseaseData *ld, CoopCountryData *c, CoopDiseaseData *d)
{
	if (ld == NULL || c == NULL || d == NULL)
	{
		return;
	}
	UpdateFigures(ld, c);
	if (ld->coopLabLocalCounter > 0 && c->coopLabStatus == 1 && c->coopLabDiseaseId == d->id)
	{
		ld->coopLabDaysActive++;
	}
}

PEC_EXPORT void DiseaseInitialise(CoopDiseaseData *d)
{
	if (d->cureBaseMultiplier <= 0.0)
	{
		d->cureBaseMultiplier = 1.0;
	}
	if (d->cureRequirementBase <= 0.0)
	{
		d->cureRequirementBase = DEFAULT_CURE_REQUIREMENT;
	}
	if (d->daysToGameWin <= 0)
	{
		d->daysToGameWin = INT32_MAX;
	}
	d->cureRequirements = d->cureRequirementBase * d->cureBaseMultiplier;
	d->_ep2 = d->_evoPoints;
	d->_t2 = d->_turnNumber;
}

PEC_EXPORT void DiseaseUpdate(CoopDiseaseData *d, int64_t totalPop)
{
	double alarm;
	(void)totalPop;
	if (d == NULL)
	{
		return;
	}
	CapGlobals(d);
	if (!d->_diseaseNoticed && (d->totalKilled > 0 || d->globalInfectedPercent >= NOTICE_INFECTED_SHARE || d->globalSeverity * d->globalInfectedPercent >= NOTICE_SEVERE_SHARE))
	{
		d->_diseaseNoticed = 1;
	}
	if (d->cureRequirements <= 0.0)
	{
		d->cureRequirements = (d->cureRequirementBase > 0.0 ? d->cureRequirementBase : DEFAULT_CURE_REQUIREMENT) * (d->cureBaseMultiplier > 0.0 ? d->cureBaseMultiplier : 1.0);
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

/* The research of the day against the disease: its share of the one cure's research (see
 * researchFocusMod), less what inefficiency wastes; the cure is out when research meets the
 * requirement. */
static void CureProgress(CoopDiseaseData *d, double research)
{
	double share = Clamp((1.0 + d->researchFocusMod) / 2.0, 0.0, 1.0);
	d->globalCureResearchThisTurn = research * share * (1.0 - Clamp(d->researchInefficiencyMultiplier, 0.0, 1.0));
	if (d->_cureFlag)
	{
		d->cureCompletePercent = 1.0;
		return;
	}
	if (!d->_diseaseNoticed || d->cureRequirements <= 0.0)
	{
		return;
	}
	d->globalCureResearch += d->globalCureResearchThisTurn;
	d->cureCompletePercent = Clamp(d->globalCureResearch / d->cureRequirements, 0.0, 1.0);
	if (d->cureCompletePercent >= 1.0)
	{
		d->_cureFlag = 1;
	}
}

/* The day's DNA, paid in whole points. */
static void PayDna(CoopDiseaseData *d, double population, int64_t controlledOfTotal, int64_t corpsesControlled)
{
	int paid;
	d->infectedIncome = controlledOfTotal > 0 ? (double)d->totalControlledInfected / (double)controlledOfTotal : 0.0;
	d->corpseIncome = corpsesControlled > 0 ? Clamp((double)d->totalKilled / (double)corpsesControlled, 0.0, 1.0) : 0.0;
	d->infectedIncomeTurnDNA = Max(0.0, (double)d->infectedThisTurn) / population * INFECTED_DNA_FOR_WORLD;
	d->corpseIncomeTurnDNA = Max(0.0, (double)d->deadThisTurn) / population * CORPSE_DNA_FOR_WORLD * (1.0 + Max(0.0, d->corpseIncomeMultiplier));
	d->incomeRemainder += d->infectedIncomeTurnDNA + d->corpseIncomeTurnDNA;
	paid = (int)floor(d->incomeRemainder);
	if (paid > 0)
	{
		d->incomeRemainder -= paid;
		d->dnaPointsGained += paid;
		SetEvoPoints(d, d->_evoPoints + paid);
	}
}

PEC_EXPORT void DiseasePostLocalUpdate(CoopDiseaseData *d, int64_t totalPop, int64_t controlledOfTotal, int64_t corpsesControlled)
{
	double population = totalPop > 0 ? (double)totalPop : 1.0;
	double research = 0.0;
	int i;
	if (d == NULL)
	{
		return;
	}
	d->totalInfected = 0;
	d->totalControlledInfected = 0;
	d->totalKilled = 0;
	d->totalZombie = 0;
	d->totalHealthy = 0;
	d->totalUninfected = 0;
	d->infectedThisTurn = 0;
	d->deadThisTurn = 0;
	d->zombiesThisTurn = 0;
	for (i = 0; i < countryCount; i++)
	{
		CoopLocalDiseaseData *ld = LocalOf(d->id, i);
		int64_t infected;
		if (ld == NULL)
		{
			continue;
		}
		infected = AllInfected(ld);
		d->totalInfected += infected;
		d->totalControlledInfected += ld->_controlledInfected;
		d->totalKilled += ld->killedPopulation;
		d->totalZombie += ld->zombie;
		d->totalHealthy += countries[i]->healthyPopulation;
		d->totalUninfected += ld->uninfectedPopulation;
		d->infectedThisTurn += infected - ld->prevInfected;
		d->deadThisTurn += ld->killedPopulation - ld->prevKilled;
		d->zombiesThisTurn += ld->zombie - ld->prevZombie;
		ld->prevInfected = infected;
		ld->prevKilled = ld->killedPopulation;
		ld->prevZombie = ld->zombie;
		research += ld->localCureResearch;
	}
	d->totalDead = corpsesControlled;
	d->globalInfectedPercent = d->totalInfected / population;
	d->globalDeadPercent = d->totalDead / population;
	d->globalKilledPercent = d->totalKilled / population;
	d->globalZombiePercent = d->totalZombie / population;
	d->globalHealthyPercent = d->totalHealthy / population;
	d->globalUninfectedPercent = d->totalUninfected / population;
	d->globalSeverityPlusLethality = d->globalSeverity + d->globalLethality;
	CureProgress(d, research);
	PayDna(d, population, controlledOfTotal, corpsesControlled);
}

PEC_EXPORT double GetPublicOrderEffect(CoopLocalDiseaseData *ld)
{
	CoopDiseaseData *d;
	double alarm = 1.0;
	if (ld == NULL)
	{
		return 0.0;
	}
	d = DiseaseOf(ld->diseaseID);
	if (d != NULL)
	{
		alarm = Clamp(Severity(d, ld, NULL) / FULL_ALARM_SEVERITY, 0.0, 1.0);
	}
	return 0.5 * ld->infectedPercent * alarm + 2.0 * ld->deadPercent;
}

PEC_EXPORT void UpdatePublicOrder(CoopCountryData *c, double infectedPublicOrder, double difficultyVariable)
{
	double target, priority = 0.0, share, shift;
	int i;
	if (c == NULL)
	{
		return;
	}
	target = Clamp(1.0 - infectedPublicOrder * (difficultyVariable > 0.0 ? difficultyVariable : 1.0) - c->zombiePercent + c->govPublicOrder, 0.0, 1.0);
	if (c->_isDestroyed || Alive(c) <= 0)
	{
		target = 0.0;
	}
	c->publicOrder = Clamp(c->publicOrder + (target - c->publicOrder) * PUBLIC_ORDER_STEP, 0.0, 1.0);

	/* The government answers the higher priority of the two diseases here. */
	for (i = 0; i < diseaseCount; i++)
	{
		CoopLocalDiseaseData *ld = LocalOf(i, c->countryNumber);
		if (ld != NULL && ld->localPriority > priority)
		{
			priority = ld->localPriority;
		}
	}
	if (!c->_govActionsAllowed)
	{
		return;
	}
	share = priority / 100.0;
	c->govLocalInfectiousness = -GOV_INFECTIOUSNESS_CUT * share * (c->_wealthy ? 1.5 : (c->_poverty ? 0.5 : 1.0));
	c->govLocalLethality = -GOV_LETHALITY_CUT * share * MedicalBudgetShare(c);
	shift = c->_wealthy ? -10.0 : (c->_poverty ? 10.0 : 0.0);
	if (Crossed(c->localDanger, priority, AIRPORT_CLOSE_PRIORITY + shift))
	{
		c->_airportStatus = 0;
	}
	if (Crossed(c->localDanger, priority, PORT_CLOSE_PRIORITY + shift))
	{
		c->_portStatus = 0;
	}
	if (Crossed(c->localDanger, priority, BORDER_CLOSE_PRIORITY + shift))
	{
		c->_borderStatus = 0;
	}
	/* localDanger keeps the priority the government last answered. */
	c->localDanger = priority;
}

PEC_EXPORT int LandTransfer(CoopDiseaseData *d, CoopLocalDiseaseData *ld, CoopCountryData *c, CoopLocalDiseaseData *otherLd, CoopCountryData *otherC, double landRoutesMult)
{
	double chance;
	int open;
	(void)ld;
	if (d == NULL || c == NULL || otherLd == NULL || otherC == NULL)
	{
		return 0;
	}
	open = c->_borderStatus && otherC->_borderStatus;
	if (Alive(c) <= 0 || (!open && !d->_closedBordersSpreadEnhance))
	{
		return 0;
	}
	chance = InfectedShare(otherLd, otherC) * (1.0 + Max(0.0, d->landTransmission)) * landRoutesMult * (d->globalLandRate > 0.0 ? d->globalLandRate : 1.0);
	if (!open)
	{
		chance *= CLOSED_BORDER_SPREAD;
	}
	return Roll(chance);
}

static int RouteTransfer(CoopLocalDiseaseData *fromLd, CoopCountryData *fromC, CoopCountryData *toC, double transmission, double rate)
{
	double share;
	if (fromLd == NULL || fromC == NULL || toC == NULL)
	{
		return 0;
	}
	share = InfectedShare(fromLd, fromC);
	if (share <= 0.0 || Alive(toC) <= 0)
	{
		return 0;
	}
	return Roll(share * (1.0 + Max(0.0, transmission)) * (rate > 0.0 ? rate : 1.0));
}

PEC_EXPORT int AirTransfer(CoopDiseaseData *d, CoopLocalDiseaseData *fromLd, CoopCountryData *fromC, CoopLocalDiseaseData *toLd, CoopCountryData *toC)
{
	(void)toLd;
	return d != NULL && RouteTransfer(fromLd, fromC, toC, d->airTransmission, d->globalAirRate);
}

PEC_EXPORT int SeaTransfer(CoopDiseaseData *d, CoopLocalDiseaseData *fromLd, CoopCountryData *fromC, CoopLocalDiseaseData *toLd, CoopCountryData *toC)
{
	(void)toLd;
	return d != NULL && RouteTransfer(fromLd, fromC, toC, d->seaTransmission, d->globalSeaRate);
}

PEC_EXPORT int GetGeneticDriftCost(CoopDiseaseData *d, int cost)
{
	double price = cost + cost * Clamp(d->geneticDrift, 0.0, Max(0.0, d->geneticDriftMax));
	return price > 0.0 ? (int)floor(price + 0.5) : 0;
}

PEC_EXPORT void DiseaseTest(CoopDiseaseData *d)
{
	d->totalInfected += 57000;
	d->totalFlaskEmpty += 666;
	d->infectedCountryCount += 777;
	d->zombiesThisTurn += 93;
	d->hordeWaterSpeed += (double)0.34f;
	d->nexusMinInfect += (double)0.123f;
	d->_nexusBonus = 1;
	d->totalControlledInfected += 67;
	d->diseaseType = 8; /* Disease.EDiseaseType.NECROA */
	d->fortDifficultyModifier = (double)0.5f;
	d->_isScenario = 1;
	d->cheatFlags |= 1 << 1; /* Disease.GetCheatFlag(ECheatType.TURBO) */
	d->apeBonusPriorityGlobal += 50.0;
	d->populationImmunity += 19.0;
	d->simianNarrativePath += 2;
	d->recomputePathsFlag += 1.0;
	d->superCureCountryNumber += 1;
}

PEC_EXPORT void CountryTest(CoopCountryData *c)
{
	c->totalZombie /= 10;
	c->battleVictoryCount += (double)0.1f;
	c->_urban = 0;
	c->publicOrder -= (double)0.06999f;
	c->_airport = 1;
	c->apeColonyStatus = 2; /* EApeColonyState.APE_COLONY_DESTROYED */
	c->labDailyResearch += 19.0;
	c->localDanger -= 2.0;
}

PEC_EXPORT void LocalDiseaseTest(CoopLocalDiseaseData *ld)
{
	const double f = (double)2.45f;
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
	ld->localPriority *= f;
	ld->localBonusPriority *= f;
	ld->localCureResearch *= f;
	ld->cureResearchAllocation *= f;
	ld->localPriorityCounter *= f;
	ld->localInfectiousness *= f;
	ld->localSeverity *= f;
	ld->localLethality *= f;
	ld->localCorpseTransmission *= f;
	ld->localInfectedPercent *= f;
	ld->deadPercent *= f;
	ld->infectedPercent *= f;
	ld->zombiePercent *= f;
	ld->infectedPopulationOverride *= f;
	ld->deadPopulationOverride *= f;
	ld->maxDeadChangePerTurn *= f;
	ld->H2I *= f;
	ld->I2D *= f;
	ld->D2Z *= f;
	ld->I2Z *= f;
	ld->H2Z *= f;
	ld->H2D *= f;
	ld->Z2D *= f;
	ld->D2ZOverride *= f;
	ld->I2ZOverride *= f;
	ld->H2ZOverride *= f;
	ld->H2DOverride *= f;
	ld->Z2DOverride *= f;
	ld->cureRollout *= f;
	ld->borderStatusValue *= f;
	ld->turnsSinceBluePlane += 1024;
	ld->_isSuperCureCountry = 0;
	ld->_isNexus = 0;
	ld->originalPopulation += 1024;
	ld->uninfectedPopulation += 1024;
	ld->flaskBroken += 1024;
	ld->flaskResearched += 1024;
	ld->flaskEmpty += 1024;
	ld->I2DAdditional *= f;
	ld->gemBonusInfectivity += 31.01;
	ld->gemBonusSeverity += 31.02;
	ld->gemBonusLethality += 31.03;
	ld->gemBonusInfectivityMultiplier += 31.04;
	ld->gemBonusSeverityMultiplier += 31.05;
	ld->gemBonusLethalityMultiplier += 31.06;
	ld->gemBonusLocalConditionMultiplierMin += 31.07;
	ld->gemBonusLocalConditionMultiplierMax += 31.08;
}
