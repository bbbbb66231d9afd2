// Plain stand-in of the Unity engine (stubs/UnityEngine): Time, PlayerPrefs, Application, Input,
// Debug and Screen, all set or advanced by the host so that runs repeat exactly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Time, input and prefs move only when the host steps them: Advance adds the host's delta each
    /// frame and EndFrame ages held keys, so the same host steps give the same frames.
    /// </summary>
    public static class Time
    {
        public static int frameCount { get; private set; }
        static float now;
        public static float time { get { return inFixedStep ? fixedTime : now; } }
        static float delta;
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : delta; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// Setting this changes nothing here; in Unity a nonzero value makes each frame advance
        /// game time by 1 / captureFramerate.
        /// </summary>
        public static int captureFramerate { get; set; }
        internal static float fixedTime;
        internal static bool inFixedStep;

        internal static void Reset()
        {
            frameCount = 0; now = 0; delta = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
            realtimeSinceStartup = 0; fixedTime = 0; inFixedStep = false;
        }
        internal static void Advance(float dt)
        {
            frameCount++;
            // This sums host deltas without timeScale, so unlike Unity's it never follows the wall
            // clock.
            realtimeSinceStartup += dt;
            delta = dt * timeScale;
            now += delta;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        internal static IDictionary<string, object> All { get { return values; } }
        internal static string Format(object v)
        {
            return v is float f ? f.ToString(CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
        }
        internal static void Clear() { values.Clear(); file = null; }

        static void Set(string key, object value)
        {
            values[key] = value;
            Engine.Print("prefs", key + " = " + Format(value));
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key)
        {
            if (values.Remove(key)) Engine.Print("prefs", key + " deleted");
        }

        // The store on disk: one JSON object; numbers with a point are floats.
        internal static void Load(string path)
        {
            file = path;
            if (path == null || !File.Exists(path)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                foreach (JsonProperty p in doc.RootElement.EnumerateObject()) values[p.Name] = FromJson(p.Value);
        }
        internal static object FromJson(JsonElement e)
        {
            if (e.ValueKind == JsonValueKind.String) return e.GetString();
            if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) return e.GetBoolean() ? 1 : 0;
            string raw = e.GetRawText();
            return raw.Contains(".") || raw.Contains("e") || raw.Contains("E") ? (object)e.GetSingle() : e.GetInt32();
        }
        internal static void SaveFile()
        {
            if (file == null) return;
            using (FileStream stream = File.Create(file))
            using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (KeyValuePair<string, object> pair in values)
                {
                    w.WritePropertyName(pair.Key);
                    if (pair.Value is string s) w.WriteStringValue(s);
                    else if (pair.Value is int i) w.WriteNumberValue(i);
                    else { string f = Format(pair.Value); w.WriteRawValue(f.Contains(".") || f.Contains("E") ? f : f + ".0"); }
                }
                w.WriteEndObject();
            }
        }
    }

    public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android, WP8Player }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isEditor { get; internal set; }
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;
        public static int targetFrameRate { get; set; }
        internal static List<string> levels = new List<string>();
        public static int levelCount { get { return levels.Count; } }

        public static void LoadLevel(string name) { Engine.pendingLoad = name; }
        public static void LoadLevel(int index) { LoadLevel(levels[index]); }
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            LoadLevel(levelName);
            return new AsyncOperation();
        }
        public static void Quit() { Engine.Print("quit", ""); Engine.quit = true; }
        /// <summary>
        /// Printed only; no browser opens.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("url", url); }
        /// <summary>
        /// Writes an empty file and ignores superSize, where Unity writes a PNG of the screen.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize) { File.WriteAllBytes(filename, new byte[0]); }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always 1 here because LoadLevelAsync only queues the load; Unity's value climbs while
        /// loading.
        /// </summary>
        public float progress { get { return 1f; } }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; internal set; }
        public static void Log(object message) { Engine.Print("log", message == null ? "Null" : message.ToString()); }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1024;
        public static int height { get; internal set; } = 768;
        public static int sleepTimeout { get; set; }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static partial class Input
    {
        static readonly Dictionary<string, int> held = new Dictionary<string, int>();
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition { get; internal set; }
        public static string inputString { get; internal set; } = "";

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); axes.Clear(); touches.Clear();
            mousePosition = Vector3.zero; inputString = "";
        }

        // A key, button or mouse button ("mouse0") pressed this frame and held for that many frames.
        internal static void Press(string name, int frames)
        {
            name = name.ToLowerInvariant();
            if (!held.ContainsKey(name)) down.Add(name);
            held[name] = Math.Max(1, frames);
        }
        internal static void SetAxis(string name, float value) { axes[name] = value; }
        internal static void AddTouch(Vector2 delta, TouchPhase phase)
        {
            touches.Add(new Touch { deltaPosition = delta, phase = phase });
        }
        internal static void EndFrame()
        {
            up.Clear(); down.Clear(); touches.Clear(); inputString = "";
            foreach (string k in new List<string>(held.Keys))
                if (--held[k] <= 0) { held.Remove(k); up.Add(k); }
        }

        /// <summary>
        /// Key names are the lowercased KeyCode names, so KeyCode.UpArrow and "uparrow" share an
        /// entry, whereas Unity calls that key "up".
        /// </summary>
        static string Key(KeyCode key) { return key.ToString().ToLowerInvariant(); }
        public static bool GetKey(KeyCode key) { return held.ContainsKey(Key(key)); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(Key(key)); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(Key(key)); }
        public static bool GetKey(string name) { return held.ContainsKey(name.ToLowerInvariant()); }
        public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
        /// <summary>
        /// Buttons share the key table, so any name works; Unity throws for a button not defined in
        /// its Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return GetKey(buttonName); }
        public static bool GetButtonDown(string buttonName) { return GetKeyDown(buttonName); }
        public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName.ToLowerInvariant()); }
        public static bool GetMouseButton(int button) { return GetKey("mouse" + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse" + button); }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        /// <summary>
        /// An unknown axis gives 0 here; Unity throws for it.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public enum KeyCode
    {
        Escape, Space, Minus, Equals, Semicolon,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, D, L, P, S, T, W,
        UpArrow, DownArrow
    }
}
