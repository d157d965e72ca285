using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The C# side of the native co-op library "PlagueExternalCoop" for diseases. SetDiseases,
/// SetCountries and SetLocalDiseases pin every record of the game and hand the addresses to the
/// library, which keeps them: the per-turn calls then pass a disease's registered pointer, and the
/// library reads and writes the records in place. Pointers stay valid until the next matching Set
/// call or Cleanup.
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
	/// The native self-test on the record (see CoopDisease.TestLibrary), pinned for the call only.
	/// </summary>
	public static void DiseaseTest(CoopDiseaseData d)
	{
		GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
		try
		{
			DiseaseTest(h.AddrOfPinnedObject());
		}
		finally
		{
			h.Free();
		}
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
		SetDiseases(diseasePointers, d.Length);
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
		SetCountries(countryPointers, c.Length);
	}

	/// <summary>
	/// Same as SetDiseases for local diseases, ordered by disease, then by country.
	/// </summary>
	public static void SetLocalDiseases(CoopLocalDiseaseData[] ld)
	{
		Release(localDiseaseHandles);
		localDiseaseHandles = Pin(ld, out localDiseasePointers);
		localDiseases = ld;
		SetLocalDiseases(localDiseasePointers, ld.Length);
	}

	/// <summary>
	/// The global part of the disease's turn: whether the world notices it, its priority and
	/// awareness.
	/// </summary>
	public static void DiseaseUpdate(CoopDiseaseData d, long totalPop)
	{
		DiseaseUpdate(GetPointer(d), totalPop);
	}

	/// <summary>
	/// The end of the disease's turn, after every local disease has updated: the world totals and
	/// percentages of the disease, the changes of the turn, the cure's progress and the DNA income
	/// of the turn. controlledOfTotal is every
	/// controlled infected person in the world (both diseases), corpsesControlled every dead one.
	/// </summary>
	public static void DiseasePostLocalUpdate(CoopDiseaseData d, long totalPop, long controlledOfTotal, long corpsesControlled)
	{
		DiseasePostLocalUpdate(GetPointer(d), totalPop, controlledOfTotal, corpsesControlled);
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
			DiseaseInitialise(h.AddrOfPinnedObject());
		}
		finally
		{
			h.Free();
		}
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
		return GetGeneticDriftCost(p, cost);
	}

	/// <summary>
	/// Whether the evo points were only changed through SetEvoPoints; any positive native result
	/// counts as true.
	/// </summary>
	public static bool CheckEvo(CoopDiseaseData d)
	{
		return CheckEvo(GetPointer(d)) > 0;
	}

	/// <summary>
	/// Sets the evo points: the library writes _evoPoints and its shadow copy _ep2. An
	/// unregistered record is pinned for the call only.
	/// </summary>
	public static void SetEvoPoints(CoopDiseaseData d, int points)
	{
		IntPtr p = GetPointer(d, true);
		if (p == IntPtr.Zero)
		{
			GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
			try
			{
				SetEvoPoints(h.AddrOfPinnedObject(), points);
			}
			finally
			{
				h.Free();
			}
		}
		else
		{
			SetEvoPoints(p, points);
		}
	}

	/// <summary>
	/// Whether the turn was only changed through SetTurn; any positive native result counts as
	/// true.
	/// </summary>
	public static bool CheckTurn(CoopDiseaseData d)
	{
		return CheckTurn(GetPointer(d)) > 0;
	}

	/// <summary>
	/// Sets the turn: the library writes _turnNumber and its shadow copy _t2. An unregistered
	/// record is pinned for the call only.
	/// </summary>
	public static void SetTurn(CoopDiseaseData d, int turn)
	{
		IntPtr p = GetPointer(d, true);
		if (p == IntPtr.Zero)
		{
			GCHandle h = GCHandle.Alloc(d, GCHandleType.Pinned);
			try
			{
				SetTurn(h.AddrOfPinnedObject(), turn);
			}
			finally
			{
				h.Free();
			}
		}
		else
		{
			SetTurn(p, turn);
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
