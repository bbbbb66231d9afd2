// Plain stand-in of the Unity engine (stubs/UnityEngine): editor gizmos draw nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
