using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The C# side of the single player simulation library "PlagueExternal" (native/). The records
/// (SPDiseaseData, SPCountryData, SPLocalDiseaseData) are pinned for the length of each call and
/// passed by address, so the native side reads and writes their fields in place; it keeps no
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
	private static extern void SetEvoPoints(IntPtr d, int points);

	[DllImport("PlagueExternal", EntryPoint = "SetTurn")]
	private static extern void SetTurn(IntPtr d, int turn);

	[DllImport("PlagueExternal", EntryPoint = "DiseaseInitialise")]
	private static extern void DiseaseInitialise(IntPtr d);

	[DllImport("PlagueExternal", EntryPoint = "DiseaseUpdate")]
	private static extern void DiseaseUpdate(IntPtr d);

	[DllImport("PlagueExternal", EntryPoint = "DiseaseUpdate_FakeNews")]
	private static extern void DiseaseUpdate_FakeNews(IntPtr d);

	[DllImport("PlagueExternal", EntryPoint = "DiseasePrepareTotals")]
	private static extern void DiseasePrepareTotals(IntPtr d);

	[DllImport("PlagueExternal", EntryPoint = "DiseaseCountryUpdate")]
	private static extern void DiseaseCountryUpdate(IntPtr d, IntPtr c, IntPtr ld);

	[DllImport("PlagueExternal", EntryPoint = "DiseasePostCountryUpdate")]
	private static extern void DiseasePostCountryUpdate(IntPtr d, int countryCount, long totalPopulation);

	[DllImport("PlagueExternal", EntryPoint = "DiseasePostCountryUpdate_FakeNews")]
	private static extern void DiseasePostCountryUpdate_FakeNews(IntPtr d, int countryCount, long totalPopulation);

	[DllImport("PlagueExternal", EntryPoint = "DiseasePostLocalUpdate")]
	private static extern void DiseasePostLocalUpdate(IntPtr d, long totalPopulation);

	[DllImport("PlagueExternal", EntryPoint = "DiseasePostLocalUpdate_FakeNews")]
	private static extern void DiseasePostLocalUpdate_FakeNews(IntPtr d, long totalPopulation);

	[DllImport("PlagueExternal", EntryPoint = "LandTransfer")]
	private static extern int LandTransfer(IntPtr d, IntPtr ld, IntPtr c, IntPtr sourceLd, IntPtr sourceC, double landRoutesMult);

	[DllImport("PlagueExternal", EntryPoint = "AirTransfer")]
	private static extern int AirTransfer(IntPtr d, IntPtr fromLd, IntPtr fromC, IntPtr toLd, IntPtr toC);

	[DllImport("PlagueExternal", EntryPoint = "SeaTransfer")]
	private static extern int SeaTransfer(IntPtr d, IntPtr fromLd, IntPtr fromC, IntPtr toLd, IntPtr toC);

	/// <summary>
	/// Sets the disease's evo points: the native side writes _evoPoints and its shadow copy _ep2.
	/// Without the library both are written here.
	/// </summary>
	public static void SetEvoPoints(SPDiseaseData d, int points)
	{
		if (libraryAvailable)
		{
			GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
			try
			{
				SetEvoPoints(h.AddrOfPinnedObject(), points);
				return;
			}
			catch (DllNotFoundException e)
			{
				LibraryMissing(e);
			}
			catch (EntryPointNotFoundException e)
			{
				LibraryMissing(e);
			}
			finally
			{
				h.Free();
			}
		}
		d._evoPoints = points;
		d._ep2 = points;
	}

	/// <summary>
	/// Sets the disease's turn: the native side writes _turnNumber and its shadow copy _t2.
	/// Without the library both are written here.
	/// </summary>
	public static void SetTurn(SPDiseaseData d, int turn)
	{
		if (libraryAvailable)
		{
			GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
			try
			{
				SetTurn(h.AddrOfPinnedObject(), turn);
				return;
			}
			catch (DllNotFoundException e)
			{
				LibraryMissing(e);
			}
			catch (EntryPointNotFoundException e)
			{
				LibraryMissing(e);
			}
			finally
			{
				h.Free();
			}
		}
		d._turnNumber = turn;
		d._t2 = turn;
	}

	/// <summary>
	/// Fills in the starting values the disease's data leaves unset (cure requirement, the win
	/// countdown, the nexus seeding chance) and brings the shadow copies in step.
	/// </summary>
	public static void DiseaseInitialise(SPDiseaseData d)
	{
		GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
		try
		{
			DiseaseInitialise(h.AddrOfPinnedObject());
		}
		finally
		{
			h.Free();
		}
	}

	/// <summary>The global part of a turn: caps, the world noticing the disease, priority and awareness.</summary>
	public static void DiseaseUpdate(SPDiseaseData d)
	{
		GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
		try
		{
			DiseaseUpdate(h.AddrOfPinnedObject());
		}
		finally
		{
			h.Free();
		}
	}

	/// <summary>The global part of a fake news turn; it also marks the fake news as started once anyone believes it.</summary>
	public static void DiseaseUpdate_FakeNews(SPDiseaseData d)
	{
		GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
		try
		{
			DiseaseUpdate_FakeNews(h.AddrOfPinnedObject());
		}
		finally
		{
			h.Free();
		}
	}

	/// <summary>Clears the disease's totals before DiseaseCountryUpdate adds each country in.</summary>
	public static void DiseasePrepareTotals(SPDiseaseData d)
	{
		GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
		try
		{
			DiseasePrepareTotals(h.AddrOfPinnedObject());
		}
		finally
		{
			h.Free();
		}
	}

	/// <summary>
	/// The disease's day in one country (infection, deaths, cure, priority, the government's
	/// answer, cure research), then adds the country's figures into the disease's totals.
	/// </summary>
	public static void DiseaseCountryUpdate(SPDiseaseData d, SPCountryData c, SPLocalDiseaseData ld)
	{
		GCHandle hd = GCHandle.Alloc(d, GCHandleType.Pinned);
		GCHandle hc = GCHandle.Alloc(c, GCHandleType.Pinned);
		GCHandle hld = GCHandle.Alloc(ld, GCHandleType.Pinned);
		try
		{
			DiseaseCountryUpdate(hd.AddrOfPinnedObject(), hc.AddrOfPinnedObject(), hld.AddrOfPinnedObject());
		}
		finally
		{
			hld.Free();
			hc.Free();
			hd.Free();
		}
	}

	/// <summary>Turns the summed totals into world percentages and averages, and advances the cure.</summary>
	public static void DiseasePostCountryUpdate(SPDiseaseData d, int countryCount, long totalPopulation)
	{
		GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
		try
		{
			DiseasePostCountryUpdate(h.AddrOfPinnedObject(), countryCount, totalPopulation);
		}
		finally
		{
			h.Free();
		}
	}

	/// <summary>DiseasePostCountryUpdate for a fake news turn.</summary>
	public static void DiseasePostCountryUpdate_FakeNews(SPDiseaseData d, int countryCount, long totalPopulation)
	{
		GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
		try
		{
			DiseasePostCountryUpdate_FakeNews(h.AddrOfPinnedObject(), countryCount, totalPopulation);
		}
		finally
		{
			h.Free();
		}
	}

	/// <summary>The end of a turn, after every local disease has updated: the day's DNA from new infections and deaths.</summary>
	public static void DiseasePostLocalUpdate(SPDiseaseData d, long totalPopulation)
	{
		GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
		try
		{
			DiseasePostLocalUpdate(h.AddrOfPinnedObject(), totalPopulation);
		}
		finally
		{
			h.Free();
		}
	}

	/// <summary>The end of a fake news turn: DNA from new believers.</summary>
	public static void DiseasePostLocalUpdate_FakeNews(SPDiseaseData d, long totalPopulation)
	{
		GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
		try
		{
			DiseasePostLocalUpdate_FakeNews(h.AddrOfPinnedObject(), totalPopulation);
		}
		finally
		{
			h.Free();
		}
	}

	/// <summary>
	/// Whether the disease crosses the land border into (ld, c) from the neighbour (sourceLd,
	/// sourceC) today.
	/// </summary>
	public static bool LandTransfer(SPDiseaseData d, SPLocalDiseaseData ld, SPCountryData c, SPLocalDiseaseData sourceLd, SPCountryData sourceC, double landRoutesMult)
	{
		GCHandle hd = GCHandle.Alloc(d, GCHandleType.Pinned);
		GCHandle hld = GCHandle.Alloc(ld, GCHandleType.Pinned);
		GCHandle hc = GCHandle.Alloc(c, GCHandleType.Pinned);
		GCHandle hsld = GCHandle.Alloc(sourceLd, GCHandleType.Pinned);
		GCHandle hsc = GCHandle.Alloc(sourceC, GCHandleType.Pinned);
		try
		{
			return LandTransfer(hd.AddrOfPinnedObject(), hld.AddrOfPinnedObject(), hc.AddrOfPinnedObject(), hsld.AddrOfPinnedObject(), hsc.AddrOfPinnedObject(), landRoutesMult) != 0;
		}
		finally
		{
			hsc.Free();
			hsld.Free();
			hc.Free();
			hld.Free();
			hd.Free();
		}
	}

	/// <summary>Whether a plane leaving (fromLd, fromC) for (toLd, toC) carries infected travellers.</summary>
	public static bool AirTransfer(SPDiseaseData d, SPLocalDiseaseData fromLd, SPCountryData fromC, SPLocalDiseaseData toLd, SPCountryData toC)
	{
		return RouteTransfer(true, d, fromLd, fromC, toLd, toC);
	}

	/// <summary>Whether a boat leaving (fromLd, fromC) for (toLd, toC) carries infected travellers.</summary>
	public static bool SeaTransfer(SPDiseaseData d, SPLocalDiseaseData fromLd, SPCountryData fromC, SPLocalDiseaseData toLd, SPCountryData toC)
	{
		return RouteTransfer(false, d, fromLd, fromC, toLd, toC);
	}

	private static bool RouteTransfer(bool air, SPDiseaseData d, SPLocalDiseaseData fromLd, SPCountryData fromC, SPLocalDiseaseData toLd, SPCountryData toC)
	{
		GCHandle hd = GCHandle.Alloc(d, GCHandleType.Pinned);
		GCHandle hfld = GCHandle.Alloc(fromLd, GCHandleType.Pinned);
		GCHandle hfc = GCHandle.Alloc(fromC, GCHandleType.Pinned);
		GCHandle htld = GCHandle.Alloc(toLd, GCHandleType.Pinned);
		GCHandle htc = GCHandle.Alloc(toC, GCHandleType.Pinned);
		try
		{
			IntPtr pd = hd.AddrOfPinnedObject();
			IntPtr pfld = hfld.AddrOfPinnedObject();
			IntPtr pfc = hfc.AddrOfPinnedObject();
			IntPtr ptld = htld.AddrOfPinnedObject();
			IntPtr ptc = htc.AddrOfPinnedObject();
			return (air ? AirTransfer(pd, pfld, pfc, ptld, ptc) : SeaTransfer(pd, pfld, pfc, ptld, ptc)) != 0;
		}
		finally
		{
			htc.Free();
			htld.Free();
			hfc.Free();
			hfld.Free();
			hd.Free();
		}
	}

	private static void LibraryMissing(Exception e)
	{
		libraryAvailable = false;
		Debug.LogWarning("PlagueExternal is not available (" + e.Message + "); evo points and turns are written directly");
	}
}
