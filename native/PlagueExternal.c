/* PlagueExternal: the single player simulation (see PlagueExternal.h for the calls).
 *
 * The model, one day per call sequence:
 * - The world notices the disease once it has killed, once a quarter of the world is infected,
 *   or once severity times the infected share reaches 0.5. From then on priority follows the
 *   infected share weighted by severity and the dead share (four times), awareness climbs with
 *   priority, and every country researches the cure with its medical budget.
 * - In a country, each infected person infects BASE_SPREAD_RATE plus SPREAD_PER_INFECTIOUSNESS
 *   per point of infectiousness (global, local and the government's, at least 0) healthy
 *   people a day, scaled by how well the disease suits the country's climate, wealth and
 *   density and by the share of the living still susceptible. Each point of lethality kills
 *   DEATHS_PER_LETHALITY of the infected a day, LAST_DEATHS_FACTOR times as many once nobody
 *   in the country is left to infect (so a lethal disease can end a world it has filled). Once the cure is out it rolls out over about a
 *   month; it stops new infections and cures CURE_RATE of the infected a day at full rollout.
 *   Fractions of a person are rounded up or down at random in proportion.
 * - The government answers the country's priority: it cuts infectiousness (more in wealthy
 *   countries) and a share of lethality (with its medical budget), and closes its airports, then its
 *   ports, then its land borders as priority passes 50, 60 and 70 (10 earlier in a wealthy
 *   country, 10 later in a poor one).
 * - The disease crosses a land border with a chance of the neighbour's infected share of its
 *   living, raised by land transmission; a plane or boat carries infected travellers with the
 *   chance of the infected share where it leaves, raised by air or sea transmission.
 * - DNA: INFECTED_DNA_FOR_WORLD for infecting the whole world and CORPSE_DNA_FOR_WORLD for
 *   killing it, paid in whole points as the day's new infections and deaths add up.
 * - In the cure game the player is the cure side (IsCureSide): the countries research from the
 *   first day, authority falls with panic, deaths and spread, and DNA comes from research.
 * - Difficulty sets difficultyVariable (see DIFFICULTY_VARIABLE), how hard the world fights the
 *   disease: it scales the growth of awareness, the governments' cuts and the cure research
 *   (the cure side's research the other way, as the player is the world there). */
#include <math.h>
#include <stdint.h>
#include "PlagueExternal.h"

/* Disease.EDiseaseType.FAKE_NEWS */
#define DISEASE_TYPE_FAKE_NEWS 11
/* Disease.EDiseaseType.NECROA: the dead rise as zombies. */
#define DISEASE_TYPE_NECROA 8

/* Necroa: zombieConversionMod (ZOMBIE_REANIMATE_SHARE when the data sets none) of each day's
 * dead rise as zombies; each zombie attacks ZOMBIE_ATTACKS healthy people a day, scaled by
 * zombieCombatStrength over humanCombatStrength (1 each when unset) and by the healthy share of
 * the living; zombieInfect (ZOMBIE_INFECT_SHARE when unset) of those attacked are infected, the
 * rest killed; zombieDecay of the zombies rot away (to the dead) each day. */
#define ZOMBIE_REANIMATE_SHARE 0.5
#define ZOMBIE_ATTACKS 0.05
#define ZOMBIE_INFECT_SHARE 0.5
/* Disease.EDiseaseType.SIMIAN_FLU: apes catch the flu from each other and from humans. */
#define DISEASE_TYPE_SIMIAN_FLU 9

/* Simian Flu's apes, each day in a country: each infected ape infects APE_SPREAD healthy apes
 * per point of ape infectiousness (times 1 plus colonyInfectionBoost where a colony stands),
 * healthy apes catch it from humans with the infected humans' share times
 * apeXSpeciesInfectiousness, all scaled by the healthy share of the apes; APE_DEATHS per point of
 * ape lethality of the infected apes die a day, divided by apeSurvival (when set); each infected
 * ape infects APE_HUMAN_ATTACKS healthy humans a day times apeStrength, APE_RAMPAGE_FACTOR times
 * as many on a rampage, which lasts APE_RAMPAGE_DAYS. */
#define APE_SPREAD 0.05
#define APE_DEATHS 0.01
#define APE_HUMAN_ATTACKS 0.02
#define APE_RAMPAGE_FACTOR 10.0
#define APE_RAMPAGE_DAYS 5
/* Country.apeColonyStatus: EApeColonyState.APE_COLONY_ACTIVE */
#define APE_COLONY_ACTIVE 1

/* Disease.EDiseaseType.CURE, DISEASEX and CURETUTORIAL: the cure game, whose player is the cure side. */
#define DISEASE_TYPE_CURE 12
#define DISEASE_TYPE_DISEASEX 13
#define DISEASE_TYPE_CURETUTORIAL 15

/* The cure side: the world researches from the first day, authority (1: full) falls each day by
 * AUTH_LOSS_* times the infected share (panic), the dead share (deaths) and the share of
 * countries infected (spread), and regains AUTH_REGAIN on a day without loss; the player's DNA
 * is CURE_DNA_FOR_CURE for the whole cure requirement, paid as the day's research adds up. */
#define AUTH_LOSS_INFECTED 0.02
#define AUTH_LOSS_DEAD 0.1
#define AUTH_LOSS_SPREAD 0.02
#define AUTH_REGAIN 0.002
#define CURE_DNA_FOR_CURE 200.0

#define BASE_SPREAD_RATE 0.1
#define SPREAD_PER_INFECTIOUSNESS 0.02
#define DEATHS_PER_LETHALITY 0.002
#define LAST_DEATHS_FACTOR 50.0
#define CURE_RATE 0.1
/* Days the cure takes to reach everyone in a country with no medical budget; a full budget
 * halves it. */
#define CURE_ROLLOUT_DAYS 60.0

/* The cure requirement of a disease whose data sets none, in research points; a country
 * researches up to its medical budget in points a day. */
#define DEFAULT_CURE_REQUIREMENT 20000.0
/* The share of research a country spends on the cure at no priority; the rest follows priority. */
#define BASE_RESEARCH_ALLOCATION 0.25

#define NOTICE_INFECTED_SHARE 0.25
#define NOTICE_SEVERE_SHARE 0.5
/* Severity at which infection alarms people fully. */
#define FULL_ALARM_SEVERITY 20.0
#define DEAD_PRIORITY_WEIGHT 400.0

/* Infectiousness points, and the share of the disease's lethality, that the government takes off
 * at full priority (times the world's effort; the lethality with its medical budget). */
#define GOV_INFECTIOUSNESS_CUT 4.0
#define GOV_LETHALITY_CUT 0.25
#define AIRPORT_CLOSE_PRIORITY 50.0
#define PORT_CLOSE_PRIORITY 60.0
#define BORDER_CLOSE_PRIORITY 70.0

/* The share of the land spread chance left through a closed border once the disease has the
 * closedBordersSpreadEnhance trait; without it closed borders stop land spread. */
#define CLOSED_BORDER_SPREAD 0.25

/* difficultyVariable for each difficulty (Disease.difficulty: casual, normal, brutal, mega
 * brutal) when the data sets none. */
static const float DIFFICULTY_VARIABLE[] = { 0.5f, 1.0f, 1.5f, 2.0f };

#define INFECTED_DNA_FOR_WORLD 60.0
#define CORPSE_DNA_FOR_WORLD 30.0

static PE_FloatRandFunction floatRandFunction;

/* Used only until the game hands over its random function, so the library still runs (the
 * game's turns are then not repeatable from its seed). */
static uint32_t fallbackRandState = 0x2545F491u;
static int fallbackWarned;

PE_EXPORT void SetFloatRandFunction(PE_FloatRandFunction fp)
{
	floatRandFunction = fp;
}

/* A random number from 0 to 1. */
double RandUnit(void)
{
	if (floatRandFunction != NULL)
	{
		return floatRandFunction(0.0f, 1.0f);
	}
	if (!fallbackWarned)
	{
		fallbackWarned = 1;
		Log("no random function set (SetFloatRandFunction); using the library's own");
	}
	fallbackRandState ^= fallbackRandState << 13;
	fallbackRandState ^= fallbackRandState >> 17;
	fallbackRandState ^= fallbackRandState << 5;
	return (double)fallbackRandState / 4294967295.0;
}

static int64_t MinPeople(int64_t a, int64_t b)
{
	return a < b ? a : b;
}

static int IsFakeNews(const SPDiseaseData *d)
{
	return d->_isFakeNews != 0 || d->diseaseType == DISEASE_TYPE_FAKE_NEWS;
}

static int IsCureSide(const SPDiseaseData *d)
{
	return d->diseaseType == DISEASE_TYPE_CURE || d->diseaseType == DISEASE_TYPE_DISEASEX || d->diseaseType == DISEASE_TYPE_CURETUTORIAL;
}

/* How hard the world fights back: difficultyVariable for the disease side, its inverse for the
 * cure side (a harder cure game researches slower). */
static double WorldEffort(const SPDiseaseData *d)
{
	double variable = d->difficultyVariable > 0.0f ? d->difficultyVariable : 1.0;
	return IsCureSide(d) ? 1.0 / variable : variable;
}

int64_t Alive(const SPCountryData *c)
{
	return c->healthyPopulation + c->totalInfected + c->totalZombie;
}

/* How much infection alarms people, 0 to 1, from the severity of the disease here. */
static double Alarm(const SPDiseaseData *d, const SPLocalDiseaseData *ld, const SPCountryData *c)
{
	double severity = (double)d->globalSeverity + ld->localSeverity + c->govLocalSeverity;
	return Clamp(severity / FULL_ALARM_SEVERITY, 0.0, 1.0);
}

/* Moves people of the disease between the country's groups, keeping the totals in step. */
static void Infect(SPCountryData *c, SPLocalDiseaseData *ld, int64_t people)
{
	c->healthyPopulation -= people;
	ld->_controlledInfected += people;
	c->totalInfected += people;
}

static void Kill(SPCountryData *c, SPLocalDiseaseData *ld, int64_t people)
{
	ld->_controlledInfected -= people;
	c->totalInfected -= people;
	c->deadPopulation += people;
	ld->killedPopulation += people;
}

static void Cure(SPCountryData *c, SPLocalDiseaseData *ld, int64_t people)
{
	ld->_controlledInfected -= people;
	c->totalInfected -= people;
	c->healthyPopulation += people;
	c->healthyRecoveredPopulation += people;
	c->healthyPopulationImmune += people;
}

PE_EXPORT void DiseaseInitialise(SPDiseaseData *d)
{
	if (d->cureBaseMultiplier <= 0.0f)
	{
		d->cureBaseMultiplier = 1.0f;
	}
	if (d->cureRequirementBase <= 0.0f)
	{
		d->cureRequirementBase = (float)DEFAULT_CURE_REQUIREMENT;
	}
	/* The win countdown runs only once something sets it; 0 would end the game on day 11. */
	if (d->daysToGameWin <= 0)
	{
		d->daysToGameWin = INT32_MAX;
	}
	/* Percent chance a day, less 2, that the game seeds the nexus while the outbreak is tiny. */
	if (d->nexusMinInfect <= 0.0f)
	{
		d->nexusMinInfect = 8.0f;
	}
	if (d->difficultyVariable <= 0.0f)
	{
		d->difficultyVariable = DIFFICULTY_VARIABLE[d->difficulty < 0 ? 0 : (d->difficulty > 3 ? 3 : d->difficulty)];
	}
	/* The cure side starts with full authority unless its data sets another start. */
	if (IsCureSide(d))
	{
		if (d->startingAuthority <= 0.0f)
		{
			d->startingAuthority = 1.0f;
		}
		d->authority = d->startingAuthority;
		d->lowestAuthority = d->authority;
	}
	d->_ep2 = d->_evoPoints;
	d->_t2 = d->_turnNumber;
}

static void GlobalUpdate(SPDiseaseData *d, int fakeNews)
{
	double alarm;
	CapGlobals(d);
	if (fakeNews && d->totalInfected > 0)
	{
		d->_fakeNewsStarted = 1;
	}
	if (!d->_diseaseNoticed && (d->totalKilled > 0 || d->globalInfectedPercent >= NOTICE_INFECTED_SHARE || d->globalSeverity * d->globalInfectedPercent >= NOTICE_SEVERE_SHARE))
	{
		d->_diseaseNoticed = 1;
	}
	if (d->cureRequirements <= 0.0f)
	{
		d->cureRequirements = (float)((d->cureRequirementBase > 0.0f ? d->cureRequirementBase : DEFAULT_CURE_REQUIREMENT) * (d->cureBaseMultiplier > 0.0f ? d->cureBaseMultiplier : 1.0));
	}
	if (!d->_diseaseNoticed)
	{
		d->globalPriority = 0.0f;
		return;
	}
	alarm = Clamp(d->globalSeverity / FULL_ALARM_SEVERITY, 0.0, 1.0);
	d->globalPriority = (float)Clamp(100.0 * d->globalInfectedPercent * alarm + Clamp(DEAD_PRIORITY_WEIGHT * d->globalKilledPercent, 0.0, 100.0) + d->bonusPriority, 0.0, 100.0);
	d->globalAwareness = (float)Clamp(d->globalAwareness + (1.0 + d->globalPriority / 10.0) * WorldEffort(d), 0.0, 100.0);
}

PE_EXPORT void DiseaseUpdate(SPDiseaseData *d)
{
	GlobalUpdate(d, 0);
}

PE_EXPORT void DiseaseUpdate_FakeNews(SPDiseaseData *d)
{
	GlobalUpdate(d, 1);
}

PE_EXPORT void DiseasePrepareTotals(SPDiseaseData *d)
{
	d->totalInfected = 0;
	d->totalControlledInfected = 0;
	d->totalDead = 0;
	d->totalKilled = 0;
	d->totalZombie = 0;
	d->totalHealthy = 0;
	d->totalUninfected = 0;
	d->infectedThisTurn = 0;
	d->deadThisTurn = 0;
	d->zombiesThisTurn = 0;
	d->apeTotalHealthy = 0.0f;
	d->apeTotalInfected = 0.0f;
	d->apeTotalDead = 0.0f;
	d->infectedApesThisTurn = 0;
	d->globalCureResearchThisTurn = 0.0f;
	d->publicOrderAverage = 0.0f;
	d->cureResearchAllocationAverage = 0.0f;
	d->highestLocalPriority = 0.0f;
}

/* Infection, deaths and cure in the country today. */
static void Progress(SPDiseaseData *d, SPCountryData *c, SPLocalDiseaseData *ld)
{
	int64_t infected = AllInfected(ld);
	int64_t alive = Alive(c);
	int64_t susceptible = c->healthyPopulation - c->healthyPopulationImmune;
	int64_t people;
	double rollout;
	ld->H2I = 0.0f;
	ld->I2D = 0.0f;
	if (infected <= 0 || alive <= 0)
	{
		return;
	}
	if (susceptible < 0)
	{
		susceptible = 0;
	}
	if (d->_cureFlag)
	{
		ld->cureRollout = (float)Clamp(ld->cureRollout + (1.0 + MedicalBudgetShare(c)) / CURE_ROLLOUT_DAYS, 0.0, 1.0);
	}
	rollout = Clamp(ld->cureRollout, 0.0, 1.0);

	{
		double infectiousness = Max(0.0, (double)d->globalInfectiousness + ld->localInfectiousness + c->govLocalInfectiousness);
		double spread = (double)infected * (BASE_SPREAD_RATE + SPREAD_PER_INFECTIOUSNESS * infectiousness) * Suitability(d, c) * DensityFactor(c) * ((double)susceptible / (double)alive) * (1.0 - rollout);
		people = MinPeople(RoundPeople(spread), susceptible);
		Infect(c, ld, people);
		ld->H2I = (float)people;
	}

	/* Belief in fake news kills nobody. */
	if (!IsFakeNews(d))
	{
		double lethality = Max(0.0, (double)d->globalLethality + ld->localLethality + c->govLocalLethality);
		double rate = lethality * DEATHS_PER_LETHALITY * (susceptible > 0 ? 1.0 : LAST_DEATHS_FACTOR);
		people = MinPeople(RoundPeople((double)infected * Clamp(rate, 0.0, 1.0)), ld->_controlledInfected);
		Kill(c, ld, people);
		ld->I2D = (float)people;
	}

	if (rollout > 0.0)
	{
		/* The truth, once out, informs fakeNewsInformDropPercent of the believers a day. */
		double cureRate = IsFakeNews(d) && d->fakeNewsInformDropPercent > 0.0f ? d->fakeNewsInformDropPercent : CURE_RATE;
		people = MinPeople(RoundPeople((double)ld->_controlledInfected * cureRate * rollout), ld->_controlledInfected);
		Cure(c, ld, people);
	}
}

/* Necroa's zombies today (see ZOMBIE_*): the day's dead rise, zombies attack the healthy and rot. */
static void ZombieDay(const SPDiseaseData *d, SPCountryData *c, SPLocalDiseaseData *ld)
{
	int64_t people;
	int64_t alive;
	double reanimate = d->zombieConversionMod > 0.0f ? Clamp(d->zombieConversionMod, 0.0, 1.0) : ZOMBIE_REANIMATE_SHARE;
	if (d->diseaseType != DISEASE_TYPE_NECROA)
	{
		return;
	}
	people = MinPeople(RoundPeople(ld->I2D * reanimate), ld->killedPopulation);
	c->deadPopulation -= people;
	ld->killedPopulation -= people;
	ld->zombie += people;
	c->totalZombie += people;

	alive = Alive(c);
	if (ld->zombie > 0 && c->healthyPopulation > 0 && alive > 0)
	{
		double zombieStrength = d->zombieCombatStrength > 0.0f ? d->zombieCombatStrength : 1.0;
		double humanStrength = d->humanCombatStrength > 0.0f ? d->humanCombatStrength : 1.0;
		double infectShare = d->zombieInfect > 0.0f ? Clamp(d->zombieInfect, 0.0, 1.0) : ZOMBIE_INFECT_SHARE;
		double attacked = (double)ld->zombie * ZOMBIE_ATTACKS * (zombieStrength / humanStrength) * ((double)c->healthyPopulation / (double)alive);
		int64_t infected;
		people = MinPeople(RoundPeople(attacked), c->healthyPopulation);
		infected = RoundPeople(people * infectShare);
		Infect(c, ld, infected);
		/* The rest of those attacked are killed. */
		c->healthyPopulation -= people - infected;
		c->deadPopulation += people - infected;
		ld->killedPopulation += people - infected;
		ld->H2I += (float)infected;
		ld->I2D += (float)(people - infected);
	}

	people = MinPeople(RoundPeople((double)ld->zombie * Clamp(d->zombieDecay, 0.0, 1.0)), ld->zombie);
	ld->zombie -= people;
	c->totalZombie -= people;
	c->deadPopulation += people;
}

/* Simian Flu's apes today (see APE_*). */
static void ApeDay(const SPDiseaseData *d, SPCountryData *c, SPLocalDiseaseData *ld)
{
	int64_t apes = ld->apeHealthyPopulation + ld->apeInfectedPopulation;
	int64_t people;
	ld->apeH2I = 0.0f;
	ld->apeI2D = 0.0f;
	if (d->diseaseType != DISEASE_TYPE_SIMIAN_FLU || apes <= 0)
	{
		return;
	}
	{
		double infectiousness = Max(0.0, (double)d->apeInfectiousness + ld->localApeInfectiousness + c->govLocalApeInfectiousness);
		double colony = c->apeColonyStatus == APE_COLONY_ACTIVE ? 1.0 + Max(0.0, d->colonyInfectionBoost) : 1.0;
		double caught = ((double)ld->apeInfectedPopulation * APE_SPREAD * infectiousness * colony + (double)ld->apeHealthyPopulation * InfectedShare(ld, c) * Max(0.0, d->apeXSpeciesInfectiousness)) * ((double)ld->apeHealthyPopulation / (double)apes);
		people = MinPeople(RoundPeople(caught), ld->apeHealthyPopulation);
		ld->apeHealthyPopulation -= people;
		ld->apeInfectedPopulation += people;
		ld->apeH2I = (float)people;
	}
	{
		double lethality = Max(0.0, (double)d->apeLethality + ld->localApeLethality + c->govLocalApeLethality);
		double rate = Clamp(lethality * APE_DEATHS / (d->apeSurvival > 0.0f ? d->apeSurvival : 1.0), 0.0, 1.0);
		people = MinPeople(RoundPeople((double)ld->apeInfectedPopulation * rate), ld->apeInfectedPopulation);
		ld->apeInfectedPopulation -= people;
		ld->apeDeadPopulation += people;
		ld->apeI2D = (float)people;
	}
	if (ld->apeStatusRampage && ++ld->apeRampageCounter >= APE_RAMPAGE_DAYS)
	{
		ld->apeStatusRampage = 0;
	}
	if (ld->apeInfectedPopulation > 0 && c->healthyPopulation > 0 && Alive(c) > 0)
	{
		double attacks = (double)ld->apeInfectedPopulation * APE_HUMAN_ATTACKS * (d->apeStrength > 0.0f ? d->apeStrength : 1.0) * (ld->apeStatusRampage ? APE_RAMPAGE_FACTOR : 1.0);
		people = MinPeople(RoundPeople(attacks * (double)c->healthyPopulation / (double)Alive(c)), c->healthyPopulation - c->healthyPopulationImmune > 0 ? c->healthyPopulation - c->healthyPopulationImmune : 0);
		Infect(c, ld, people);
		ld->H2I += (float)people;
	}
	apes = ld->apeHealthyPopulation + ld->apeInfectedPopulation + ld->apeDeadPopulation;
	ld->apeTotalAlivePopulation = (float)(ld->apeHealthyPopulation + ld->apeInfectedPopulation);
	ld->apeHealthyPercent = apes > 0 ? (float)((double)ld->apeHealthyPopulation / apes) : 0.0f;
	ld->apeInfectedPercent = apes > 0 ? (float)((double)ld->apeInfectedPopulation / apes) : 0.0f;
	ld->apeDeadPercent = apes > 0 ? (float)((double)ld->apeDeadPopulation / apes) : 0.0f;
}

/* The country's and the local disease's figures after the day's changes. */
static void UpdateFigures(const SPDiseaseData *d, SPCountryData *c, SPLocalDiseaseData *ld)
{
	int64_t infected = AllInfected(ld);
	int64_t alive = Alive(c);
	double original = (double)c->originalPopulation;
	c->currentPopulation = alive;
	c->healthyPopulationSusceptible = c->healthyPopulation > c->healthyPopulationImmune ? c->healthyPopulation - c->healthyPopulationImmune : 0;
	ld->originalPopulation = c->originalPopulation;
	ld->uninfectedPopulation = c->healthyPopulation + c->totalInfected - infected > 0 ? c->healthyPopulation + c->totalInfected - infected : 0;
	if (original > 0.0)
	{
		c->deadPercent = (float)(c->deadPopulation / original);
		c->infectedPercent = (float)(c->totalInfected / original);
		c->zombiePercent = (float)(c->totalZombie / original);
		c->healthyPercent = (float)(c->healthyPopulation / original);
		ld->infectedPercent = (float)(infected / original);
		ld->deadPercent = (float)(ld->killedPopulation / original);
		ld->zombiePercent = (float)(ld->zombie / original);
	}
	ld->localInfectedPercent = (float)InfectedShare(ld, c);
	c->totalSeverity = (float)(Max(0.0, (double)d->globalSeverity + ld->localSeverity + c->govLocalSeverity) * ld->localInfectedPercent);
}

/* Priority, public order, the government's answer and the cure research here. */
static void UpdateResponse(const SPDiseaseData *d, SPCountryData *c, SPLocalDiseaseData *ld)
{
	double alarm = Alarm(d, ld, c);
	double before = ld->localPriority;
	double priority, share, allocation, alive, shift;

	c->publicOrder = (float)Clamp(1.0 - 2.0 * c->deadPercent - c->zombiePercent - 0.5 * c->infectedPercent * alarm + c->govPublicOrder, 0.0, 1.0);

	if (!d->_diseaseNoticed && !IsCureSide(d))
	{
		ld->localPriority = 0.0f;
		ld->cureResearchAllocation = 0.0f;
		ld->localCureResearch = 0.0f;
		return;
	}
	priority = Clamp(Max(100.0 * ld->infectedPercent * alarm + DEAD_PRIORITY_WEIGHT * ld->deadPercent + ld->localBonusPriority, 0.5 * d->globalPriority), 0.0, 100.0);
	ld->localPriority = (float)priority;
	share = priority / 100.0;

	if (c->_govActionsAllowed)
	{
		c->govLocalInfectiousness = (float)(-GOV_INFECTIOUSNESS_CUT * share * WorldEffort(d) * (c->_wealthy ? 1.5 : (c->_poverty ? 0.5 : 1.0)));
		c->govLocalLethality = (float)(-GOV_LETHALITY_CUT * share * WorldEffort(d) * MedicalBudgetShare(c) * Max(0.0, (double)d->globalLethality + ld->localLethality));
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
		ld->cureResearchAllocation = 0.0f;
		ld->localCureResearch = 0.0f;
		return;
	}
	allocation = BASE_RESEARCH_ALLOCATION + (1.0 - BASE_RESEARCH_ALLOCATION) * share;
	alive = (double)Alive(c) / (double)c->originalPopulation;
	ld->cureResearchAllocation = (float)allocation;
	ld->localCureResearch = (float)(Max(0.0, c->medicalBudget) * allocation * WorldEffort(d) * Clamp(alive, 0.0, 1.0) * c->publicOrder);
}

/* Adds the country into the disease's totals; the day's changes count from the figures the
 * last update left (so arrivals between two updates count too). */
static void AddToTotals(SPDiseaseData *d, const SPCountryData *c, SPLocalDiseaseData *ld)
{
	int64_t infected = AllInfected(ld);
	d->totalInfected += infected;
	d->totalControlledInfected += ld->_controlledInfected;
	d->totalKilled += ld->killedPopulation;
	d->totalDead += c->deadPopulation;
	d->totalZombie += ld->zombie;
	d->apeTotalHealthy += (float)ld->apeHealthyPopulation;
	d->apeTotalInfected += (float)ld->apeInfectedPopulation;
	d->apeTotalDead += (float)ld->apeDeadPopulation;
	d->infectedApesThisTurn += ld->apeInfectedPopulation - ld->prevInfectedApes;
	ld->prevInfectedApes = ld->apeInfectedPopulation;
	d->totalHealthy += c->healthyPopulation;
	d->totalUninfected += ld->uninfectedPopulation;
	d->infectedThisTurn += infected - ld->prevInfected;
	d->deadThisTurn += ld->killedPopulation - ld->prevKilled;
	d->zombiesThisTurn += ld->zombie - ld->prevZombie;
	ld->prevInfected = infected;
	ld->prevKilled = ld->killedPopulation;
	ld->prevZombie = ld->zombie;
	d->globalCureResearchThisTurn += ld->localCureResearch;
	d->publicOrderAverage += c->publicOrder;
	d->cureResearchAllocationAverage += ld->cureResearchAllocation;
	if (ld->localPriority > d->highestLocalPriority)
	{
		d->highestLocalPriority = ld->localPriority;
	}
}

PE_EXPORT void DiseaseCountryUpdate(SPDiseaseData *d, SPCountryData *c, SPLocalDiseaseData *ld)
{
	Progress(d, c, ld);
	ZombieDay(d, c, ld);
	ApeDay(d, c, ld);
	UpdateFigures(d, c, ld);
	UpdateResponse(d, c, ld);
	AddToTotals(d, c, ld);
}

/* Cure research of the day, less what inefficiency wastes; the cure is out when research meets
 * the requirement. */
static void CureProgress(SPDiseaseData *d)
{
	if (d->_cureFlag)
	{
		d->cureCompletePercent = 1.0f;
		return;
	}
	if ((!d->_diseaseNoticed && !IsCureSide(d)) || d->cureRequirements <= 0.0f)
	{
		return;
	}
	d->globalCureResearch += (float)(d->globalCureResearchThisTurn * (1.0 - Clamp(d->researchInefficiencyMultiplier, 0.0, 1.0)));
	d->cureCompletePercent = (float)Clamp(d->globalCureResearch / d->cureRequirements, 0.0, 1.0);
	if (d->cureCompletePercent >= 1.0f)
	{
		d->_cureFlag = 1;
	}
}

/* The cure side's authority after the day (see AUTH_LOSS_*); the day's losses are kept by kind. */
static void UpdateAuthority(SPDiseaseData *d, int countryCount)
{
	d->spreadCountries = d->infectedCountryCount;
	d->authLossInfected = (float)(AUTH_LOSS_INFECTED * Clamp(d->globalInfectedPercent, 0.0, 1.0));
	d->authLossDead = (float)(AUTH_LOSS_DEAD * Clamp(d->globalKilledPercent, 0.0, 1.0));
	d->authLossSpread = countryCount > 0 ? (float)(AUTH_LOSS_SPREAD * d->infectedCountryCount / countryCount) : 0.0f;
	d->authorityDeduction = d->authLossInfected + d->authLossDead + d->authLossSpread + d->authLossCompliance;
	d->authority = (float)Clamp(d->authority - d->authorityDeduction + (d->authorityDeduction > 0.0f ? 0.0 : AUTH_REGAIN), 0.0, 1.0);
	if (d->authority < d->lowestAuthority)
	{
		d->lowestAuthority = d->authority;
	}
}

static void PostCountryUpdate(SPDiseaseData *d, int countryCount, int64_t totalPopulation)
{
	double population = totalPopulation > 0 ? (double)totalPopulation : 1.0;
	d->totalPopulation = totalPopulation;
	d->globalInfectedPercent = (float)(d->totalInfected / population);
	d->globalDeadPercent = (float)(d->totalDead / population);
	d->globalKilledPercent = (float)(d->totalKilled / population);
	d->globalZombiePercent = (float)(d->totalZombie / population);
	d->globalHealthyPercent = (float)(d->totalHealthy / population);
	d->globalUninfectedPercent = (float)(d->totalUninfected / population);
	d->globalSeverityPlusLethality = d->globalSeverity + d->globalLethality;
	/* Necroa's Z-day comes once the dead share passes zdayDead, lasts zdayLength days, then is done. */
	if (d->diseaseType == DISEASE_TYPE_NECROA && !d->_zdayDone && (d->_zday || d->globalDeadPercent > d->zdayDead))
	{
		d->_zday = ++d->zdayCounter < d->zdayLength;
		d->_zdayDone = !d->_zday;
	}
	d->apeTotalAliveGlobal = d->apeTotalHealthy + d->apeTotalInfected;
	if (d->apeTotalHealthy + d->apeTotalInfected + d->apeTotalDead > 0.0f)
	{
		double apes = (double)d->apeTotalHealthy + d->apeTotalInfected + d->apeTotalDead;
		d->apeTotalHealthyPercent = (float)(d->apeTotalHealthy / apes);
		d->apeTotalInfectedPercent = (float)(d->apeTotalInfected / apes);
		d->apeTotalDeadPercent = (float)(d->apeTotalDead / apes);
	}
	if (countryCount > 0)
	{
		d->publicOrderAverage /= (float)countryCount;
		d->cureResearchAllocationAverage /= (float)countryCount;
	}
	CureProgress(d);
	if (IsCureSide(d))
	{
		UpdateAuthority(d, countryCount);
	}
}

PE_EXPORT void DiseasePostCountryUpdate(SPDiseaseData *d, int countryCount, int64_t totalPopulation)
{
	PostCountryUpdate(d, countryCount, totalPopulation);
}

PE_EXPORT void DiseasePostCountryUpdate_FakeNews(SPDiseaseData *d, int countryCount, int64_t totalPopulation)
{
	PostCountryUpdate(d, countryCount, totalPopulation);
}

/* The day's DNA: infectedPointsPot holds the fraction of a point not yet paid, dnaPointsGained
 * counts every point paid. */
static void PayDna(SPDiseaseData *d, int64_t totalPopulation, int fakeNews)
{
	double population = totalPopulation > 0 ? (double)totalPopulation : 1.0;
	double dna = Max(0.0, (double)d->infectedThisTurn) / population * INFECTED_DNA_FOR_WORLD;
	int paid;
	if (IsCureSide(d))
	{
		/* The cure player earns from the day's research, not from the disease's harm. */
		dna = d->cureRequirements > 0.0f && !d->_cureFlag ? (double)d->globalCureResearchThisTurn / d->cureRequirements * CURE_DNA_FOR_CURE : 0.0;
	}
	else if (!fakeNews)
	{
		dna += Max(0.0, (double)d->deadThisTurn) / population * CORPSE_DNA_FOR_WORLD;
	}
	d->infectedPointsPotAll += (float)dna;
	d->infectedPointsPot += (float)dna;
	paid = (int)floor(d->infectedPointsPot);
	if (paid > 0)
	{
		d->infectedPointsPot -= (float)paid;
		d->dnaPointsGained += paid;
		SetEvoPoints(d, d->_evoPoints + paid);
	}
}

PE_EXPORT void DiseasePostLocalUpdate(SPDiseaseData *d, int64_t totalPopulation)
{
	PayDna(d, totalPopulation, 0);
}

PE_EXPORT void DiseasePostLocalUpdate_FakeNews(SPDiseaseData *d, int64_t totalPopulation)
{
	PayDna(d, totalPopulation, 1);
}

PE_EXPORT int LandTransfer(SPDiseaseData *d, SPLocalDiseaseData *ld, SPCountryData *c, SPLocalDiseaseData *sourceLd, SPCountryData *sourceC, double landRoutesMult)
{
	double chance;
	int open = c->_borderStatus && sourceC->_borderStatus;
	(void)ld;
	if (Alive(c) <= 0 || (!open && !d->_closedBordersSpreadEnhance))
	{
		return 0;
	}
	chance = InfectedShare(sourceLd, sourceC) * (1.0 + Max(0.0, d->landTransmission)) * landRoutesMult * (d->globalLandRate > 0.0f ? d->globalLandRate : 1.0);
	if (!open)
	{
		chance *= CLOSED_BORDER_SPREAD;
	}
	return Roll(chance);
}

/* A vehicle from (fromLd, fromC) carries the disease: the infected share where it leaves,
 * raised by the route's transmission, times the disease's rate for that route type when set,
 * plus the local chance a vehicle carries infection; nobody catches it where nobody lives. */
static int RouteTransfer(SPLocalDiseaseData *fromLd, SPCountryData *fromC, SPCountryData *toC, double transmission, double rate)
{
	double share = InfectedShare(fromLd, fromC);
	if (share <= 0.0 || Alive(toC) <= 0)
	{
		return 0;
	}
	return Roll(share * (1.0 + Max(0.0, transmission)) * (rate > 0.0 ? rate : 1.0) + Max(0.0, fromLd->vehicleInfectionBoostChance));
}

PE_EXPORT int AirTransfer(SPDiseaseData *d, SPLocalDiseaseData *fromLd, SPCountryData *fromC, SPLocalDiseaseData *toLd, SPCountryData *toC)
{
	(void)toLd;
	return RouteTransfer(fromLd, fromC, toC, d->airTransmission, d->globalAirRate);
}

PE_EXPORT int SeaTransfer(SPDiseaseData *d, SPLocalDiseaseData *fromLd, SPCountryData *fromC, SPLocalDiseaseData *toLd, SPCountryData *toC)
{
	(void)toLd;
	return RouteTransfer(fromLd, fromC, toC, d->seaTransmission, d->globalSeaRate);
}
