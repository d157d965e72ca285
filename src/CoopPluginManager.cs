/*
 * Binds to the native PlagueExternalCoop library and hands it managed callbacks, so that native
 * code can draw random numbers and change country populations in the game world.
 * InitialisePluginCallbacks wraps each handler in a cdecl delegate and stores it in a static
 * field. It then passes the delegate's function pointer to the matching Set...Function import and
 * finally logs the GetHandshake value. Each population handler turns the native integer country
 * number and disease id into World objects before acting. When either lookup fails, it logs an
 * error instead.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class CoopPluginManager {

    /// <summary>
    /// Cdecl fixes the calling convention of the generated function pointers. These signatures must
    /// stay in step with the native declarations, or arguments will be read wrongly.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ExternalDebug(string str);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate double ExternalDoubleRandProvider(double min, double max);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int ExternalIntRandProvider(int min, int max);

    /// <summary>
    /// The population types cross the boundary as the underlying integers of
    /// Country.EPopulationType, so both sides must agree on those values.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate double ExternalTransferPopulationProvider(int countryNumber, double number, Country.EPopulationType PT_from, int diseaseID, Country.EPopulationType PT_to);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ExternalLethalAttackProvider(int countryNumber, double number, int diseaseID);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ExternalImmuneShockProvider(int countryNumber, int diseaseID);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ExternalBenignMimicProvider(int countryNumber, int diseaseID);

    /// <summary>
    /// Each import binds by EntryPoint name to a native export; the platform's loader resolves the
    /// library file from the bare name.
    /// </summary>
    [DllImport("PlagueExternalCoop", EntryPoint = "GetHandshake")]
    public extern static int GetHandshake();

    [DllImport("PlagueExternalCoop", EntryPoint = "SetDebugFunction")]
    public extern static void SetDebugFunction(System.IntPtr fp);

    [DllImport("PlagueExternalCoop", EntryPoint = "SetDoubleRandFunction")]
    public extern static void SetDoubleRandFunction(System.IntPtr fp);

    [DllImport("PlagueExternalCoop", EntryPoint = "SetIntRandFunction")]
    public extern static void SetIntRandFunction(System.IntPtr fp);

    [DllImport("PlagueExternalCoop", EntryPoint = "SetTransferPopulationFunction")]
    public extern static void SetTransferPopulationFunction(System.IntPtr fp);

    [DllImport("PlagueExternalCoop", EntryPoint = "SetImmuneShockFunction")]
    public extern static void SetImmuneShockFunction(System.IntPtr fp);

    [DllImport("PlagueExternalCoop", EntryPoint = "SetBenignMimicFunction")]
    public extern static void SetBenignMimicFunction(System.IntPtr fp);

    [DllImport("PlagueExternalCoop", EntryPoint = "SetLethalAttackFunction")]
    public extern static void SetLethalAttackFunction(System.IntPtr fp);

    /// <summary>
    /// These fields keep each delegate reachable while the native side may hold its pointer. A
    /// pointer from Marshal.GetFunctionPointerForDelegate stops being valid once its delegate is
    /// garbage collected.
    /// </summary>
    static ExternalDebug debugCallback;
    static ExternalDoubleRandProvider doubleRandCallback;
    static ExternalIntRandProvider intRandCallback;
    static ExternalTransferPopulationProvider transferPopulationCallback;
    static ExternalLethalAttackProvider lethalAttackCallback;
    static ExternalImmuneShockProvider immuneShockCallback;
    static ExternalBenignMimicProvider benignMimicCallback;

    static void ExternalDebugCallback(string str)
    {
    }

    /// <summary>
    /// Returns what Country.TransferPopulation returns, or 0 after logging when the country number
    /// or disease id resolves to null.
    /// </summary>
    static double ExternalTransferPopulation(int countryNumber, double number, Country.EPopulationType PT_from, int diseaseID, Country.EPopulationType PT_to)
    {
        var country = World.instance.GetCountry(countryNumber);
        var disease = World.instance.GetDisease(diseaseID);
        if (country == null || disease == null)
        {
            Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: " + diseaseID + " c: " + country + " d: " + disease);
            return 0;
        }
        var ret = country.TransferPopulation(number, PT_from, disease, PT_to);
        return ret;
    }

    static void ExternalLethalAttack(int countryNumber, double number, int diseaseID)
    {
        // Because of the as cast, a country that is not a CoopCountry is treated like a missing
        // one: it is only logged.
        var country = World.instance.GetCountry(countryNumber) as CoopCountry;
        var disease = World.instance.GetDisease(diseaseID);
        if (country == null || disease == null)
        {
            Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: " + diseaseID + " c: " + country + " d: " + disease);
            return;
        }
        country.CountryLethalAttack(number, disease);
        return;
    }

    static void ExternalImmuneShock(int countryNumber, int diseaseID)
    {
        var country = World.instance.GetCountry(countryNumber) as CoopCountry;
        var disease = World.instance.GetDisease(diseaseID);
        if (country == null || disease == null)
        {
            Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: " + diseaseID + " c: " + country + " d: " + disease);
            return;
        }
        country.CountryImmuneShock(disease);
        return;
    }

    static void ExternalBenignMimic(int countryNumber, int diseaseID)
    {
        var country = World.instance.GetCountry(countryNumber) as CoopCountry;
        // Benign mimic also needs the disease to be a CoopDisease; any other type takes the
        // logging path.
        var disease = World.instance.GetDisease(diseaseID) as CoopDisease;
        if (country == null || disease == null)
        {
            Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: " + diseaseID + " c: " + country + " d: " + disease);
            return;
        }
        country.CountryBenignMimic(disease);
        return;
    }


    public static void InitialisePluginCallbacks()
    {
        // Native random draws are served by ModelUtils.DoubleRand and ModelUtils.IntRand.
        doubleRandCallback = new ExternalDoubleRandProvider(ModelUtils.DoubleRand);
        SetDoubleRandFunction(Marshal.GetFunctionPointerForDelegate(doubleRandCallback));

        intRandCallback = new ExternalIntRandProvider(ModelUtils.IntRand);
        SetIntRandFunction(Marshal.GetFunctionPointerForDelegate(intRandCallback));

        transferPopulationCallback = new ExternalTransferPopulationProvider(ExternalTransferPopulation);
        SetTransferPopulationFunction(Marshal.GetFunctionPointerForDelegate(transferPopulationCallback));

        lethalAttackCallback = new ExternalLethalAttackProvider(ExternalLethalAttack);
        SetLethalAttackFunction(Marshal.GetFunctionPointerForDelegate(lethalAttackCallback));

        immuneShockCallback = new ExternalImmuneShockProvider(ExternalImmuneShock);
        SetImmuneShockFunction(Marshal.GetFunctionPointerForDelegate(immuneShockCallback));

        benignMimicCallback = new ExternalBenignMimicProvider(ExternalBenignMimic);
        SetBenignMimicFunction(Marshal.GetFunctionPointerForDelegate(benignMimicCallback));

        // GetHandshake is called only after every callback is registered, and its value is logged
        // but not checked.
        Debug.Log("/HS/  PlagueExternalCoop Plugin Handshake ["+GetHandshake()+"]");
    }

}
