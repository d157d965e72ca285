/*
 * Hands managed random-number methods to the native PlagueExternal library as cdecl function
 * pointers, so native code can draw random numbers from ModelUtils. InitialisePluginCallbacks must
 * run before native code asks for a random number.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;


public class SPPluginManager
{

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ExternalDebug(string str);
    private static ExternalDebug debugCallback;

    [DllImport("PlagueExternal")]
    public static extern void SetDebugFunction(IntPtr fp);



    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate float ExternalFloatRandProvider(float min, float max);
    private static ExternalFloatRandProvider floatRandCallback;

    [DllImport("PlagueExternal")]
    public static extern void SetFloatRandFunction(IntPtr fp);



    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int ExternalIntRandProvider(int min, int max);
    private static ExternalIntRandProvider intRandCallback;

    [DllImport("PlagueExternal")]
    public static extern void SetIntRandFunction(IntPtr fp);

    private static void ExternalDebugCallback(string str)
    {
        Debug.Log("::External Debug:: " + str);
    }

    public static void InitialisePluginCallbacks()
    {
        // Each delegate is kept in a static field because the garbage collector does not track the
        // native copy of the pointer; a collected delegate would leave the plugin calling freed
        // code.
        floatRandCallback = new ExternalFloatRandProvider(ModelUtils.FloatRand);
        SetFloatRandFunction(Marshal.GetFunctionPointerForDelegate(floatRandCallback));

        intRandCallback = new ExternalIntRandProvider(ModelUtils.IntRand);
        SetIntRandFunction(Marshal.GetFunctionPointerForDelegate(intRandCallback));

    }

   
}
