/*
 * Wraps three native entry points in the PlagueExternalCoop library, each of which takes a raw
 * pointer to country or local disease data. Each managed overload pins the object with a GCHandle
 * so the garbage collector cannot move it during the call. It then passes the pinned address and
 * frees the handle afterwards. The two public-order overloads catch and log exceptions, and
 * GetPublicOrderEffect returns 0 when its call fails.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class CoopCountryExternal
{
    [DllImport("PlagueExternalCoop", EntryPoint = "CountryTest")]
    public static extern void CountryTest(IntPtr c);
    [DllImport("PlagueExternalCoop", EntryPoint = "GetPublicOrderEffect")]
    public static extern double GetPublicOrderEffect(IntPtr ld);
    [DllImport("PlagueExternalCoop", EntryPoint = "UpdatePublicOrder")]
    public static extern void UpdatePublicOrder(IntPtr c, double infectedPublicOrder, double difficultyVariable);

    public static void CountryTest(CoopCountryData c)
    {
        // Pinned allocation requires a blittable type, so the data classes need a layout the
        // native code can read directly.
        GCHandle gcHandle = GCHandle.Alloc(c, GCHandleType.Pinned);
        CountryTest(gcHandle.AddrOfPinnedObject());
        gcHandle.Free();
    }
    public static double GetPublicOrderEffect(CoopLocalDiseaseData ld)
    {
        double result = 0;
        try
        {
            GCHandle gcHandle = GCHandle.Alloc(ld, GCHandleType.Pinned);
            result = GetPublicOrderEffect(gcHandle.AddrOfPinnedObject());
            // The handle is freed only after the native call returns, so the address stays valid
            // for its whole duration.
            gcHandle.Free();
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception in unmanaged code: " + ex);
        }

        return result;
    }
    public static void UpdatePublicOrder(CoopCountryData c, double infectedPublicOrder, double difficultyVariable)
    {
        try
        {
            GCHandle gcHandle = GCHandle.Alloc(c, GCHandleType.Pinned);
            UpdatePublicOrder(gcHandle.AddrOfPinnedObject(), infectedPublicOrder, difficultyVariable);
            gcHandle.Free();
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception in unmanaged code: " + ex);
        }
    }

}
