// Plain stand-in of the Unity engine (stubs/UnityEngine): Resources. Load gives the prefab of that
// name from the scene files loaded so far (the host's loader answers through Engine.loadResource).
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Engine.loadResource(path); }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
