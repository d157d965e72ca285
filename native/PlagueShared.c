/* The helpers every simulation library shares (see PlagueShared.h), built into each one with
 * the library's name (LIBRARY_NAME) and header (LIBRARY_HEADER) from CMakeLists.txt. */
#include <math.h>
#include <stdio.h>
#include LIBRARY_HEADER

static PE_DebugFunction debugFunction;
static PE_IntRandFunction intRandFunction;

void Log(const char *message)
{
	if (debugFunction != NULL)
	{
		debugFunction(message);
	}
	else
	{
		fprintf(stderr, LIBRARY_NAME ": %s\n", message);
	}
}

PE_EXPORT void SetDebugFunction(PE_DebugFunction fp)
{
	debugFunction = fp;
}

PE_EXPORT void SetIntRandFunction(PE_IntRandFunction fp)
{
	intRandFunction = fp;
}

PE_EXPORT void SetEvoPoints(DiseaseRecord *d, int points)
{
	d->_evoPoints = points;
	d->_ep2 = points;
}

PE_EXPORT void SetTurn(DiseaseRecord *d, int turn)
{
	d->_turnNumber = turn;
	d->_t2 = turn;
}

int Roll(double chance)
{
	return chance > 0.0 && RandUnit() < chance;
}

double Clamp(double value, double min, double max)
{
	return value < min ? min : (value > max ? max : value);
}

double Max(double a, double b)
{
	return a > b ? a : b;
}

int64_t RoundPeople(double amount)
{
	double whole;
	int64_t people;
	if (!(amount > 0.0))
	{
		return 0;
	}
	whole = floor(amount);
	people = (int64_t)whole;
	if (Roll(amount - whole))
	{
		people++;
	}
	return people;
}

int Crossed(double before, double now, double threshold)
{
	return before < threshold && now >= threshold;
}

int64_t AllInfected(const LocalDiseaseRecord *ld)
{
	return ld->_controlledInfected + ld->uncontrolledInfected;
}

double InfectedShare(const LocalDiseaseRecord *ld, const CountryRecord *c)
{
	int64_t infected = AllInfected(ld);
	int64_t alive = Alive(c);
	if (infected <= 0 || alive <= 0)
	{
		return 0.0;
	}
	return Clamp((double)infected / (double)alive, 0.0, 1.0);
}

double Suitability(const DiseaseRecord *d, const CountryRecord *c)
{
	double suitability = 1.0;
	suitability += c->_hot ? d->hot : 0.0;
	suitability += c->_cold ? d->cold : 0.0;
	suitability += c->_humid ? d->humid : 0.0;
	suitability += c->_arid ? d->arid : 0.0;
	suitability += c->_wealthy ? d->wealthy : 0.0;
	suitability += c->_poverty ? d->poverty : 0.0;
	suitability += c->_urban ? d->urban : 0.0;
	suitability += c->_rural ? d->rural : 0.0;
	return Max(0.1, suitability);
}

double DensityFactor(const CountryRecord *c)
{
	if (c->basePopulationDensity <= 0.0)
	{
		return 1.0;
	}
	return Clamp(sqrt(c->basePopulationDensity / 50.0), 0.5, 2.0);
}

double MedicalBudgetShare(const CountryRecord *c)
{
	return Clamp(c->medicalBudget / FULL_MEDICAL_BUDGET, 0.0, 1.0);
}

void CapGlobals(DiseaseRecord *d)
{
	if (d->globalInfectiousnessMax > 0.0 && d->globalInfectiousness > d->globalInfectiousnessMax)
	{
		d->globalInfectiousness = d->globalInfectiousnessMax;
	}
	if (d->globalSeverityMax > 0.0 && d->globalSeverity > d->globalSeverityMax)
	{
		d->globalSeverity = d->globalSeverityMax;
	}
	if (d->globalLethalityMax > 0.0 && d->globalLethality > d->globalLethalityMax)
	{
		d->globalLethality = d->globalLethalityMax;
	}
}
