/*
 * Plays the scene through Play's host and checks three kinds of result: the rockStats flag on
 * named rocks, Unity's static frame rate and screen values, and the text the capture plug-in
 * writes to the shared log. Ctrl+S is used as a toggle, so each capture test presses it twice and
 * then checks what is restored afterwards. The quit test starts the game as its own process and
 * sends the commands through standard input.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : Play
{
    bool InTheZone(string rock) => host.objects[rock].GetComponent<rockStats>().inTheFGZ;

    [Fact]
    public void ActiveRocksAreMarkedWhileInTheFreeGuardZone()
    {
        // rock2 is never entered, so it must stay unmarked along with rock3.
        Run("wait 0.1", "enter rock1", "enter rock3");
        Assert.True(InTheZone("rock1"));
        Assert.False(InTheZone("rock2") || InTheZone("rock3"));
        Run("exit rock1");
        Assert.False(InTheZone("rock1"));
    }

    [Fact]
    public void CtrlCOpensTheCaptureWindow()
    {
        Run("wait 0.1", "key ctrl+c");
        Assert.Contains("capture window open: 30 fps, size of the window, 800x600", Captured);
    }

    [Fact]
    public void CtrlSCapturesEveryFrameInFixedSteps()
    {
        Run("wait 0.1", "key ctrl+s");
        Assert.Equal(30, Time.captureFramerate);
        Assert.Equal(30, Application.targetFrameRate);
        Run("wait 0.5", "key ctrl+s");
        // 0 and -1 are Unity's defaults for no fixed capture rate and no target frame rate.
        Assert.Equal(0, Time.captureFramerate);
        Assert.Equal(-1, Application.targetFrameRate);
        // Takes field index 3 of each log line starting with "frame" as that frame's time.
        var times = Captured.Split('\n').Where(l => l.StartsWith("frame")).Select(l => float.Parse(l.Split(' ')[3])).ToArray();
        Assert.Contains($"capture ended: {times.Length} frames", Captured);
        // About 0.5 s at 30 fps gives roughly 15 frames.
        Assert.True(times.Length >= 15);
        // Each pair of consecutive times must differ by 1/30 ≈ 0.0333 s, within 0.0005.
        Assert.All(times.Zip(times.Skip(1), (a, b) => b - a), step => Assert.Equal(1 / 30f, step, 0.0005f));
    }

    [Fact]
    public void TheKeyWithoutCtrlDoesNothingAndACaptureWithoutSizeKeepsTheWindow()
    {
        Run("wait 0.1", "key s", "key c");
        Assert.DoesNotContain("capture", Captured);
        Run("resize 1024 768", "key ctrl+s", "wait 0.1", "key ctrl+s");
        // With no capture size set, capturing leaves the resized window as it was.
        Assert.Equal((1024, 768), (Screen.width, Screen.height));
    }

    [Fact]
    public void TheWindowSizeIsReportedAndACaptureSizeIsRestored()
    {
        Run("wait 0.1");
        Assert.Contains("resolution 800x600", Captured);
        Run("resize 1024 768");
        // A resize alone logs nothing; the new resolution appears only after show.
        Assert.DoesNotContain("1024x768", Captured);
        Run("show");
        Assert.Contains("resolution 1024x768", Captured);
        setenv("UNITYCAPTURE_SIZE", "640x480", 1);
        try
        {
            Run("key ctrl+s");
            Assert.Equal((640, 480), (Screen.width, Screen.height));
            Run("wait 0.1", "key ctrl+s");
        }
        finally
        {
            // Removed in finally because later tests run in the same process and must capture at
            // window size.
            unsetenv("UNITYCAPTURE_SIZE");
        }
        // Ending the capture restores the size the window had before it, not 800x600.
        Assert.Equal((1024, 768), (Screen.width, Screen.height));
        Assert.Contains("resolution 640x480", Captured);
    }

    [Fact]
    public void AReloadKeepsTheCaptureFrameRateOnlyWhileCapturing()
    {
        Run("wait 0.1", "key ctrl+s", "reload");
        Assert.Equal(30, Time.captureFramerate);
        Assert.Equal(30, Application.targetFrameRate);
        Run("key ctrl+s", "reload");
        Assert.Equal(0, Time.captureFramerate);
        Assert.Equal(-1, Application.targetFrameRate);
    }

    [Fact]
    public void QuitFreesTheCallbacksAndCleansUpThePlugin()
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["PLAYERPREFS"] = Path.GetTempFileName();
        start.Environment["UNITYCAPTURE_LOG"] = captureLog;
        using var game = Process.Start(start);
        game.StandardInput.Write("enter rock2\nshow\nquit\n");
        Assert.Contains("rock2 (ActiveRock): inTheFGZ=True", game.StandardOutput.ReadToEnd());
        game.WaitForExit();
        Assert.EndsWith("cleaned up\n", Captured);
    }
}
