using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Binding of the versus native library "PlagueExternalMP" for the per-country step of a disease.
/// The native side reads and writes the records in place through raw pointers. A record that was
/// registered through MPDiseaseExternal.SetDiseases / SetCountries / SetLocalDiseases is passed by
/// its long-lived registered pointer; one that was not (a test record, or a call before the world
/// registered its records) is pinned only for the length of the call, so the native side must not
/// keep that address.
/// </summary>
public class MPLocalDiseaseExternal
{
    [DllImport("PlagueExternalMP")]
    public static extern void LocalDiseaseTest(IntPtr ld);
    [DllImport("PlagueExternalMP")]
    public static extern void LocalDiseaseUpdate(IntPtr ld, IntPtr c, IntPtr d);
    [DllImport("PlagueExternalMP")]
    public static extern void LocalDiseaseUpdateSecond(IntPtr ld, IntPtr c, IntPtr d);
    [DllImport("PlagueExternalMP")]
    public static extern int LandTransfer(IntPtr d, IntPtr ld, IntPtr c, IntPtr sourceLd, IntPtr sourceC, double landRoutesMult);

    /// <summary>
    /// Debug self-test (MPLocalDisease.TestLibrary): the native side applies its known changes to
    /// the record. Pinned for the call only.
    /// </summary>
    public static void LocalDiseaseTest(MPLocalDiseaseData ld)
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
    /// First native pass of one disease in one country: the population transitions and the local
    /// priority and cure values, read from and written to the three records.
    /// </summary>
    public static void LocalDiseaseUpdate(MPLocalDiseaseData ld, MPCountryData c, MPDiseaseData d)
    {
        GCHandle ldPin = default(GCHandle);
        GCHandle cPin = default(GCHandle);
        GCHandle dPin = default(GCHandle);
        try
        {
            LocalDiseaseUpdate(Pointer(ld, ref ldPin), Pointer(c, ref cPin), Pointer(d, ref dPin));
        }
        finally
        {
            Release(ref ldPin);
            Release(ref cPin);
            Release(ref dPin);
        }
    }

    /// <summary>
    /// Second native pass, run after the land transfers and the cure plane of the tick.
    /// </summary>
    public static void LocalDiseaseUpdateSecond(MPLocalDiseaseData ld, MPCountryData c, MPDiseaseData d)
    {
        GCHandle ldPin = default(GCHandle);
        GCHandle cPin = default(GCHandle);
        GCHandle dPin = default(GCHandle);
        try
        {
            LocalDiseaseUpdateSecond(Pointer(ld, ref ldPin), Pointer(c, ref cPin), Pointer(d, ref dPin));
        }
        finally
        {
            Release(ref ldPin);
            Release(ref cPin);
            Release(ref dPin);
        }
    }

    /// <summary>
    /// The chance roll that the disease crosses a land border into a country it has not infected
    /// yet: ld and c are the target, sourceLd and sourceC the infected neighbour. Any positive
    /// native result counts as a crossing; the caller then moves the first infected.
    /// </summary>
    public static bool LandTransfer(MPDiseaseData d, MPLocalDiseaseData ld, MPCountryData c, MPLocalDiseaseData sourceLd, MPCountryData sourceC, double landRoutesMult)
    {
        GCHandle dPin = default(GCHandle);
        GCHandle ldPin = default(GCHandle);
        GCHandle cPin = default(GCHandle);
        GCHandle sourceLdPin = default(GCHandle);
        GCHandle sourceCPin = default(GCHandle);
        try
        {
            return LandTransfer(Pointer(d, ref dPin), Pointer(ld, ref ldPin), Pointer(c, ref cPin),
                Pointer(sourceLd, ref sourceLdPin), Pointer(sourceC, ref sourceCPin), landRoutesMult) > 0;
        }
        finally
        {
            Release(ref dPin);
            Release(ref ldPin);
            Release(ref cPin);
            Release(ref sourceLdPin);
            Release(ref sourceCPin);
        }
    }

    /// <summary>
    /// The registered pointer of the record when the table slot for its diseaseID and
    /// countryNumber holds this very object, else a pin held in temp until Release.
    /// </summary>
    private static IntPtr Pointer(MPLocalDiseaseData ld, ref GCHandle temp)
    {
        GCHandle[] handles = MPDiseaseExternal.localDiseaseHandles;
        IntPtr[] countries = MPDiseaseExternal.countryPointers;
        if (handles != null && countries != null && ld.countryNumber >= 0 && ld.countryNumber < countries.Length)
        {
            int index = ld.diseaseID * countries.Length + ld.countryNumber;
            if (index >= 0 && index < handles.Length && IsRegistered(handles[index], ld))
            {
                return MPDiseaseExternal.localDiseasePointers[index];
            }
        }
        return Pin(ld, ref temp);
    }

    private static IntPtr Pointer(MPCountryData c, ref GCHandle temp)
    {
        GCHandle[] handles = MPDiseaseExternal.countryHandles;
        if (handles != null && c.countryNumber >= 0 && c.countryNumber < handles.Length && IsRegistered(handles[c.countryNumber], c))
        {
            return MPDiseaseExternal.countryPointers[c.countryNumber];
        }
        return Pin(c, ref temp);
    }

    private static IntPtr Pointer(MPDiseaseData d, ref GCHandle temp)
    {
        GCHandle[] handles = MPDiseaseExternal.diseaseHandles;
        if (handles != null && d.id >= 0 && d.id < handles.Length && IsRegistered(handles[d.id], d))
        {
            return MPDiseaseExternal.diseasePointers[d.id];
        }
        return Pin(d, ref temp);
    }

    private static bool IsRegistered(GCHandle handle, object data)
    {
        return handle.IsAllocated && ReferenceEquals(handle.Target, data);
    }

    private static IntPtr Pin(object data, ref GCHandle temp)
    {
        temp = GCHandle.Alloc(data, GCHandleType.Pinned);
        return temp.AddrOfPinnedObject();
    }

    private static void Release(ref GCHandle temp)
    {
        if (temp.IsAllocated)
        {
            temp.Free();
        }
    }
}
