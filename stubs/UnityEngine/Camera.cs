// Plain stand-in of the Unity engine (stubs/UnityEngine): Camera renders nothing but keeps its settings,
// finds the main camera and maps screen points into the world (full-screen viewport).
using System;

namespace UnityEngine
{
    public enum RenderingPath { VertexLit = 0, Forward = 1 }

    public class Camera : Behaviour
    {
        internal float fieldOfView = 60f, nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                Object[] all = FindObjectsOfType(typeof(Camera));
                foreach (Camera c in all)
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }

        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.Forward;
        public void Render() { }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = position.z * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * h * aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, origin - transform.position);
        }
    }
}
