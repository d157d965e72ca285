using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The C# side of the native co-op library "PlagueExternalCoop" for diseases. SetDiseases,
/// SetCountries and SetLocalDiseases pin every record of the game and hand the addresses to the
/// library, which keeps them: the per-turn calls then pass a disease's registered pointer, and the
/// library reads and writes the records in place. Pointers stay valid until the next matching Set
/// call or Cleanup. When the library cannot be loaded (libraryAvailable turns false), the records
/// are still pinned and registered here, and CoopSimulation does the library's work on them, so a
/// co-op game still runs.
/// </summary>
public class CoopDiseaseExternal
{
	public static GCHandle[] diseaseHandles;
	public static IntPtr[] diseasePointers;
	public static GCHandle[] countryHandles;
	public static IntPtr[] countryPointers;
	public static GCHandle[] localDiseaseHandles;
	public static IntPtr[] localDiseasePointers;

	/// <summary>The registered records, in the order of the pointer arrays above.</summary>
	public static CoopDiseaseData[] diseases;
	public static CoopCountryData[] countries;
	public static CoopLocalDiseaseData[] localDiseases;

	/// <summary>
	/// False once the library could not be loaded (or lacks an entry point); from then on every
	/// call of this class and of CoopLocalDiseaseExternal goes to CoopSimulation.
	/// </summary>
	public static bool libraryAvailable = true;

	[DllImport("PlagueExternalCoop", EntryPoint = "DiseaseTest")]
	public static extern void DiseaseTest(IntPtr d);
	[DllImport("PlagueExternalCoop", EntryPoint = "SetDiseases")]
	public static extern void SetDiseases(IntPtr[] d, int num);
	[DllImport("PlagueExternalCoop", EntryPoint = "SetCountries")]
	public static extern void SetCountries(IntPtr[] c, int num);
	[DllImport("PlagueExternalCoop", EntryPoint = "SetLocalDiseases")]
	public static extern void SetLocalDiseases(IntPtr[] ld, int num);
	[DllImport("PlagueExternalCoop", EntryPoint = "DiseaseUpdate")]
	public static extern void DiseaseUpdate(IntPtr d, long totalPop);
	[DllImport("PlagueExternalCoop", EntryPoint = "DiseasePostLocalUpdate")]
	public static extern void DiseasePostLocalUpdate(IntPtr d, long totalPop, long controlledOfTotal, long corpsesControlled);
	[DllImport("PlagueExternalCoop", EntryPoint = "DiseaseInitialise")]
	public static extern void DiseaseInitialise(IntPtr d);
	[DllImport("PlagueExternalCoop", EntryPoint = "GetGeneticDriftCost")]
	public static extern int GetGeneticDriftCost(IntPtr d, int cost);
	[DllImport("PlagueExternalCoop", EntryPoint = "CheckEvo")]
	public static extern int CheckEvo(IntPtr d);
	[DllImport("PlagueExternalCoop", EntryPoint = "SetEvoPoints")]
	public static extern void SetEvoPoints(IntPtr d, int points);
	[DllImport("PlagueExternalCoop", EntryPoint = "CheckTurn")]
	public static extern int CheckTurn(IntPtr d);
	[DllImport("PlagueExternalCoop", EntryPoint = "SetTurn")]
	public static extern void SetTurn(IntPtr d, int turn);

	/// <summary>
	/// Runs a native call; true when it ran. A missing library or entry point is logged once and
	/// switches the class to CoopSimulation (false).
	/// </summary>
	public static bool TryNative(Action call)
	{
		if (!libraryAvailable)
		{
			return false;
		}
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
		return false;
	}

	private static void LibraryMissing(Exception e)
	{
		libraryAvailable = false;
		Debug.LogWarning("PlagueExternalCoop is not available (" + e.Message + "); the co-op simulation runs managed (CoopSimulation)");
	}

	/// <summary>
	/// The native self-test on the record (see CoopDisease.TestLibrary), pinned for the call only.
	/// Without the library CoopSimulation applies the same changes.
	/// </summary>
	public static void DiseaseTest(CoopDiseaseData d)
	{
		GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
		try
		{
			IntPtr p = h.AddrOfPinnedObject();
			if (TryNative(() => DiseaseTest(p)))
			{
				return;
			}
		}
		finally
		{
			h.Free();
		}
		CoopSimulation.DiseaseTest(d);
	}

	/// <summary>
	/// The registered pointer of the disease (by id), or IntPtr.Zero when the data is null, nothing
	/// is registered or the id is past the end; an error is logged unless ignoreError is set.
	/// CoopDisease.EvolveTech queues evolutions while this is zero.
	/// </summary>
	public static IntPtr GetPointer(CoopDiseaseData d, bool ignoreError = false)
	{
		if (d != null && diseasePointers != null && d.id >= 0 && d.id < diseasePointers.Length)
		{
			return diseasePointers[d.id];
		}
		if (!ignoreError)
		{
			Debug.LogError("Unable to get pointer for: " + (d == null ? -1 : d.id));
		}
		return IntPtr.Zero;
	}

	/// <summary>
	/// Local diseases are registered disease-major: diseaseID * countryCount + countryNumber.
	/// IntPtr.Zero (and an error) when they are not registered.
	/// </summary>
	public static IntPtr GetPointer(CoopLocalDiseaseData ld)
	{
		if (localDiseasePointers == null || countryPointers == null)
		{
			Debug.LogError("Local diseases not registered: " + ld.diseaseID + "/" + ld.countryNumber);
			return IntPtr.Zero;
		}
		return localDiseasePointers[(ld.diseaseID * countryPointers.Length) + ld.countryNumber];
	}

	/// <summary>
	/// countryNumber is the country's position in the array given to SetCountries. IntPtr.Zero
	/// (and an error) when the countries are not registered.
	/// </summary>
	public static IntPtr GetPointer(CoopCountryData c)
	{
		if (countryPointers == null)
		{
			Debug.LogError("Countries not registered: " + c.countryNumber);
			return IntPtr.Zero;
		}
		return countryPointers[c.countryNumber];
	}

	private static void Release(GCHandle[] handles)
	{
		if (handles == null)
		{
			return;
		}
		foreach (GCHandle h in handles)
		{
			// IsAllocated guards against freeing a handle twice, which would throw.
			if (h.IsAllocated)
			{
				h.Free();
			}
		}
	}

	private static GCHandle[] Pin(object[] records, out IntPtr[] pointers)
	{
		GCHandle[] handles = new GCHandle[records.Length];
		pointers = new IntPtr[records.Length];
		for (int i = 0; i < records.Length; i++)
		{
			GCHandle h = GCHandle.Alloc(records[i], GCHandleType.Pinned);
			handles[i] = h;
			pointers[i] = h.AddrOfPinnedObject();
		}
		return handles;
	}

	/// <summary>
	/// Frees the previous pins, pins every disease record (index = disease id) and registers the
	/// addresses with the library.
	/// </summary>
	public static void SetDiseases(CoopDiseaseData[] d)
	{
		Release(diseaseHandles);
		diseaseHandles = Pin(d, out diseasePointers);
		diseases = d;
		IntPtr[] pointers = diseasePointers;
		TryNative(() => SetDiseases(pointers, d.Length));
	}

	/// <summary>
	/// Same as SetDiseases for countries (index = countryNumber). Call it before SetLocalDiseases:
	/// the local index uses the country count.
	/// </summary>
	public static void SetCountries(CoopCountryData[] c)
	{
		Release(countryHandles);
		countryHandles = Pin(c, out countryPointers);
		countries = c;
		IntPtr[] pointers = countryPointers;
		TryNative(() => SetCountries(pointers, c.Length));
	}

	/// <summary>
	/// Same as SetDiseases for local diseases, ordered by disease, then by country.
	/// </summary>
	public static void SetLocalDiseases(CoopLocalDiseaseData[] ld)
	{
		Release(localDiseaseHandles);
		localDiseaseHandles = Pin(ld, out localDiseasePointers);
		localDiseases = ld;
		IntPtr[] pointers = localDiseasePointers;
		TryNative(() => SetLocalDiseases(pointers, ld.Length));
	}

	/// <summary>
	/// The global part of the disease's turn: advances its turn, works out awareness, priority
	/// and cure research, and the DNA income of the turn.
	/// </summary>
	public static void DiseaseUpdate(CoopDiseaseData d, long totalPop)
	{
		IntPtr p = GetPointer(d);
		if (!TryNative(() => DiseaseUpdate(p, totalPop)))
		{
			CoopSimulation.DiseaseUpdate(d, totalPop);
		}
	}

	/// <summary>
	/// The end of the disease's turn, after every local disease has updated: the world totals and
	/// percentages of the disease and the changes of the turn. controlledOfTotal is every
	/// controlled infected person in the world (both diseases), corpsesControlled every dead one.
	/// </summary>
	public static void DiseasePostLocalUpdate(CoopDiseaseData d, long totalPop, long controlledOfTotal, long corpsesControlled)
	{
		IntPtr p = GetPointer(d);
		if (!TryNative(() => DiseasePostLocalUpdate(p, totalPop, controlledOfTotal, corpsesControlled)))
		{
			CoopSimulation.DiseasePostLocalUpdate(d, totalPop, controlledOfTotal, corpsesControlled);
		}
	}

	/// <summary>
	/// Sets the disease's starting values. Pinned for the call only, so it also works before
	/// SetDiseases.
	/// </summary>
	public static void DiseaseInitialise(CoopDiseaseData d)
	{
		GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
		try
		{
			IntPtr p = h.AddrOfPinnedObject();
			if (TryNative(() => DiseaseInitialise(p)))
			{
				return;
			}
		}
		finally
		{
			h.Free();
		}
		CoopSimulation.DiseaseInitialise(d);
	}

	/// <summary>
	/// The evolve price after genetic drift. Without a registered pointer the cost is returned
	/// unchanged, so drift adds nothing rather than failing.
	/// </summary>
	public static int GetGeneticDriftCost(CoopDiseaseData d, int cost)
	{
		IntPtr p = GetPointer(d, true);
		if (p == IntPtr.Zero)
		{
			return cost;
		}
		int result = cost;
		if (!TryNative(() => result = GetGeneticDriftCost(p, cost)))
		{
			result = CoopSimulation.GetGeneticDriftCost(d, cost);
		}
		return result;
	}

	/// <summary>
	/// Whether the evo points were only changed through SetEvoPoints; any positive native result
	/// counts as true.
	/// </summary>
	public static bool CheckEvo(CoopDiseaseData d)
	{
		IntPtr p = GetPointer(d, true);
		int result = 0;
		if (p != IntPtr.Zero && TryNative(() => result = CheckEvo(p)))
		{
			return result > 0;
		}
		return d._ep2 == d._evoPoints;
	}

	/// <summary>
	/// Sets the evo points: the library writes _evoPoints and its shadow copy _ep2. An
	/// unregistered record is pinned for the call only.
	/// </summary>
	public static void SetEvoPoints(CoopDiseaseData d, int points)
	{
		IntPtr p = GetPointer(d, true);
		bool done;
		if (p == IntPtr.Zero)
		{
			GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
			try
			{
				IntPtr tmp = h.AddrOfPinnedObject();
				done = TryNative(() => SetEvoPoints(tmp, points));
			}
			finally
			{
				h.Free();
			}
		}
		else
		{
			done = TryNative(() => SetEvoPoints(p, points));
		}
		if (!done)
		{
			d._evoPoints = points;
			d._ep2 = points;
		}
	}

	/// <summary>
	/// Whether the turn was only changed through SetTurn; any positive native result counts as
	/// true.
	/// </summary>
	public static bool CheckTurn(CoopDiseaseData d)
	{
		IntPtr p = GetPointer(d, true);
		int result = 0;
		if (p != IntPtr.Zero && TryNative(() => result = CheckTurn(p)))
		{
			return result > 0;
		}
		return d._t2 == d._turnNumber;
	}

	/// <summary>
	/// Sets the turn: the library writes _turnNumber and its shadow copy _t2. An unregistered
	/// record is pinned for the call only.
	/// </summary>
	public static void SetTurn(CoopDiseaseData d, int turn)
	{
		IntPtr p = GetPointer(d, true);
		bool done;
		if (p == IntPtr.Zero)
		{
			GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
			try
			{
				IntPtr tmp = h.AddrOfPinnedObject();
				done = TryNative(() => SetTurn(tmp, turn));
			}
			finally
			{
				h.Free();
			}
		}
		else
		{
			done = TryNative(() => SetTurn(p, turn));
		}
		if (!done)
		{
			d._turnNumber = turn;
			d._t2 = turn;
		}
	}

	/// <summary>
	/// Releases every pin and forgets the registered records (CoopWorld does this when the world
	/// goes). Afterwards disease lookups return IntPtr.Zero; calling it twice is harmless.
	/// </summary>
	public static void Cleanup()
	{
		Release(diseaseHandles);
		diseaseHandles = null;
		diseasePointers = null;
		diseases = null;

		Release(countryHandles);
		countryHandles = null;
		countryPointers = null;
		countries = null;

		Release(localDiseaseHandles);
		localDiseaseHandles = null;
		localDiseasePointers = null;
		localDiseases = null;
	}
}
