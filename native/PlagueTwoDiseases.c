/* What the co-op and versus libraries share (see PlagueTwoDiseases.h), built into both with the
 * library's header (LIBRARY_HEADER) from CMakeLists.txt. */
#include <stdlib.h>
#include <string.h>
#include LIBRARY_HEADER

PE_DoubleRandFunction doubleRandFunction;
PE_TransferPopulationFunction transferPopulationFunction;
PE_LethalAttackFunction lethalAttackFunction;
PE_ImmuneShockFunction immuneShockFunction;
PE_BenignMimicFunction benignMimicFunction;

DiseaseRecord **diseases;
int diseaseCount;
CountryRecord **countries;
int countryCount;
LocalDiseaseRecord **localDiseases;
int localDiseaseCount;

PE_EXPORT void SetDoubleRandFunction(PE_DoubleRandFunction fp)
{
	doubleRandFunction = fp;
}

PE_EXPORT void SetTransferPopulationFunction(PE_TransferPopulationFunction fp)
{
	transferPopulationFunction = fp;
}

PE_EXPORT void SetLethalAttackFunction(PE_LethalAttackFunction fp)
{
	lethalAttackFunction = fp;
}

PE_EXPORT void SetImmuneShockFunction(PE_ImmuneShockFunction fp)
{
	immuneShockFunction = fp;
}

PE_EXPORT void SetBenignMimicFunction(PE_BenignMimicFunction fp)
{
	benignMimicFunction = fp;
}

/* Copies a table of record addresses the game hands over (the game may free its array after the
 * call). */
static void *CopyTable(void *table, void *from, int num, int *count)
{
	free(table);
	*count = 0;
	if (from == NULL || num <= 0)
	{
		return NULL;
	}
	table = malloc(sizeof(void *) * (size_t)num);
	if (table == NULL)
	{
		Log("out of memory for the record table");
		return NULL;
	}
	memcpy(table, from, sizeof(void *) * (size_t)num);
	*count = num;
	return table;
}

PE_EXPORT void SetDiseases(DiseaseRecord **d, int num)
{
	diseases = (DiseaseRecord **)CopyTable(diseases, d, num, &diseaseCount);
}

PE_EXPORT void SetCountries(CountryRecord **c, int num)
{
	countries = (CountryRecord **)CopyTable(countries, c, num, &countryCount);
}

PE_EXPORT void SetLocalDiseases(LocalDiseaseRecord **ld, int num)
{
	localDiseases = (LocalDiseaseRecord **)CopyTable(localDiseases, ld, num, &localDiseaseCount);
}

PE_EXPORT int CheckEvo(DiseaseRecord *d)
{
	return d != NULL && d->_evoPoints == d->_ep2;
}

PE_EXPORT int CheckTurn(DiseaseRecord *d)
{
	return d != NULL && d->_turnNumber == d->_t2;
}
