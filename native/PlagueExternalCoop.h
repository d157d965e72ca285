/* PlagueExternalCoop: the co-op simulation library, two diseases against one cure. The game
 * (src/CoopWorld.cs, src/CoopDiseaseExternal.cs) registers the addresses of its pinned records
 * (CoopRecords.h) with SetDiseases, SetCountries and SetLocalDiseases; the library keeps them
 * until the next registration and reads and writes their fields in place. People move between
 * the groups of a country only through the game's transfer callback, which keeps the control of
 * the infected (an infected person is controlled by one disease and may carry the other one
 * uncontrolled). Random numbers come from the game's callbacks too, so a turn is repeatable from
 * the game's seed on both players' machines. */
#ifndef PLAGUE_EXTERNAL_COOP_H
#define PLAGUE_EXTERNAL_COOP_H

#include <stdint.h>
#include "CoopRecords.h"

/* The records under the names of the shared helpers. */
typedef CoopDiseaseData DiseaseRecord;
typedef CoopLocalDiseaseData LocalDiseaseRecord;
typedef CoopCountryData CountryRecord;
#include "PlagueTwoDiseases.h"

#define PEC_EXPORT PE_EXPORT

/* Country.EPopulationType */
enum { POP_NONE, POP_HEALTHY, POP_INFECTED, POP_INFECTED_SHARED, POP_DEAD, POP_ZOMBIE };

/* The callbacks (CoopPluginManager) and the registered records: PlagueTwoDiseases.h. */
PEC_EXPORT int GetHandshake(void);

/* A disease's turn, in the order the game calls them: DiseaseUpdate (notice, priority,
 * awareness), then for each country LocalDiseaseUpdate (research, spread, deaths, the cure),
 * the game's land spread and cure planes, LocalDiseaseUpdateSecond (the local figures), and
 * last DiseasePostLocalUpdate (totals, the cure's progress, DNA). controlledOfTotal is every
 * controlled infected person in the world, corpsesControlled every dead one. */
PEC_EXPORT void DiseaseInitialise(CoopDiseaseData *d);
PEC_EXPORT void DiseaseUpdate(CoopDiseaseData *d, int64_t totalPop);
PEC_EXPORT void LocalDiseaseUpdate(CoopLocalDiseaseData *ld, CoopCountryData *c, CoopDiseaseData *d);
PEC_EXPORT void LocalDiseaseUpdateSecond(CoopLocalDiseaseData *ld, CoopCountryData *c, CoopDiseaseData *d);
PEC_EXPORT void DiseasePostLocalUpdate(CoopDiseaseData *d, int64_t totalPop, int64_t controlledOfTotal, int64_t corpsesControlled);

/* The country's public order after the day; infectedPublicOrder is the sum of its diseases'
 * GetPublicOrderEffect. */
PEC_EXPORT double GetPublicOrderEffect(CoopLocalDiseaseData *ld);
PEC_EXPORT void UpdatePublicOrder(CoopCountryData *c, double infectedPublicOrder, double difficultyVariable);

/* Spread between countries; each returns 1 when the disease crosses. */
PEC_EXPORT int LandTransfer(CoopDiseaseData *d, CoopLocalDiseaseData *ld, CoopCountryData *c, CoopLocalDiseaseData *otherLd, CoopCountryData *otherC, double landRoutesMult);
PEC_EXPORT int AirTransfer(CoopDiseaseData *d, CoopLocalDiseaseData *fromLd, CoopCountryData *fromC, CoopLocalDiseaseData *toLd, CoopCountryData *toC);
PEC_EXPORT int SeaTransfer(CoopDiseaseData *d, CoopLocalDiseaseData *fromLd, CoopCountryData *fromC, CoopLocalDiseaseData *toLd, CoopCountryData *toC);

/* Evolution price after genetic drift. */
PEC_EXPORT int GetGeneticDriftCost(CoopDiseaseData *d, int cost);

/* The marshalling self-tests (CoopDisease, CoopCountry and CoopLocalDisease.TestLibrary): each
 * changes the record's fields as the C# test expects. */
PEC_EXPORT void DiseaseTest(CoopDiseaseData *d);
PEC_EXPORT void CountryTest(CoopCountryData *c);
PEC_EXPORT void LocalDiseaseTest(CoopLocalDiseaseData *ld);

/* For the layout test: a record's size and a field's offset (record 0 CoopDiseaseData,
 * 1 CoopLocalDiseaseData, 2 CoopCountryData); -1 for an unknown record or field. */
PEC_EXPORT int RecordSize(int record);
PEC_EXPORT int RecordFieldOffset(int record, const char *name);

#endif
