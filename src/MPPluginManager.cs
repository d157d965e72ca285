/*
 * Connects the native PlagueExternalMP library to the managed multiplayer simulation.
 * InitialisePluginCallbacks wraps the random-number helpers and four country handlers in
 * delegates. It turns each delegate into a function pointer, passes it to the matching native
 * setter, then logs the library's handshake value. When native code calls a handler back, the
 * handler resolves the country and disease IDs through World.instance and forwards the call to a
 * Country or MPCountry method. If either lookup fails, the handler logs an error and does nothing,
 * or returns 0.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class MPPluginManager
{
    /// <summary>
    /// Called last in InitialisePluginCallbacks; its return value is only written into the log
    /// line.
    /// </summary>
    [DllImport("PlagueExternalMP")]
    public static extern int GetHandshake();

    // Callback functions
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ExternalDebug(string str);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate double ExternalDoubleRandProvider(double min, double max);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int ExternalIntRandProvider(int min, int max);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate double ExternalTransferPopulationProvider(int countryNumber, double number, Country.EPopulationType PT_from, int diseaseID, Country.EPopulationType PT_to);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ExternalLethalAttackProvider(int countryNumber, double number, int diseaseID);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ExternalImmuneShockProvider(int countryNumber, int diseaseID);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ExternalBenignMimicProvider(int countryNumber, int diseaseID);

    /// <summary>
    /// Each setter receives a raw pointer from Marshal.GetFunctionPointerForDelegate, and that
    /// pointer by itself does not keep its delegate reachable.
    /// </summary>
    [DllImport("PlagueExternalMP", EntryPoint = "SetDebugFunction")]
    public static extern void SetDebugFunction(IntPtr fp);
    [DllImport("PlagueExternalMP", EntryPoint = "SetDoubleRandFunction")]
    public static extern void SetDoubleRandFunction(IntPtr fp);
    [DllImport("PlagueExternalMP", EntryPoint = "SetIntRandFunction")]
    public static extern void SetIntRandFunction(IntPtr fp);
    [DllImport("PlagueExternalMP", EntryPoint = "SetTransferPopulationFunction")]
    public static extern void SetTransferPopulationFunction(IntPtr fp);
    [DllImport("PlagueExternalMP", EntryPoint = "SetImmuneShockFunction")]
    public static extern void SetImmuneShockFunction(IntPtr fp);
    [DllImport("PlagueExternalMP", EntryPoint = "SetBenignMimicFunction")]
    public static extern void SetBenignMimicFunction(IntPtr fp);
    [DllImport("PlagueExternalMP", EntryPoint = "SetLethalAttackFunction")]
    public static extern void SetLethalAttackFunction(IntPtr fp);

    // Callback functions
    static void ExternalDebugCallback(string str)
    {
    }

    /// <summary>
    /// Asks Country.TransferPopulation to move number people from one population type to another
    /// for one disease and returns whatever that call returns. It returns 0 when either ID does not
    /// resolve, so native code always gets a number back.
    /// </summary>
    static double ExternalTransferPopulation(int countryNumber, double number, Country.EPopulationType PT_from, int diseaseID, Country.EPopulationType PT_to)
    {
        Country c = World.instance.GetCountry(countryNumber);
        Disease d = World.instance.GetDisease(diseaseID);

        if (c == null || d == null) 
        {
            Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: " + diseaseID + " c: " + c + " d: " + d);
            return 0;
        }

        return c.TransferPopulation((double)number, PT_from, d, PT_to);
    }

    static void ExternalLethalAttack(int countryNumber, double number, int diseaseID)
    {
        // The as cast yields null for a country that is not an MPCountry, and that country then
        // takes the same logged early return as a missing one.
        MPCountry c = World.instance.GetCountry(countryNumber) as MPCountry;
        Disease d = World.instance.GetDisease(diseaseID);

        if (c == null || d == null) 
        {
            Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: " + diseaseID + " c: " + c + " d: " + d);
            return;
        }

        c.CountryLethalAttack((double)(number), d);
    }

    static void ExternalImmuneShock(int countryNumber, int diseaseID)
    {
        MPCountry c = World.instance.GetCountry(countryNumber) as MPCountry;
        Disease d = World.instance.GetDisease(diseaseID);

        if (c == null || d == null) 
        {
            Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: " + diseaseID + " c: " + c + " d: " + d);
            return;
        }

        c.CountryImmuneShock(d);
    }

    static void ExternalBenignMimic(int countryNumber, int diseaseID)
    {
        MPCountry c = World.instance.GetCountry(countryNumber) as MPCountry;
        // Both casts must succeed, because CountryBenignMimic is given an MPDisease.
        MPDisease d = World.instance.GetDisease(diseaseID) as MPDisease;

        if (c == null || d == null) 
        {
            Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: " + diseaseID + " c: " + c + " d: " + d);
            return;
        }

        c.CountryBenignMimic(d);
    }

    /// <summary>
    /// Must run before native code makes any callback, and the library must be loadable or the
    /// first extern call throws.
    /// </summary>
    public static void InitialisePluginCallbacks()
    {
        // Double Rand callback
        doubleRandCallback = ModelUtils.DoubleRand;
        // The delegate goes into a static field before its pointer is taken; if it were garbage
        // collected, native code would call through a dangling pointer.
        SetDoubleRandFunction(Marshal.GetFunctionPointerForDelegate(doubleRandCallback));

        // Int Rand callback
        intRandCallback = ModelUtils.IntRand;
        SetIntRandFunction(Marshal.GetFunctionPointerForDelegate(intRandCallback));

        // Transfer population callback
        transferPopulationCallback = ExternalTransferPopulation;
        SetTransferPopulationFunction(Marshal.GetFunctionPointerForDelegate(transferPopulationCallback));
        lethalAttackCallback = ExternalLethalAttack;
        SetLethalAttackFunction(Marshal.GetFunctionPointerForDelegate(lethalAttackCallback));
        immuneShockCallback = ExternalImmuneShock;
        SetImmuneShockFunction(Marshal.GetFunctionPointerForDelegate(immuneShockCallback));
        benignMimicCallback = ExternalBenignMimic;
        SetBenignMimicFunction(Marshal.GetFunctionPointerForDelegate(benignMimicCallback));
        
        // GetHandshake runs after every setter has been called, so this line also marks that
        // registration is complete.
        Debug.Log("/HS/  PlagueExternalMP Plugin Handshake [" + GetHandshake() + "]");
    }

    // Callbacks
    static ExternalDebug debugCallback;
    /// <summary>
    /// These static fields keep each delegate reachable for the life of the process while native
    /// code holds only the pointers.
    /// </summary>
    static ExternalDoubleRandProvider doubleRandCallback;
    static ExternalIntRandProvider intRandCallback;
    static ExternalTransferPopulationProvider transferPopulationCallback;
    static ExternalLethalAttackProvider lethalAttackCallback;
    static ExternalImmuneShockProvider immuneShockCallback;
    static ExternalBenignMimicProvider benignMimicCallback;
}
