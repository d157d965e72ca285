/* PlagueExternalMP: the versus simulation library, two diseases competing in one world. The game
 * (src/MPDiseaseExternal.cs, src/MPLocalDiseaseExternal.cs, src/MPCountryExternal.cs,
 * src/MPPluginManager.cs) registers the addresses of its pinned records (PlagueRecordsMP.h) once
 * a game starts (SetDiseases, SetCountries, SetLocalDiseases) and passes them to each call; the
 * library reads and writes their fields in place. People move between a country's groups through
 * the game's callbacks (TransferPopulation and the abilities' LethalAttack, ImmuneShock and
 * BenignMimic), so the game's own bookkeeping stays in step. Random numbers come from the game
 * too, so both players' worlds repeat each day from the same seed. */
#ifndef PLAGUE_EXTERNAL_MP_H
#define PLAGUE_EXTERNAL_MP_H

#include <stdint.h>
#include "PlagueRecordsMP.h"

/* The records under the names of the shared helpers. */
typedef MPDiseaseData DiseaseRecord;
typedef MPLocalDiseaseData LocalDiseaseRecord;
typedef MPCountryData CountryRecord;
#include "PlagueTwoDiseases.h"

/* Country.EPopulationType, crossing as its int value. */
enum { MP_POP_NONE, MP_POP_HEALTHY, MP_POP_INFECTED, MP_POP_INFECTED_SHARED, MP_POP_DEAD, MP_POP_ZOMBIE };

PE_EXPORT int GetHandshake(void);
PE_EXPORT void DiseaseInitialise(MPDiseaseData *d);
/* The price of a trait (cost, positive) raised by genetic drift. */
PE_EXPORT int GetGeneticDriftCost(MPDiseaseData *d, int cost);

/* A day of one disease, in the order the game calls them: the global step, each country's two
 * passes (land crossings in between), then the totals, the cure and the day's DNA. */
PE_EXPORT void DiseaseUpdate(MPDiseaseData *d, int64_t totalPop);
PE_EXPORT void LocalDiseaseUpdate(MPLocalDiseaseData *ld, MPCountryData *c, MPDiseaseData *d);
PE_EXPORT void LocalDiseaseUpdateSecond(MPLocalDiseaseData *ld, MPCountryData *c, MPDiseaseData *d);
PE_EXPORT void DiseasePostLocalUpdate(MPDiseaseData *d, int64_t totalPop, int64_t infectedPop);
/* 1 when the disease crosses into (ld, c) from the infected neighbour (sourceLd, sourceC). */
PE_EXPORT int LandTransfer(MPDiseaseData *d, MPLocalDiseaseData *ld, MPCountryData *c, MPLocalDiseaseData *sourceLd, MPCountryData *sourceC, double landRoutesMult);

/* Public order: a disease's unrest in its country, and the country's order from the sum. */
PE_EXPORT double GetPublicOrderEffect(MPLocalDiseaseData *ld);
PE_EXPORT void UpdatePublicOrder(MPCountryData *c, double infectedPublicOrder, double difficultyVariable);

/* The records' self-tests (MPDisease.TestLibrary, MPLocalDisease.TestLibrary): known changes. */
PE_EXPORT void DiseaseTest(MPDiseaseData *d);
PE_EXPORT void LocalDiseaseTest(MPLocalDiseaseData *ld);
PE_EXPORT void CountryTest(MPCountryData *c);

/* For the layout test: a record's size and a field's offset (record 0 MPDiseaseData,
 * 1 MPLocalDiseaseData, 2 MPCountryData); -1 for an unknown record or field. */
PE_EXPORT int RecordSize(int record);
PE_EXPORT int RecordFieldOffset(int record, const char *name);

#endif
