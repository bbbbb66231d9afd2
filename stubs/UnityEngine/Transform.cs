// Plain stand-in of the Unity engine (stubs/UnityEngine): the Transform hierarchy with local and
// world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each transform stores only local values; world position and rotation are worked out by
    /// walking up the parent chain on every read and write, and changing the parent keeps world
    /// position, rotation and scale, as Unity's parent setter does.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        Vector3 LossyScale { get { return parentTransform == null ? localScale : Scale(parentTransform.LossyScale, localScale); } }
        internal Transform Root { get { return parentTransform == null ? this : parentTransform.Root; } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (value == parentTransform) return;
                Vector3 pos = position;
                Quaternion rot = rotation;
                Vector3 scale = LossyScale;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = pos;
                rotation = rot;
                localScale = value == null ? scale : Unscale(scale, value.LossyScale);
            }
        }

        static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
        static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static Vector3 Unscale(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localRotation * Scale(point, localScale) + localPosition;
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }
        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            return Unscale(Inverse(localRotation) * (p - localPosition), localScale);
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Inverse(rotation) * direction; }

        public void Translate(Vector3 translation) { position = position + rotation * translation; }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                current = current.children.Find(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }
    }
}
