// Each test builds the scene as the start does and plays it through the start's commands.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    /// <summary>
    /// Chosen once per process and shared by the http_proxy setting and by Serve, so the game's
    /// proxied requests reach the test's listener.
    /// </summary>
    static readonly int port = FreePort();
    protected static readonly string captureLog = Path.GetTempFileName();
    protected readonly StringWriter output = new();
    protected readonly Host host;

    // The capture plug-in reads its settings from the process's native environment.
    [DllImport("libc")]
    protected static extern int setenv(string name, string value, int overwrite);
    [DllImport("libc")]
    protected static extern int unsetenv(string name);

    /// <summary>
    /// Runs once before any host exists: http_proxy goes into the managed environment, while the
    /// capture log path goes into the native one with overwrite set to 1.
    /// </summary>
    static Play()
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        setenv("UNITYCAPTURE_LOG", captureLog, 1);
    }

    protected Play()
    {
        // A new empty temp file per test, so no saved player prefs carry over from earlier tests.
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
        // The log file is shared by all tests; truncating it here leaves Captured with only this
        // test's entries.
        File.WriteAllText(captureLog, "");
        // Set before the host is built so anything the host writes goes into output.
        Console.SetOut(output);
        host = new Host();
    }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused port, which is read back and then released for the
        // HttpListener in Serve.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var free = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return free;
    }

    protected void Run(params string[] commands)
    {
        foreach (var command in commands) host.Do(command);
    }

    protected static string Shown => string.Join("\n", GUI.drawn);
    protected static string Captured => File.ReadAllText(captureLog);

    // Answers the game's requests at the proxy address until disposed.
    protected static IDisposable Serve(Action<HttpListenerContext> answer)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://*:{port}/");
        listener.Start();
        Task.Run(() =>
        {
            // Exceptions are swallowed so a failing answer does not end the loop; once the
            // listener is stopped, GetContext throws and IsListening turns false, ending it.
            while (listener.IsListening) try { answer(listener.GetContext()); } catch (Exception) { }
        });
        return listener;
    }
}
