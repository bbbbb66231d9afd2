// Plain stand-in of the Unity engine (stubs/UnityEngine): the on-screen keyboard. The host's
// "keyboard" input types its text into the open keyboard and closes it.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default }

    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard current;
        public static bool hideInput { get; set; }
        public string text { get; set; }
        public bool done { get; private set; }
        public bool active { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline)
        {
            return current = new TouchScreenKeyboard { text = text, active = true };
        }

        internal static void Type(string text)
        {
            if (current == null || !current.active) return;
            current.text = text;
            current.done = true;
            current.active = false;
        }
    }
}
