// The host program's loop: loads the scene file, feeds its input frame by frame to the engine
// stand-in and prints what happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Settings read from the command line; a field keeps its default here when its flag is not
    /// given.
    /// </summary>
    public class Options
    {
        /// <summary>
        /// The run takes at most this many steps of 1/fps seconds each: the defaults of 300 frames
        /// at 30 fps give ten seconds of game time.
        /// </summary>
        public int frames = 300;
        public float fps = 30;
        public string prefs;
        /// <summary>
        /// Run parses this name into RuntimePlatform ignoring case; a name that is not a member
        /// makes Enum.Parse throw before any scene loads.
        /// </summary>
        public string platform = "WindowsPlayer";
        public int seed;
        public bool dump;
        public bool debugBuild;
        public bool editor;
    }

    public static class Runner
    {
        /// <summary>
        /// Scene files may hold comments and trailing commas.
        /// </summary>
        static readonly JsonDocumentOptions jsonOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        public static void Run(string scenePath, Options options, TextWriter output)
        {
            // Engine, static fields and builder state are reset before anything else, so that a
            // second Run in the same process starts from nothing left over from the first.
            Engine.Reset();
            ResetStatics();
            SceneBuilder.Clear();
            Engine.Out = output;
            UnityEngine.Random.seed = options.seed;
            Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), options.platform, true);
            Debug.isDebugBuild = options.debugBuild;
            Application.isEditor = options.editor;
            // The prefs file is read before the first scene builds, so that a "prefs" object in
            // the scene overwrites matching keys from the file.
            PlayerPrefs.Load(options.prefs);
            JCloudData.Load(options.prefs);
            string folder = Path.GetDirectoryName(Path.GetFullPath(scenePath));
            // Every .json file in the scene's folder is a level, named by its file name and sorted
            // ordinally, so "b.json" and "A.json" give ["A", "b"] because uppercase sorts first.
            Application.levels = Directory.GetFiles(folder, "*.json").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToList();
            Dictionary<int, List<JsonElement>> input = new Dictionary<int, List<JsonElement>>();
            // Parses a scene file, applies its settings only when first, builds its objects and
            // queues its input events; it always returns true, so loadScene can chain it after
            // File.Exists.
            Func<string, bool, bool> load = (path, first) =>
            {
                JsonElement root = JsonDocument.Parse(File.ReadAllText(path), jsonOptions).RootElement;
                if (first) SceneBuilder.ApplySettings(root);
                SceneBuilder.Build(root);
                JsonElement events;
                if (root.TryGetProperty("input", out events))
                    foreach (JsonElement e in events.EnumerateArray())
                    {
                        // Event frames are offsets from the frame count at load time. The keys are
                        // compared with the loop counter below, so a scene loaded later through
                        // loadScene has its events counted from its own load.
                        int frame = Time.frameCount + e.GetProperty("frame").GetInt32();
                        if (!input.ContainsKey(frame)) input[frame] = new List<JsonElement>();
                        input[frame].Add(e);
                    }
                return true;
            };
            // A level name resolves to a file beside the first scene; a missing file gives false
            // and nothing is parsed.
            Engine.loadScene = name =>
            {
                string path = Path.Combine(folder, name + ".json");
                return File.Exists(path) && load(path, false);
            };
            // Set before the first build, so scripts can read it when the scene awakens.
            Application.loadedLevelName = Path.GetFileNameWithoutExtension(scenePath);
            load(scenePath, true);
            // The loop ends early once the engine sets quit. Events queued for frames past
            // options.frames are never fed.
            for (int frame = 1; frame <= options.frames && !Engine.quit; frame++)
            {
                List<JsonElement> events;
                // A frame's events are fed before that frame's step, so the scripts see them in
                // the same Update.
                if (input.TryGetValue(frame, out events))
                    foreach (JsonElement e in events) Feed(e);
                Engine.Step(1f / options.fps);
            }
            // Prefs and cloud values are saved after the loop, whether it ran out of frames or
            // quit.
            PlayerPrefs.SaveFile();
            JCloudData.Save(options.prefs);
            if (options.dump) Dump(output);
        }

        // Each run starts as a new process would: the scripts' static fields get their first values back.
        static List<KeyValuePair<FieldInfo, object>> statics;
        /// <summary>
        /// The first call records every static field of the scripts' assembly that is neither const
        /// nor readonly. Every call, the first included, writes those values back. Open generic
        /// types are skipped because their static fields cannot be read without type arguments.
        /// </summary>
        static void ResetStatics()
        {
            if (statics == null)
            {
                statics = new List<KeyValuePair<FieldInfo, object>>();
                foreach (Type t in typeof(PlayerStats).Assembly.GetTypes())
                    if (!t.ContainsGenericParameters)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsLiteral && !f.IsInitOnly) statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
            }
            foreach (KeyValuePair<FieldInfo, object> pair in statics) pair.Key.SetValue(null, Copy(pair.Value));
        }
        /// <summary>
        /// Array.Clone is shallow: a cloned int[] is independent, but object elements are shared.
        /// Other references, such as lists, are not copied at all.
        /// </summary>
        static object Copy(object value) { return value is Array a ? a.Clone() : value; }

        static Vector2 Vec2(JsonElement a) { return new Vector2(a[0].GetSingle(), a[1].GetSingle()); }

        // One input event of the scene file, given as a player (or a pressed UI button) gives it.
        static void Feed(JsonElement e)
        {
            JsonElement v;
            // A missing "hold" counts as 1 and is passed with each press below.
            int hold = e.TryGetProperty("hold", out v) ? v.GetInt32() : 1;
            // One event may carry several keys, and they apply in the order below. For example,
            // "mouse" sets the position before "click" presses, so the click happens where the
            // event points.
            if (e.TryGetProperty("key", out v)) Input.Press(v.GetString(), hold);
            if (e.TryGetProperty("button", out v)) Input.Press(v.GetString(), hold);
            if (e.TryGetProperty("axis", out v)) Input.SetAxis(v.GetString(), e.GetProperty("value").GetSingle());
            if (e.TryGetProperty("mouse", out v)) Input.mousePosition = Vec2(v);
            // A click of button n becomes the press named "mouse" + n, e.g. "mouse0".
            if (e.TryGetProperty("click", out v)) Input.Press("mouse" + v.GetInt32(), hold);
            if (e.TryGetProperty("type", out v)) Input.inputString = v.GetString();
            if (e.TryGetProperty("gui", out v)) GUI.pressed = v.GetString();
            if (e.TryGetProperty("touch", out v))
            {
                JsonElement phase, delta;
                // A touch without "delta" moves by zero, and one without "phase" begins.
                Input.AddTouch(e.TryGetProperty("delta", out delta) ? Vec2(delta) : new Vector2(0, 0),
                    e.TryGetProperty("phase", out phase) ? (TouchPhase)Enum.Parse(typeof(TouchPhase), phase.GetString()) : TouchPhase.Began);
            }
            if (e.TryGetProperty("location", out v)) Input.location.status = (LocationServiceStatus)Enum.Parse(typeof(LocationServiceStatus), v.GetString());
            // "latitude" needs "longitude" in the same event; GetProperty throws without it.
            if (e.TryGetProperty("latitude", out v)) Input.location.lastData = new LocationInfo { latitude = v.GetSingle(), longitude = e.GetProperty("longitude").GetSingle() };
            // Two or three numbers; with two, z is 0.
            if (e.TryGetProperty("acceleration", out v)) Input.acceleration = (Vector3)SceneBuilder.Convert(v, typeof(Vector3));
            if (e.TryGetProperty("keyboard", out v)) TouchScreenKeyboard.Type(v.GetString());
            // Values a native plugin writes into PlayerPrefs before it calls the scripts back.
            if (e.TryGetProperty("prefs", out v)) foreach (JsonProperty p in v.EnumerateObject()) PlayerPrefs.All[p.Name] = PlayerPrefs.FromJson(p.Value);
            // Without "args" the JsonElement is default, whose kind is Undefined, so SendMessage
            // passes no arguments.
            if (e.TryGetProperty("send", out v)) SceneBuilder.SendMessage(v.GetString(), e.GetProperty("message").GetString(), e.TryGetProperty("args", out v) ? v : default(JsonElement));
        }

        /// <summary>
        /// Writes one line for each scene object, then one for each pref in ordinal key order.
        /// </summary>
        static void Dump(TextWriter output)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                Vector3 p = go.transform.position;
                Animation a = go.GetComponent<Animation>();
                string playing = a != null && a.isPlaying ? " playing=" + string.Join(",", a.Cast<AnimationState>().Where(s => s.playing).Select(s => s.name)) : "";
                // Invariant culture keeps a decimal point, and the format keeps up to three
                // decimals: 1.23456 prints as 1.235 and 2 as 2.
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "object: {0} active={1} position=({2:0.###}, {3:0.###}, {4:0.###}){5}", Engine.PathOf(go), go.activeInHierarchy, p.x, p.y, p.z, playing));
            }
            foreach (KeyValuePair<string, object> pair in PlayerPrefs.All.OrderBy(p => p.Key, StringComparer.Ordinal))
                output.WriteLine("pref: " + pair.Key + " = " + PlayerPrefs.Format(pair.Value));
        }
    }
}
