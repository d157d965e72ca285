using System;
using System.Runtime.InteropServices;

/// <summary>
/// The C# side of the native co-op library "PlagueExternalCoop" for one disease in one country:
/// the local turn and the spread along land, air and sea routes. The records passed must have
/// been registered with CoopDiseaseExternal.SetDiseases / SetCountries / SetLocalDiseases; their
/// registered pointers go to the library, which works on them in place.
/// </summary>
public class CoopLocalDiseaseExternal
{
	[DllImport("PlagueExternalCoop", EntryPoint = "LocalDiseaseTest")]
	public static extern void LocalDiseaseTest(IntPtr ld);
	[DllImport("PlagueExternalCoop", EntryPoint = "LocalDiseaseUpdate")]
	public static extern void LocalDiseaseUpdate(IntPtr ld, IntPtr c, IntPtr d);
	[DllImport("PlagueExternalCoop", EntryPoint = "LocalDiseaseUpdateSecond")]
	public static extern void LocalDiseaseUpdateSecond(IntPtr ld, IntPtr c, IntPtr d);
	[DllImport("PlagueExternalCoop", EntryPoint = "LandTransfer")]
	public static extern int LandTransfer(IntPtr d, IntPtr ld, IntPtr c, IntPtr otherLd, IntPtr otherC, double landRoutesMult);
	[DllImport("PlagueExternalCoop", EntryPoint = "AirTransfer")]
	public static extern int AirTransfer(IntPtr d, IntPtr fromLd, IntPtr fromC, IntPtr toLd, IntPtr toC);
	[DllImport("PlagueExternalCoop", EntryPoint = "SeaTransfer")]
	public static extern int SeaTransfer(IntPtr d, IntPtr fromLd, IntPtr fromC, IntPtr toLd, IntPtr toC);

	/// <summary>
	/// The native self-test on the record (see CoopLocalDisease.TestLibrary), pinned for the call
	/// only.
	/// </summary>
	public static void LocalDiseaseTest(CoopLocalDiseaseData ld)
	{
		GCHandle h = GCHandle.Alloc(ld, GCHandleType.Pinned);
		try
		{
			LocalDiseaseTest(h.AddrOfPinnedObject());
		}
		finally
		{
			h.Free();
		}
	}

	/// <summary>
	/// The first half of the local turn: infection, deaths and cure in the country, and the local
	/// figures the country and the disease read afterwards.
	/// </summary>
	public static void LocalDiseaseUpdate(CoopLocalDiseaseData ld, CoopCountryData c, CoopDiseaseData d)
	{
		LocalDiseaseUpdate(CoopDiseaseExternal.GetPointer(ld), CoopDiseaseExternal.GetPointer(c), CoopDiseaseExternal.GetPointer(d));
	}

	/// <summary>
	/// The second half of the local turn, after land spread and cure planes: the percentages and
	/// the per-turn changes of the country.
	/// </summary>
	public static void LocalDiseaseUpdateSecond(CoopLocalDiseaseData ld, CoopCountryData c, CoopDiseaseData d)
	{
		LocalDiseaseUpdateSecond(CoopDiseaseExternal.GetPointer(ld), CoopDiseaseExternal.GetPointer(c), CoopDiseaseExternal.GetPointer(d));
	}

	/// <summary>
	/// Whether the disease crosses the land border into the country (ld, c) from the infected
	/// neighbour (otherLd, otherC) this turn; the caller then seeds a few infected.
	/// </summary>
	public static bool LandTransfer(CoopDiseaseData d, CoopLocalDiseaseData ld, CoopCountryData c, CoopLocalDiseaseData otherLd, CoopCountryData otherC, double landRoutesMult)
	{
		IntPtr pd = CoopDiseaseExternal.GetPointer(d);
		IntPtr pld = CoopDiseaseExternal.GetPointer(ld);
		IntPtr pc = CoopDiseaseExternal.GetPointer(c);
		IntPtr pold = CoopDiseaseExternal.GetPointer(otherLd);
		IntPtr poc = CoopDiseaseExternal.GetPointer(otherC);
		return LandTransfer(pd, pld, pc, pold, poc, landRoutesMult) > 0;
	}

	/// <summary>
	/// Whether a plane leaving the country (fromLd, fromC) for (toLd, toC) carries the disease;
	/// the caller then puts a few infected on board.
	/// </summary>
	public static bool AirTransfer(CoopDiseaseData d, CoopLocalDiseaseData fromLd, CoopCountryData fromC, CoopLocalDiseaseData toLd, CoopCountryData toC)
	{
		IntPtr pd = CoopDiseaseExternal.GetPointer(d);
		IntPtr pfl = CoopDiseaseExternal.GetPointer(fromLd);
		IntPtr pfc = CoopDiseaseExternal.GetPointer(fromC);
		IntPtr ptl = CoopDiseaseExternal.GetPointer(toLd);
		IntPtr ptc = CoopDiseaseExternal.GetPointer(toC);
		return AirTransfer(pd, pfl, pfc, ptl, ptc) > 0;
	}

	/// <summary>As AirTransfer, for a boat between two ports.</summary>
	public static bool SeaTransfer(CoopDiseaseData d, CoopLocalDiseaseData fromLd, CoopCountryData fromC, CoopLocalDiseaseData toLd, CoopCountryData toC)
	{
		IntPtr pd = CoopDiseaseExternal.GetPointer(d);
		IntPtr pfl = CoopDiseaseExternal.GetPointer(fromLd);
		IntPtr pfc = CoopDiseaseExternal.GetPointer(fromC);
		IntPtr ptl = CoopDiseaseExternal.GetPointer(toLd);
		IntPtr ptc = CoopDiseaseExternal.GetPointer(toC);
		return SeaTransfer(pd, pfl, pfc, ptl, ptc) > 0;
	}
}
