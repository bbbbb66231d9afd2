// Part of the plain stand-in of the Unity engine (stubs/UnityEngine): Rect, Bounds, Ray, RaycastHit, ContactPoint.
namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float left, float top, float width, float height) { x = left; y = top; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
    }

    public struct Ray
    {
        /// <summary>
        /// Origin and direction are private fields in this stub, unlike Unity, where Ray exposes
        /// them as public properties.
        /// </summary>
        Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; private set; }
        public ContactPoint(Vector3 point) { this.point = point; }
    }
}
