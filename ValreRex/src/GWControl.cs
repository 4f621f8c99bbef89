/*
 * Exposes native control functions from a DLL as static C# methods, each marshalled with the Cdecl
 * convention and returning a Success/Failure code. Convenience overloads supply default arguments,
 * and two properties turn the out-parameter queries into plain booleans, mapping a failed call to
 * a fixed fallback value.
 */
using System.Runtime.InteropServices;

/// <summary>
///   P/Invoke wrapper around the GWControl native methods.
/// </summary>
public static class GWControl
{
    private const string GWControlDll = "GoWireless\\GWControl.dll";

    /// <summary>
    /// Numeric values must match the codes the native functions return, since the enum is
    /// marshalled as its underlying int.
    /// </summary>
    public enum Result
    {
        Success = 0,
        Failure = 1
    }

    [DllImport(GWControlDll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GWControlInit", CharSet = CharSet.Ansi)]
    public static extern Result Init(string deviceName, string branding);
    /// <summary>
    /// Passes a null device name, which marshals as a null pointer, together with a fixed branding
    /// string.
    /// </summary>
    public static Result Init()
    {
        return Init(null, "sprint");
    }

    [DllImport(GWControlDll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GWControlStartActivation")]
    public static extern Result StartActivation();

    [DllImport(GWControlDll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GWControlStartSelfcare", CharSet = CharSet.Ansi)]
    public static extern Result StartSelfcare(string reason);
    public static Result StartSelfcare()
    {
        return StartSelfcare(null);
    }

    [DllImport(GWControlDll, 
        CallingConvention = CallingConvention.Cdecl, EntryPoint = "GWControlStartNetworkTrigger")]
    public static extern Result StartNetworkTrigger();

    [DllImport(GWControlDll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GWControlStop")]
    public static extern Result Stop();

    [DllImport(GWControlDll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GWControlIsDone")]
    public static extern Result IsDone(out bool done);

    [DllImport(GWControlDll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GWControlIsDeviceActive")]
    public static extern Result IsDeviceActive(out bool active);

    public static bool Done
    {
        get
        {
            bool result = true;
            // On failure the out value is ignored and treated as finished, so a polling loop ends
            // instead of spinning forever.
            if (IsDone(out result) == Result.Failure)
                result = true;
            return result;
        }
    }

    public static bool DeviceActive
    {
        get
        {
            bool result = true;
            // A failed query reports the device as inactive.
            if (IsDeviceActive(out result) == Result.Failure)
                result = false;
            return result;
        }
    }
}
