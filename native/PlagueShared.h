/* The helpers every simulation library shares (PlagueShared.c, built into each one). The library's
 * header names its records DiseaseRecord, LocalDiseaseRecord and CountryRecord before including
 * this one, and the library gives its own RandUnit and Alive. */
#ifndef PLAGUE_SHARED_H
#define PLAGUE_SHARED_H

#include <stdint.h>

#if defined(_WIN32)
#define PE_EXPORT __declspec(dllexport)
#else
#define PE_EXPORT __attribute__((visibility("default")))
#endif

/* A medical budget this large counts as full (the largest in the world data). */
#define FULL_MEDICAL_BUDGET 20.0

/* The callbacks (C# [UnmanagedFunctionPointer(Cdecl)] delegates). The int one includes max. */
typedef void (*PE_DebugFunction)(const char *message);
typedef int (*PE_IntRandFunction)(int min, int max);

PE_EXPORT void SetDebugFunction(PE_DebugFunction fp);
PE_EXPORT void SetIntRandFunction(PE_IntRandFunction fp);

/* Evo points and turn, with their shadow copies _ep2 and _t2. */
PE_EXPORT void SetEvoPoints(DiseaseRecord *d, int points);
PE_EXPORT void SetTurn(DiseaseRecord *d, int turn);

/* To the game's debug function, or to stderr under the library's name. */
void Log(const char *message);
/* A random number from 0 to 1 (the library's). */
double RandUnit(void);
/* True with the given chance. */
int Roll(double chance);
double Clamp(double value, double min, double max);
double Max(double a, double b);
/* A number of people: the whole part, plus one with the chance of the fraction. */
int64_t RoundPeople(double amount);
int Crossed(double before, double now, double threshold);

int64_t AllInfected(const LocalDiseaseRecord *ld);
/* The country's living (the library's). */
int64_t Alive(const CountryRecord *c);
/* The disease's infected share of the country's living, 0 to 1. */
double InfectedShare(const LocalDiseaseRecord *ld, const CountryRecord *c);
/* 1 plus the disease's modifier for each climate, wealth and density trait of the country, at
 * least 0.1. */
double Suitability(const DiseaseRecord *d, const CountryRecord *c);
/* Crowding: 1 at 50 people per square km, the square root of the ratio elsewhere, from 0.5 to
 * 2; 1 when the density is unknown. */
double DensityFactor(const CountryRecord *c);
double MedicalBudgetShare(const CountryRecord *c);
/* The global values never exceed their caps (a cap of 0 is one that is not set). */
void CapGlobals(DiseaseRecord *d);

#endif
