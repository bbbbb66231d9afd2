// Plain stand-in of the Unity engine (stubs/UnityEngine): GameObject with tags, layers, activation,
// lookups and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool keepOnLoad;
        internal bool activeSelfValue = true;
        Transform transformValue;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { if (Engine.loading) return; Engine.Register(this); }
        internal GameObject(string name, bool dummy)
        {
            objectName = name;
            transformValue = new Transform();
            transformValue.owner = this;
            components.Add(transformValue);
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept as the layer in this stub, unlike Unity, which accepts only layers 0 to
        /// 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return activeSelfValue; } internal set { activeSelfValue = value; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transformValue.parentTransform == null || transformValue.parentTransform.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            Engine.ChangeActivation(this, () => activeSelfValue = value);
        }
        public void SetActiveRecursively(bool state)
        {
            Engine.ChangeActivation(this, () => SetTree(transformValue, state));
        }
        static void SetTree(Transform t, bool state)
        {
            t.gameObject.activeSelfValue = state;
            foreach (Transform c in t.children) SetTree(c, state);
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>() where T : Component
        {
            List<Component> list = new List<Component>();
            Collect(transformValue, typeof(T), false, list, true);
            return list.Count > 0 ? (T)list[0] : null;
        }
        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<Component> list = new List<Component>();
            Collect(transformValue, typeof(T), includeInactive, list, false);
            return list.ConvertAll(c => (T)c).ToArray();
        }
        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> list = new List<Component>();
            Collect(transformValue, type, false, list, false);
            return list.ToArray();
        }
        static void Collect(Transform t, Type type, bool includeInactive, List<Component> list, bool first)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.components)
            {
                if (c.destroyed || !type.IsInstanceOfType(c)) continue;
                list.Add(c);
                if (first) return;
            }
            foreach (Transform child in t.children.ToArray())
            {
                Collect(child, type, includeInactive, list, first);
                if (first && list.Count > 0) return;
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            Cloner.FillDefaults(c, 0);
            components.Add(c);
            if (inScene && !Engine.loading) Engine.Awaken(c);
            return c;
        }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        /// <summary>
        /// The name is matched whole against each active object, so a name with "/" is not read as
        /// a path in this stub, unlike Unity, which reads it as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && go.objectName == name) return go;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null here, and an empty array from
        /// FindGameObjectsWithTag, unlike Unity, which throws in both cases.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }
    }
}
