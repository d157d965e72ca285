/* PlagueExternal: the single player simulation library. The game (src/SPDiseaseExternal.cs,
 * src/SPPluginManager.cs) passes the addresses of its pinned records (PlagueRecords.h) and the
 * library reads and writes their fields in place during the call; it keeps no address after a
 * call returns. Random numbers come from the callbacks the game hands over at start, so a turn
 * is repeatable from the game's random seed. */
#ifndef PLAGUE_EXTERNAL_H
#define PLAGUE_EXTERNAL_H

#include <stdint.h>
#include "PlagueRecords.h"

/* The records under the names of the shared helpers. */
typedef SPDiseaseData DiseaseRecord;
typedef SPLocalDiseaseData LocalDiseaseRecord;
typedef SPCountryData CountryRecord;
#include "PlagueShared.h"

typedef float (*PE_FloatRandFunction)(float min, float max);

PE_EXPORT void SetFloatRandFunction(PE_FloatRandFunction fp);

/* Starting values the disease's data leaves unset. */
PE_EXPORT void DiseaseInitialise(SPDiseaseData *d);

/* A day, in the order the game calls them: the global step, the totals cleared, each country's
 * step (which adds the country into the totals), the world percentages and cure progress, the
 * game's own per-country pass, then the day's DNA. The _FakeNews forms are the fake news
 * scenario's: belief spreads as infection does, but nobody dies of it. */
PE_EXPORT void DiseaseUpdate(SPDiseaseData *d);
PE_EXPORT void DiseaseUpdate_FakeNews(SPDiseaseData *d);
PE_EXPORT void DiseasePrepareTotals(SPDiseaseData *d);
PE_EXPORT void DiseaseCountryUpdate(SPDiseaseData *d, SPCountryData *c, SPLocalDiseaseData *ld);
PE_EXPORT void DiseasePostCountryUpdate(SPDiseaseData *d, int countryCount, int64_t totalPopulation);
PE_EXPORT void DiseasePostCountryUpdate_FakeNews(SPDiseaseData *d, int countryCount, int64_t totalPopulation);
PE_EXPORT void DiseasePostLocalUpdate(SPDiseaseData *d, int64_t totalPopulation);
PE_EXPORT void DiseasePostLocalUpdate_FakeNews(SPDiseaseData *d, int64_t totalPopulation);

/* Spread between countries; each returns 1 when the disease crosses. Land: into (ld, c) from the
 * neighbour (sourceLd, sourceC). Air and sea: a plane or boat leaving (fromLd, fromC) for
 * (toLd, toC) carries infected travellers. */
PE_EXPORT int LandTransfer(SPDiseaseData *d, SPLocalDiseaseData *ld, SPCountryData *c, SPLocalDiseaseData *sourceLd, SPCountryData *sourceC, double landRoutesMult);
PE_EXPORT int AirTransfer(SPDiseaseData *d, SPLocalDiseaseData *fromLd, SPCountryData *fromC, SPLocalDiseaseData *toLd, SPCountryData *toC);
PE_EXPORT int SeaTransfer(SPDiseaseData *d, SPLocalDiseaseData *fromLd, SPCountryData *fromC, SPLocalDiseaseData *toLd, SPCountryData *toC);

/* For the layout test: a record's size and a field's offset (record 0 SPDiseaseData,
 * 1 SPLocalDiseaseData, 2 SPCountryData); -1 for an unknown record or field. */
PE_EXPORT int RecordSize(int record);
PE_EXPORT int RecordFieldOffset(int record, const char *name);

#endif
