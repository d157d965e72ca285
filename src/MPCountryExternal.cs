/*
 * Passes managed country and local-disease data to the native "PlagueExternalMP" library. Each
 * wrapper pins the object with a GCHandle so the garbage collector cannot move it, passes its
 * address to the extern function of the same name, then frees the handle. UpdatePublicOrder and
 * GetPublicOrderEffect catch exceptions and log them with Debug.LogError, while CountryTest does
 * not.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class MPCountryExternal {

    [DllImport ("PlagueExternalMP")]
    public static extern void CountryTest (IntPtr c);
    [DllImport ("PlagueExternalMP")]
    public static extern double GetPublicOrderEffect(IntPtr ld);

    [DllImport ("PlagueExternalMP")]
    public static extern void UpdatePublicOrder(IntPtr c, double infectedPublicOrder, double difficultyVariable);

    static public void CountryTest(MPCountryData c) {
        // Pinned allocation throws ArgumentException when the object's type is not blittable, so
        // the data classes must have a plain memory layout.
        GCHandle handle = GCHandle.Alloc(c, GCHandleType.Pinned);
        IntPtr pointer  = handle.AddrOfPinnedObject();
        CountryTest(pointer);
        handle.Free();
    }

    static public double GetPublicOrderEffect(MPLocalDiseaseData ld) {
        // Stays 0 if the native call throws, so callers get 0 rather than an exception.
        double val = 0;
        try {
            GCHandle handle = GCHandle.Alloc(ld, GCHandleType.Pinned);
            IntPtr pointer  = handle.AddrOfPinnedObject();
            val = GetPublicOrderEffect(pointer);
            handle.Free();
        } catch (Exception e) {
            Debug.LogError("Exception in unmanaged code: " + e);
        }

        return val;
    }

    static public void UpdatePublicOrder(MPCountryData c, double infectedPublicOrder, double difficultyVariable) {
        try {
            GCHandle handle = GCHandle.Alloc(c, GCHandleType.Pinned);
            IntPtr pointer  = handle.AddrOfPinnedObject();
            UpdatePublicOrder(pointer, infectedPublicOrder, difficultyVariable);
            handle.Free();
        } catch (Exception e) {
            Debug.LogError("Exception in unmanaged code: " + e);
        }
    }
};
