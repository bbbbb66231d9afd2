// Plain stand-in of the Unity engine (stubs/UnityEngine): Rigidbody, Collider, BoxCollider, Joint,
// HingeJoint, FixedJoint, Physics and LayerMask. Nothing is simulated: a Rigidbody keeps its values
// (forces change its velocities), its position and rotation are its transform's, and casts find nothing.
// Contacts and triggers reach the scripts through the host's "send" input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public Vector3 position { get { return transform.position; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        public void WakeUp() { }
        public void Sleep() { }

        // A force acts for one physics step (the engine's default force mode); a kinematic body
        // takes none. With no inertia tensor, torque is divided by the mass.
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * (Time.fixedDeltaTime / mass); }
        public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * (Time.fixedDeltaTime / mass); }
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForce(force);
            AddTorque(Vector3.Cross(position - this.position, force));
        }
        // Away from the centre, falling off linearly to nothing at the radius (radius 0: no falloff).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = position - explosionPosition;
            float scale = explosionRadius > 0 ? 1f - away.magnitude / explosionRadius : 1f;
            if (scale > 0) AddForce(away.normalized * (explosionForce * scale));
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        // The world box of a unit cube under the transform (its rotation ignored).
        public Bounds bounds
        {
            get
            {
                Vector3 s = new Vector3(1, 1, 1);
                for (Transform t = transform; t != null; t = t.parent)
                    s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider { }

    public class Joint : Component
    {
        Rigidbody body;
        internal Quaternion rest = Quaternion.identity;
        public Vector3 anchor { get; set; }
        public Vector3 axis { get; set; } = new Vector3(1, 0, 0);
        public Rigidbody connectedBody { set { body = value; rest = Relative(); } }

        // The connected body's rotation in this body's frame (the world's when none is connected).
        internal Quaternion Relative() { return Conjugate(transform.rotation) * (body ? body.rotation : Quaternion.identity); }
        internal static Quaternion Conjugate(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
    }

    public class HingeJoint : Joint
    {
        public bool useSpring { get; set; }
        // Degrees (-180..180) the connected body has turned about the axis since it was connected.
        public float angle
        {
            get
            {
                Quaternion d = Relative() * Conjugate(rest);
                double a = 2 * Math.Atan2(Vector3.Dot(new Vector3(d.x, d.y, d.z), axis.normalized), d.w) * 180 / Math.PI;
                return Mathf.DeltaAngle(0f, (float)a);
            }
        }
    }

    public class FixedJoint : Joint { }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    // The game's layers, at fixed numbers (a scene's "layer" gives the number).
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "BodyPart", 8 }, { "Ground", 9 }, { "NoWeapon", 10 }, { "Weapon", 11 } };
        public static int NameToLayer(string layerName) { int n; return layers.TryGetValue(layerName, out n) ? n : -1; }
    }
}
