// Plain stand-in of the Unity engine (stubs/UnityEngine): the object model, with Unity's fake null,
// deferred Destroy and Instantiate as a deep copy whose inner references point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string objectName = "";

        public string name { get { return Name; } set { Name = value; } }
        internal virtual string Name { get { return objectName; } set { objectName = value; } }

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool aa = Alive(a), ba = Alive(b);
            if (!aa || !ba) return aa == ba;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !Alive(this)); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the short type name in this stub, as "Cube (GameObject)", unlike Unity, which
        /// gives the full one, as "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.Root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// Only components are searched, so asking for GameObject gives an empty array in this
        /// stub, unlike Unity, which returns the active GameObjects.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            // An array of the type asked for, as the engine gives, so (T[]) casts of it hold.
            Object[] typed = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(typed);
            return typed;
        }
        public static Object[] FindSceneObjectsOfType(Type type) { return FindObjectsOfType(type); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    // Instantiate: copies a GameObject tree with its components' serialized fields.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            copy.objectName = source.objectName + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Engine.Register(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.objectName = original.objectName + "(Clone)";
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.objectName, false);
            map[source] = go;
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelf = source.activeSelf;
            Transform t = go.transform;
            map[source.transform] = t;
            t.parentTransform = parent;
            if (parent != null) parent.children.Add(t);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.owner = go;
                if (c is Behaviour b) ((Behaviour)nc).isEnabled = b.isEnabled;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, t, map);
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>
        /// For script types only public fields are taken, so Instantiate here leaves out their
        /// private fields marked SerializeField, which Unity copies.
        /// </summary>
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized && !engineType) continue;
                    if (engineType || f.IsPublic && Serializable(f.FieldType)) list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        // A scene's scripts come out of the engine's serializer: their null serialized strings, arrays,
        // lists and plain serializable classes are empty ones.
        internal static void FillDefaults(object target, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                string assembly = f.DeclaringType.Assembly.GetName().Name;
                if (depth > 7 || f.GetValue(target) != null || assembly == "UnityEngine" || assembly == "Plugins") continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsSerializable && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t))
                {
                    object value = Activator.CreateInstance(t, true);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        // The field types that the engine's serializer keeps.
        static bool Serializable(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsSerializable && !t.IsGenericType && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object o)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (!value.GetType().IsValueType && value.GetType().IsSerializable)
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
