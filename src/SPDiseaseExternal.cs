using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The C# side of the single player simulation library "PlagueExternal". The records
/// (SPDiseaseData, SPCountryData, SPLocalDiseaseData) are pinned for the length of each call and
/// passed by address, so the native side reads and writes their fields in place; it must not keep
/// an address after the call returns.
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

	[DllImport("PlagueExternal", EntryPoint = "DiseaseUpdate_FakeNews")]
	private static extern void DiseaseUpdate_FakeNews(IntPtr d);

	[DllImport("PlagueExternal", EntryPoint = "DiseasePrepareTotals")]
	private static extern void DiseasePrepareTotals(IntPtr d);

	[DllImport("PlagueExternal", EntryPoint = "DiseaseCountryUpdate")]
	private static extern void DiseaseCountryUpdate(IntPtr d, IntPtr c, IntPtr ld);

	[DllImport("PlagueExternal", EntryPoint = "DiseasePostCountryUpdate_FakeNews")]
	private static extern void DiseasePostCountryUpdate_FakeNews(IntPtr d, int countryCount, long totalPopulation);

	[DllImport("PlagueExternal", EntryPoint = "DiseasePostLocalUpdate_FakeNews")]
	private static extern void DiseasePostLocalUpdate_FakeNews(IntPtr d, long totalPopulation);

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

	/// <summary>The global part of a fake news turn (cure research, priority, DNA income).</summary>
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

	/// <summary>Adds one country's figures for the disease into the disease's totals.</summary>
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

	/// <summary>Turns the summed totals into world percentages after the country pass.</summary>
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

	/// <summary>The end of a fake news turn, after every local disease has updated.</summary>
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

	private static void LibraryMissing(Exception e)
	{
		libraryAvailable = false;
		Debug.LogWarning("PlagueExternal is not available (" + e.Message + "); evo points and turns are written directly");
	}
}
