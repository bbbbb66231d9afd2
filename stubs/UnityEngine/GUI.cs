// Plain stand-in of the Unity engine (stubs/UnityEngine): immediate-mode GUI draws nothing; a label's
// text is printed when it changes, and a button is pressed when the host says so.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUISkin : Object { }
    public class GUIStyle { }
    public enum ScaleMode { StretchToFill }

    public static class GUI
    {
        static readonly Dictionary<string, string> labels = new Dictionary<string, string>();
        internal static string pressed;

        public static GUISkin skin { get; set; }

        public static void Label(Rect position, string text)
        {
            string key = Engine.current == null ? "" : Engine.PathOf(Engine.current.gameObject) + "@" + position.x + "," + position.y;
            string old;
            if (labels.TryGetValue(key, out old) && old == text) return;
            labels[key] = text;
            Engine.Print("text", (Engine.current == null ? "" : Engine.PathOf(Engine.current.gameObject)) + " = \"" + text + "\"");
        }

        public static bool Button(Rect position, string text) { return pressed != null && pressed == text; }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }

        internal static void Reset() { labels.Clear(); pressed = null; }
    }
}
