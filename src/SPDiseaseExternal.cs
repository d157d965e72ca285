using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The C# side of the single player simulation library "PlagueExternal" (native/). The records
/// (SPDiseaseData, SPCountryData, SPLocalDiseaseData) are blittable classes, which the call pins
/// for its length and passes by address, so the native side reads and writes their fields in place; it keeps no
/// address after the call returns. A day runs DiseaseUpdate, DiseasePrepareTotals, then
/// DiseaseCountryUpdate for each country, DiseasePostCountryUpdate, the game's own pass over the
/// countries (LandTransfer, AirTransfer and SeaTransfer decide the spread between them) and
/// DiseasePostLocalUpdate; the fake news scenario has its own forms of the disease-wide calls.
/// </summary>
public static class SPDiseaseExternal
{
	/// <summary>
	/// False once the library could not be loaded. SetEvoPoints and SetTurn then write the
	/// record's fields themselves, so a game can be set up without the library.
	/// </summary>
	public static bool libraryAvailable = true;

	[DllImport("PlagueExternal", EntryPoint = "SetEvoPoints")]
	private static extern void LibrarySetEvoPoints(SPDiseaseData d, int points);

	[DllImport("PlagueExternal", EntryPoint = "SetTurn")]
	private static extern void LibrarySetTurn(SPDiseaseData d, int turn);

	/// <summary>
	/// Sets the disease's evo points: the native side writes _evoPoints and its shadow copy _ep2.
	/// Without the library both are written here.
	/// </summary>
	public static void SetEvoPoints(SPDiseaseData d, int points)
	{
		if (!CallLibrary(() => LibrarySetEvoPoints(d, points)))
		{
			d._evoPoints = points;
			d._ep2 = points;
		}
	}

	/// <summary>
	/// Sets the disease's turn: the native side writes _turnNumber and its shadow copy _t2.
	/// Without the library both are written here.
	/// </summary>
	public static void SetTurn(SPDiseaseData d, int turn)
	{
		if (!CallLibrary(() => LibrarySetTurn(d, turn)))
		{
			d._turnNumber = turn;
			d._t2 = turn;
		}
	}

	/// <summary>
	/// Fills in the starting values the disease's data leaves unset (cure requirement, the win
	/// countdown, the nexus seeding chance) and brings the shadow copies in step.
	/// </summary>
	[DllImport("PlagueExternal")]
	public static extern void DiseaseInitialise(SPDiseaseData d);

	/// <summary>The global part of a turn: caps, the world noticing the disease, priority and awareness.</summary>
	[DllImport("PlagueExternal")]
	public static extern void DiseaseUpdate(SPDiseaseData d);

	/// <summary>The global part of a fake news turn; it also marks the fake news as started once anyone believes it.</summary>
	[DllImport("PlagueExternal")]
	public static extern void DiseaseUpdate_FakeNews(SPDiseaseData d);

	/// <summary>Clears the disease's totals before DiseaseCountryUpdate adds each country in.</summary>
	[DllImport("PlagueExternal")]
	public static extern void DiseasePrepareTotals(SPDiseaseData d);

	/// <summary>
	/// The disease's day in one country (infection, deaths, cure, priority, the government's
	/// answer, cure research), then adds the country's figures into the disease's totals.
	/// </summary>
	[DllImport("PlagueExternal")]
	public static extern void DiseaseCountryUpdate(SPDiseaseData d, SPCountryData c, SPLocalDiseaseData ld);

	/// <summary>Turns the summed totals into world percentages and averages, and advances the cure.</summary>
	[DllImport("PlagueExternal")]
	public static extern void DiseasePostCountryUpdate(SPDiseaseData d, int countryCount, long totalPopulation);

	/// <summary>DiseasePostCountryUpdate for a fake news turn.</summary>
	[DllImport("PlagueExternal")]
	public static extern void DiseasePostCountryUpdate_FakeNews(SPDiseaseData d, int countryCount, long totalPopulation);

	/// <summary>The end of a turn, after every local disease has updated: the day's DNA from new infections and deaths.</summary>
	[DllImport("PlagueExternal")]
	public static extern void DiseasePostLocalUpdate(SPDiseaseData d, long totalPopulation);

	/// <summary>The end of a fake news turn: DNA from new believers.</summary>
	[DllImport("PlagueExternal")]
	public static extern void DiseasePostLocalUpdate_FakeNews(SPDiseaseData d, long totalPopulation);

	/// <summary>
	/// Whether the disease crosses the land border into (ld, c) from the neighbour (sourceLd,
	/// sourceC) today.
	/// </summary>
	[DllImport("PlagueExternal")]
	public static extern bool LandTransfer(SPDiseaseData d, SPLocalDiseaseData ld, SPCountryData c, SPLocalDiseaseData sourceLd, SPCountryData sourceC, double landRoutesMult);

	/// <summary>Whether a plane leaving (fromLd, fromC) for (toLd, toC) carries infected travellers.</summary>
	[DllImport("PlagueExternal")]
	public static extern bool AirTransfer(SPDiseaseData d, SPLocalDiseaseData fromLd, SPCountryData fromC, SPLocalDiseaseData toLd, SPCountryData toC);

	/// <summary>Whether a boat leaving (fromLd, fromC) for (toLd, toC) carries infected travellers.</summary>
	[DllImport("PlagueExternal")]
	public static extern bool SeaTransfer(SPDiseaseData d, SPLocalDiseaseData fromLd, SPCountryData fromC, SPLocalDiseaseData toLd, SPCountryData toC);

	/// <summary>Runs the library's call; false, without it, once the library could not be loaded.</summary>
	private static bool CallLibrary(Action call)
	{
		if (libraryAvailable)
		{
			try
			{
				call();
				return true;
			}
			catch (DllNotFoundException e)
			{
				LibraryMissing(e);
			}
			catch (EntryPointNotFoundException e)
			{
				LibraryMissing(e);
			}
		}
		return false;
	}

	private static void LibraryMissing(Exception e)
	{
		libraryAvailable = false;
		Debug.LogWarning("PlagueExternal is not available (" + e.Message + "); evo points and turns are written directly");
	}
}
