// Stand-in for the game engine (UnityEngine): the frame loop, time, input, screen and application
// settings. A host drives the loop: Begin once, then Frame with each frame's input events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine {
    public static class Player {
        internal class Coroutine {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float resumeAt;
            public int frame;
        }

        internal static readonly Stopwatch clock = new();
        static readonly List<Coroutine> coroutines = new();
        static double lastFrame;
        static int frame;

        // Starts the engine anew: time at 0, an empty scene, the prefs read from their file.
        public static void Begin() {
            clock.Restart();
            lastFrame = 0;
            Time.time = 0;
            LoadLevel();
            PlayerPrefs.Load();
            GUI.FocusControl(null);
        }

        // Destroys the scene's objects and their coroutines; the host builds the scene anew.
        public static void LoadLevel() {
            GameObject.scene.Clear();
            coroutines.Clear();
        }

        public static void Frame(params Event[] events) {
            var rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            var wait = lastFrame + 1.0 / rate - clock.Elapsed.TotalSeconds;
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            var now = clock.Elapsed.TotalSeconds;
            Time.time += Time.captureFramerate > 0 ? 1f / Time.captureFramerate : (float)(now - lastFrame);
            lastFrame = now;
            frame++;
            Input.events = events;

            var behaviours = GameObject.scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (var b in behaviours.Where(b => b.enabled && !b.started)) {
                b.started = true;
                if (b.Call("Start", null, out var routine) && routine is IEnumerator r) b.StartCoroutine(r);
            }
            Send(behaviours, "Update");
            foreach (var c in coroutines.ToArray())
                if (c.frame < frame && Time.time >= c.resumeAt && coroutines.Remove(c)) Resume(c);
            // Only the given events and one Repaint reach OnGUI; Unity also sends a Layout event
            // before each.
            foreach (var e in events.Append(new Event { type = EventType.Repaint })) {
                Event.current = e;
                if (e.type == EventType.Repaint) GUI.drawn.Clear();
                Send(behaviours, "OnGUI");
            }
        }

        static void Send(MonoBehaviour[] behaviours, string method) {
            foreach (var b in behaviours.Where(b => b.enabled)) {
                GUI.Reset();
                b.Call(method, null, out _);
            }
        }

        // Runs a coroutine up to its next yield: null waits a frame, WaitForSeconds that much game time.
        internal static void Resume(Coroutine c) {
            try {
                if (!c.routine.MoveNext()) return;
            } catch (Exception e) {
                Debug.Log(e);
                return;
            }
            c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            c.frame = frame;
            if (GameObject.scene.Contains(c.owner.gameObject)) coroutines.Add(c);
        }

        public static void Quit() {
            foreach (var c in GameObject.scene.SelectMany(o => o.components).ToArray()) c.Call("OnApplicationQuit", null, out _);
        }
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public static class Time {
        public static float time { get; internal set; }
        public static int captureFramerate { get; set; }
        public static float realtimeSinceStartup => (float)Player.clock.Elapsed.TotalSeconds;
    }

    public static class Input {
        internal static Event[] events = Array.Empty<Event>();

        public static bool GetKey(KeyCode key) =>
            key == KeyCode.LeftControl || key == KeyCode.RightControl ? events.Any(e => e.control) : events.Any(e => e.keyCode == key && e.type == EventType.KeyDown);

        public static bool GetKeyUp(KeyCode key) => events.Any(e => e.keyCode == key && e.type == EventType.KeyUp);
    }

    public static class Screen {
        public static int width { get; private set; } = 800;
        public static int height { get; private set; } = 600;
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullScreen) {
            Screen.width = width;
            Screen.height = height;
            Screen.fullScreen = fullScreen;
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, LinuxPlayer }

    public static class Application {
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine, while Unity reports the platform it
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; }

        // There is no browser here: the address is printed.
        public static void OpenURL(string url) => Debug.Log("(open) " + url);
    }
}
