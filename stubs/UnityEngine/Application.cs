// Stand-in for Unity's Application, Debug, Time, Input, PlayerPrefs, Screen and Random, fed by the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, WindowsEditor, Android, IPhonePlayer, WebGLPlayer }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>The host chooses the platform.</summary>
        public static RuntimePlatform platform { get; set; }
        public static int targetFrameRate { get; set; }
        public static NetworkReachability internetReachability { get; set; }

        public static event Action quitting;
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Only the quitting event is raised; the process keeps running, unlike a Unity player,
        /// which exits.
        /// </summary>
        public static void Quit() { quitting?.Invoke(); }

        // There is no browser here: the URL is logged.
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        /// <summary>
        /// The stack trace passed on is always empty, while Unity passes the log's stack trace.
        /// </summary>
        internal static void Raise(string message, LogType type) { logMessageReceived?.Invoke(message, "", type); }

        internal static void Reset()
        {
            platform = RuntimePlatform.LinuxPlayer;
            targetFrameRate = -1;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        static Application() { Reset(); }
    }

    public static class Debug
    {
        /// <summary>
        /// A null message writes an empty line here, where Unity logs the text Null.
        /// </summary>
        public static void Log(object message) { Write(message?.ToString(), LogType.Log); }
        public static void LogWarning(object message) { Write(message?.ToString(), LogType.Warning); }
        public static void LogError(object message) { Write(message?.ToString(), LogType.Error); }
        public static void LogException(Exception e)
        {
            string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Write(e.GetType().Name + ": " + e.Message + " " + where, LogType.Exception);
        }

        static void Write(string message, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? message : "[" + type.ToString().ToLowerInvariant() + "] " + message);
            Application.Raise(message, type);
        }
    }

    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;
        /// <summary>
        /// Unlike Unity, time does not switch to the fixed-step clock inside FixedUpdate.
        /// </summary>
        public static float time { get; private set; }
        /// <summary>
        /// Fixed at 0.02 and read-only, while Unity lets a script set it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        // Inside FixedUpdate, deltaTime is the physics step, as in Unity.
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        /// <summary>
        /// The raw frame delta, without the smoothing Unity applies.
        /// </summary>
        public static float smoothDeltaTime { get { return frameDelta; } }

        internal static void BeginFrame(float delta) { frameDelta = delta; time += delta; }
        internal static void Reset() { time = 0; frameDelta = 0; inFixedStep = false; }
    }

    public enum KeyCode
    {
        A, D, W, S, E, R, I, K, L, O, P, Y, Z,
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8,
        LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();

        /// <summary>Host: the key goes down from the next frame on.</summary>
        public static void Press(KeyCode key) { pressed.Add(key); }
        /// <summary>Host: the key comes up from the next frame on.</summary>
        public static void Release(KeyCode key) { released.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static float GetAxisRaw(string axisName)
        {
            if (axisName == "Horizontal") return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }
        /// <summary>
        /// No smoothing: Unity's GetAxis eases toward the raw value, while here it equals
        /// GetAxisRaw and jumps between -1, 0 and 1.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        static float Axis(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1 : 0; }

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (var k in pressed) if (held.Add(k)) down.Add(k);
            foreach (var k in released) if (held.Remove(k)) up.Add(k);
            pressed.Clear(); released.Clear();
        }

        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); pressed.Clear(); released.Clear(); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;
        static bool changed;

        /// <summary>Host: saved values live in this file and are read back from it now.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string value = Uri.UnescapeDataString(parts[2]);
                values[Uri.UnescapeDataString(parts[1])] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
                    : parts[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { changed |= values.Remove(key); }
        public static void DeleteAll() { values.Clear(); changed = true; }

        static void Set(string key, object value)
        {
            changed |= !values.TryGetValue(key, out var old) || !old.Equals(value);
            values[key] = value;
        }

        // The game saves every frame; the file is written only when a value has changed.
        public static void Save()
        {
            // Unity also writes prefs when the application quits; here nothing reaches the file
            // unless Save is called.
            if (file == null || !changed) return;
            changed = false;
            File.WriteAllLines(file, values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        internal static void Reset() { values.Clear(); file = null; changed = false; }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        /// <summary>The host sets the display's resolutions.</summary>
        public static Resolution[] resolutions { get; set; }
        public static Resolution currentResolution { get; private set; }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            resolutions = new[] { new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
            currentResolution = resolutions[0];
            fullScreen = true;
        }

        static Screen() { Reset(); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
        }
        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble never returns 1, so maxInclusive itself is never drawn, though Unity's
            // float Range can return it.
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
