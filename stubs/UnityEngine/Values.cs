// Stand-in for the game engine (UnityEngine): value types, logging, resources, saved prefs and web
// requests, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
    public struct Rect {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3 {
        public float x, y, z;
        public static Vector3 one => new() { x = 1, y = 1, z = 1 };
    }

    // Only named by the scripts, as the type of a field.
    public struct Matrix4x4 { }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Resources {
        // The PNG at that path under the Resources folder beside the build output, else null.
        public static Object Load(string path, Type systemTypeInstance) {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            var header = File.ReadAllBytes(file);
            int Read(int at) => header[at] << 24 | header[at + 1] << 16 | header[at + 2] << 8 | header[at + 3];
            return new Texture2D(Read(16), Read(20)) { name = Path.GetFileName(path) };
        }
    }

    // Kept in one file, a line a key: name, type (i, f or s) and value, tab-separated. The setting
    // PLAYERPREFS names the file; else it is playerprefs.txt beside the build output.
    public static class PlayerPrefs {
        static Dictionary<string, object> prefs = new();
        static string File => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        internal static void Load() {
            prefs = new();
            if (!System.IO.File.Exists(File)) return;
            foreach (var line in System.IO.File.ReadAllLines(File).Select(l => l.Split('\t', 3)).Where(l => l.Length == 3))
                prefs[line[0]] = line[1] == "i" ? int.Parse(line[2]) : line[1] == "f" ? float.Parse(line[2]) : line[2];
        }

        static void Save() => System.IO.File.WriteAllLines(File, prefs.Select(p => $"{p.Key}\t{(p.Value is int ? "i" : p.Value is float ? "f" : "s")}\t{p.Value}"));

        static void Set(string key, object value) {
            prefs[key] = value;
            Save();
        }

        static T Get<T>(string key, T fallback) => prefs.TryGetValue(key, out var value) && value is T t ? t : fallback;

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static string GetString(string key) => Get(key, "");
        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key) => Get(key, 0f);
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        public static void DeleteKey(string key) {
            if (prefs.Remove(key)) Save();
        }

        public static void DeleteAll() {
            prefs.Clear();
            Save();
        }
    }

    public class WWWForm {
        internal readonly List<KeyValuePair<string, string>> fields = new();

        public void AddField(string fieldName, string value) => fields.Add(new(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    // A real HTTP request in the background: GET, or a form POST. It takes the machine's proxy setting.
    public class WWW {
        static readonly HttpClient client = new();
        readonly Task<string[]> answer;

        public WWW(string url, WWWForm form = null) {
            answer = Fetch(url, form);
        }

        static async Task<string[]> Fetch(string url, WWWForm form) {
            try {
                using var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                var text = await response.Content.ReadAsStringAsync();
                return new[] { text, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase };
            } catch (Exception e) {
                return new[] { null, e.Message };
            }
        }

        public bool isDone => answer.IsCompleted;
        public string data => isDone ? answer.Result[0] : null;
        public string error => isDone ? answer.Result[1] : null;
    }
}
