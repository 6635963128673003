/*
 * Drives the capture connection from a scene object. On wake it resets frame timing, and each
 * frame it reports screen size changes to the native library, handles the Ctrl key shortcuts and
 * ticks capture.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class UnityCapture : MonoBehaviour {
    public KeyCode OpenUnityCaptureCtrlPlusKey = KeyCode.C, StartStopCaptureCtrlPlusKey = KeyCode.S;
    int lastScreenWidth = 0, lastScreenHeight = 0;

    public void Awake() {
        StartCoroutine(ResetCoroutine());
    }

    /// <summary>
    /// Clears any capture timing and waits one frame, then lets CaptureConnection reapply its rates
    /// if capture is active.
    /// </summary>
    public IEnumerator ResetCoroutine() {
        Application.targetFrameRate = -1;
        Time.captureFramerate = 0;
        // finish after level is loaded
        yield return null;
        CaptureConnection.Instance.ResetAfterLevelLoad();
    }

    public void Update() {
        // A size change first sets the -1 marker, and the next frame records and reports the new
        // size, so a change from 1920x1080 to 1280x720 is reported one frame late. Starting from 0
        // means the initial size is also reported this way on the second frame.
        if (lastScreenWidth == -1) {
            lastScreenWidth = Screen.width;
            lastScreenHeight = Screen.height;
            CaptureConnection.ResolutionDidChange(Screen.width, Screen.height);
        } else if (lastScreenWidth != Screen.width || lastScreenHeight != Screen.height) {
            lastScreenWidth = -1;
            lastScreenHeight = -1;
        }
        // A shortcut fires when its key is released while either Ctrl key is held, which is Ctrl+C
        // or Ctrl+S by default.
        if (Input.GetKeyUp(OpenUnityCaptureCtrlPlusKey))
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
                CaptureConnection.Instance.OpenCaptureWindow();
        if (Input.GetKeyUp(StartStopCaptureCtrlPlusKey))
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
                CaptureConnection.Instance.ToggleCapture();
        CaptureConnection.Instance.FrameTick();
    }

    public void OnApplicationQuit() {
        CaptureConnection.Instance.OnApplicationQuit();
    }
}
