/*
 * Binds entry points of the native library and hands it the game's random number functions from
 * ModelUtils as unmanaged function pointers. InitialisePluginCallbacks wraps each function in a
 * delegate and stores it in a static field. It then converts that delegate with Marshal and passes
 * the pointer to the matching setter, so the native side can call back into managed code.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// A class to manage all the external plugins.
/// </summary>
public class PluginManager 
{
    [DllImport("PlagueExternal", EntryPoint = "SetDebugFunction")]
    public static extern void SetDebugFunction(IntPtr fp);

    [DllImport("PlagueExternal", EntryPoint = "SetFloatRandFunction")]
    public static extern void SetFloatRandFunction(IntPtr fp);

    [DllImport("PlagueExternal", EntryPoint = "SetIntRandFunction")]
    public static extern void SetIntRandFunction(IntPtr fp);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ExternalDebug(string str);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate float ExternalFloatRandProvider(float min, float max);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int ExternalIntRandProvider(int min, int max);

    /// <summary>
    /// The static fields keep the delegates reachable. A pointer from GetFunctionPointerForDelegate
    /// stays valid only while its delegate has not been garbage collected.
    /// </summary>
    private static ExternalDebug debugCallback;
    private static ExternalFloatRandProvider floatRandCallback;
    private static ExternalIntRandProvider intRandCallback;

    private static void ExternalDebugCallback(string str)
    {
        Debug.Log("::External:: " + str);
    }

    /// <summary>
    /// Setup the callback so that all this plugins functions provide input the the game
    /// </summary>
    public static void InitialisePluginCallbacks()
    {
        floatRandCallback = new ExternalFloatRandProvider(ModelUtils.FloatRand);
        SetFloatRandFunction(Marshal.GetFunctionPointerForDelegate(floatRandCallback));

        intRandCallback = new ExternalIntRandProvider(ModelUtils.IntRand);
        SetIntRandFunction(Marshal.GetFunctionPointerForDelegate(intRandCallback));
    }
}
