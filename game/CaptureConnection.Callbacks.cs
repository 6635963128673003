using System;
using System.Runtime.InteropServices;

// The delegate types of the callbacks that CaptureConnection registers with the plugin.
public partial class CaptureConnection {
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void CaptureHasStartedCallback(int fps);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void CaptureHasEndedCallback();
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ChangeResolutionCallback(int width, int height);
}
