// Stand-in for the engine's static services (UnityEngine): Time, Random, Debug, PlayerPrefs,
// Resources and Input, with only the members the game calls plus what the host uses to feed them.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt) {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset() {
            deltaTime = unscaledDeltaTime = time = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Random {
        /// <summary>
        /// Starts from a fixed seed, so without InitState every run gives the same sequence; Unity
        /// seeds its generator differently at each start.
        /// </summary>
        static System.Random rng = new System.Random(1);
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>0 to 1, both ends included.</summary>
        public static float value => rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
        public static float Range(float min, float max) => min + (max - min) * value;
        /// <summary>max excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }

    public static class Debug {
        public static readonly List<string> messages = new List<string>();
        static void Write(string kind, object message) {
            var text = message?.ToString() ?? "Null";
            messages.Add(text);
            System.Console.WriteLine(kind + text);
        }
        public static void Log(object message) => Write("[log] ", message);
        public static void LogError(object message) => Write("[error] ", message);
    }

    public static class PlayerPrefs {
        /// <summary>
        /// Values live only in memory for this process, so nothing survives a restart, unlike
        /// Unity, which saves them to disk.
        /// </summary>
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void DeleteAll() => values.Clear();
    }

    public static class Resources {
        static readonly Dictionary<string, Object> entries = new Dictionary<string, Object>();
        /// <summary>Host side: what the build's Resources folders hold.</summary>
        public static void Add(string path, Object asset) => entries[path] = asset;
        internal static void Clear() => entries.Clear();
        public static Object Load(string path) => path != null && entries.TryGetValue(path, out var o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public enum KeyCode {
        D, H, LeftControl, Space
    }

    public static class Input {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>Host side: the user presses a key; it reads as down for the next frame.</summary>
        public static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void Release(KeyCode key) => held.Remove(key);
        internal static void EndFrame() => down.Clear();
        internal static void Reset() { held.Clear(); down.Clear(); }
    }
}
