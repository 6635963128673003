/*
 * Bridges a native UnityCapture library and Unity's timing and screen settings through one shared
 * instance. On construction it registers three managed callbacks with the native side. The native
 * library invokes them when capture starts, when it ends, or when it asks for a new resolution.
 * Those callbacks switch Unity to fixed-step frame timing and back, and they keep the previous
 * target frame rate and screen size so both can be restored. While capturing, FrameTick passes
 * each frame's time to the native capture, and OnApplicationQuit releases the callbacks and the
 * native state.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

[Serializable]
public partial class CaptureConnection {

    /// <summary>
    /// The single shared instance, created lazily by Instance.
    /// </summary>
    protected static CaptureConnection _self;

    // C++ API

    [DllImport("UnityCapture", EntryPoint = "RegisterCaptureStartCallback")]
    private static extern void RegisterCaptureStartCallback(IntPtr callback);
    [DllImport("UnityCapture", EntryPoint = "RegisterCaptureEndCallback")]
    private static extern void RegisterCaptureEndCallback(IntPtr callback);
    [DllImport("UnityCapture", EntryPoint = "RegisterChangeResolutionCallback")]
    private static extern void RegisterChangeResolutionCallback(IntPtr callback);

    [DllImport("UnityCapture", EntryPoint = "StartUnityCapture")]
    private static extern void StartUnityCapture(bool openWindow);
    [DllImport("UnityCapture", EntryPoint = "ResolutionDidChange")]
    public static extern void ResolutionDidChange(int width, int height);
    [DllImport("UnityCapture", EntryPoint = "CaptureFrame")]
    private static extern void CaptureFrame(float time);
    [DllImport("UnityCapture", EntryPoint = "StartStopCapture")]
    private static extern void StartStopCapture();
    [DllImport("UnityCapture", EntryPoint = "CleanUp")]
    public static extern void CleanUp();



    // C# state and functions
    public bool isCapturing = false;
    public int frameRate = 0;

    public int oldTargetFrameRate = 0;
    int oldScreenWidth = 0;
    int oldScreenHeight = 0;

    /// <summary>
    /// These handles keep the callback delegates from being garbage-collected while native code
    /// holds their function pointers; they are freed in OnApplicationQuit.
    /// </summary>
    GCHandle startCallbackHandle, endCallbackHandle, resolutionCallbackHandle;
    public CaptureConnection() {
        // Construction is rejected once an instance is stored in _self; Instance stores it only
        // after this constructor returns.
        if (_self != null) throw new Exception("Duplicate instances of CaptureConnection.");
        CaptureHasStartedCallback startDelegate = new CaptureHasStartedCallback(CaptureHasStarted);
        startCallbackHandle = GCHandle.Alloc(startDelegate);
        // The function pointer given to native code stays valid only while the delegate is alive,
        // which is why the handle above is allocated first.
        var function = Marshal.GetFunctionPointerForDelegate(startDelegate);
        RegisterCaptureStartCallback(function);

        CaptureHasEndedCallback endDelegate = new CaptureHasEndedCallback(CaptureHasEnded);
        endCallbackHandle = GCHandle.Alloc(endDelegate);
        function = Marshal.GetFunctionPointerForDelegate(endDelegate);
        RegisterCaptureEndCallback(function);

        ChangeResolutionCallback resolutionDelegate = new ChangeResolutionCallback(ChangeResolution);
        resolutionCallbackHandle = GCHandle.Alloc(resolutionDelegate);
        function = Marshal.GetFunctionPointerForDelegate(resolutionDelegate);
        RegisterChangeResolutionCallback(function);
    }

    public static CaptureConnection Instance {
        get {
            if (_self == null) _self = new CaptureConnection();
            return _self;
        }
    }

    public void OpenCaptureWindow() {
        StartUnityCapture(true);
    }
    /// <summary>
    /// StartUnityCapture is called without opening its window before StartStopCapture flips the
    /// native capture state.
    /// </summary>
    public void ToggleCapture() {
        StartUnityCapture(false);
        StartStopCapture();
    }

    /// <summary>
    /// With captureFramerate set, Unity advances Time.time by 1/fps per frame regardless of real
    /// time, so fps 30 gives steps of about 0.0333 s; the prior targetFrameRate is saved for
    /// CaptureHasEnded.
    /// </summary>
    public void CaptureHasStarted(int fps) {
        frameRate = fps;
        isCapturing = true;
        Time.captureFramerate = frameRate;
        oldTargetFrameRate = Application.targetFrameRate;
        Application.targetFrameRate = frameRate;
    }
    /// <summary>
    /// Reapplies the capture rates after UnityCapture's reset has cleared them.
    /// </summary>
    public void ResetAfterLevelLoad() {
        if (isCapturing) {
            Time.captureFramerate = frameRate;
            Application.targetFrameRate = frameRate;
        }
    }
    public void CaptureHasEnded() {
        isCapturing = false;
        Time.captureFramerate = 0;
        Application.targetFrameRate = oldTargetFrameRate;
        // The screen is restored only if ChangeResolution recorded a size, and the record is then
        // cleared so the next capture records afresh.
        if (oldScreenWidth != 0 && oldScreenHeight != 0) {
            Screen.SetResolution(oldScreenWidth, oldScreenHeight, Screen.fullScreen);
            oldScreenWidth = oldScreenHeight = 0;
        }
    }
    public void ChangeResolution(int width, int height) {
        // Records the size in use before the first change so that the end of capture can return to it.
        if (oldScreenWidth == 0 && oldScreenHeight == 0) {
            oldScreenWidth = Screen.width;
            oldScreenHeight = Screen.height;
        }
        Screen.SetResolution(width, height, Screen.fullScreen);
    }

    public void FrameTick() {
        // Sends the fixed-step game time to native capture only while capturing.
        if (isCapturing) CaptureFrame(Time.time);
    }

    public void OnApplicationQuit() {
        // The delegate handles are freed first, then the native state is released.
        startCallbackHandle.Free();
        endCallbackHandle.Free();
        resolutionCallbackHandle.Free();
        CleanUp();
    }
}
