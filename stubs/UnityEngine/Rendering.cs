// Plain stand-in of the Unity engine (stubs/UnityEngine): renderers, materials, shaders, lights and
// render settings as plain state; nothing is drawn. renderer.material gives each renderer its own copy
// of a shared material on first use, as the engine does, so colour fades on clones stay apart.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Renderers, materials, lights and render settings only store what the game sets, so a read
    /// returns the last value written and nothing reaches a screen.
    /// </summary>
    public class Renderer : Component
    {
        Material shared;
        public bool enabled { get; set; } = true;
        public Material material
        {
            get
            {
                if (shared == null || shared.user != this) shared = new Material(shared) { user = this };
                return shared;
            }
            set { shared = value; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[2];
        internal float startWidth = 1f, endWidth = 1f;
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class Material : Object
    {
        internal Renderer user;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };

        internal Material() { shader = Shader.Find("Diffuse"); }
        internal Material(Material source) : this()
        {
            if (source == null) return;
            objectName = source.objectName + " (Instance)";
            shader = source.shader;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            foreach (KeyValuePair<string, Color> pair in source.colors) colors[pair.Key] = pair.Value;
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName); }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : default(Color);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, whose Shader.Find returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { objectName = name }; }
    }

    public class Light : Behaviour { }

    public class LensFlare : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    // Prints its text when it changes, as SpriteText does.
    public class TextMesh : Component
    {
        string value = "";
        public string text
        {
            get { return value; }
            set { if (this.value != value) Engine.Print("text", Engine.PathOf(gameObject) + " = \"" + (this.value = value) + "\""); }
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }

    public static class QualitySettings
    {
        internal static int level;
        public static void SetQualityLevel(int index) { level = index; }
    }
}
