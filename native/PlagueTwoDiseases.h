/* What the two libraries with two diseases in one world, co-op and versus, share
 * (PlagueTwoDiseases.c, built into both): the game's callbacks, the registered records and the
 * evo and turn checks. */
#ifndef PLAGUE_TWO_DISEASES_H
#define PLAGUE_TWO_DISEASES_H

#include "PlagueShared.h"

/* The callbacks (C# [UnmanagedFunctionPointer(Cdecl)] delegates). Transfer population moves
 * number people of the disease in the country from one group to another and returns the part
 * that found nobody to move; lethal attack kills among the people both diseases infect; immune
 * shock and benign mimic are the disease's abilities in the country. */
typedef double (*PE_DoubleRandFunction)(double min, double max);
typedef double (*PE_TransferPopulationFunction)(int countryNumber, double number, int from, int diseaseID, int to);
typedef void (*PE_LethalAttackFunction)(int countryNumber, double number, int diseaseID);
typedef void (*PE_ImmuneShockFunction)(int countryNumber, int diseaseID);
typedef void (*PE_BenignMimicFunction)(int countryNumber, int diseaseID);

PE_EXPORT void SetDoubleRandFunction(PE_DoubleRandFunction fp);
PE_EXPORT void SetTransferPopulationFunction(PE_TransferPopulationFunction fp);
PE_EXPORT void SetLethalAttackFunction(PE_LethalAttackFunction fp);
PE_EXPORT void SetImmuneShockFunction(PE_ImmuneShockFunction fp);
PE_EXPORT void SetBenignMimicFunction(PE_BenignMimicFunction fp);

extern PE_DoubleRandFunction doubleRandFunction;
extern PE_TransferPopulationFunction transferPopulationFunction;
extern PE_LethalAttackFunction lethalAttackFunction;
extern PE_ImmuneShockFunction immuneShockFunction;
extern PE_BenignMimicFunction benignMimicFunction;

/* The game's records, by disease id, by country number, and the local diseases disease-major
 * (disease id * country count + country number). The arrays are copied; the records must stay
 * where they are until the next call of the same kind. */
PE_EXPORT void SetDiseases(DiseaseRecord **d, int num);
PE_EXPORT void SetCountries(CountryRecord **c, int num);
PE_EXPORT void SetLocalDiseases(LocalDiseaseRecord **ld, int num);

extern DiseaseRecord **diseases;
extern int diseaseCount;
extern CountryRecord **countries;
extern int countryCount;
extern LocalDiseaseRecord **localDiseases;
extern int localDiseaseCount;

/* Evo points and turn (SetEvoPoints, SetTurn): the checks answer 1 while the shadow copy agrees
 * (the value was only changed through the setter). */
PE_EXPORT int CheckEvo(DiseaseRecord *d);
PE_EXPORT int CheckTurn(DiseaseRecord *d);

#endif
