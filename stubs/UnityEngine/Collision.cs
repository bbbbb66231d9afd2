// Plain stand-in of the Unity engine (stubs/UnityEngine): a physics contact, as scripts receive it
// in OnCollisionEnter/Stay/Exit.
namespace UnityEngine
{
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get; internal set; }
        public Rigidbody rigidbody { get { return gameObject != null ? gameObject.GetComponent<Rigidbody>() : null; } }
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 impactForceSum { get; internal set; }

        // A contact with the named object, as the host's "send" delivers it.
        internal static Collision With(GameObject other)
        {
            return new Collision { gameObject = other, collider = other.GetComponent<Collider>(), contacts = new[] { new ContactPoint(other.transform.position) } };
        }
    }
}
