// The host program's scene loader: builds the objects of a scene file with their components and
// fields, "@path" references and prefabs, as the engine does when it loads a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// State kept across builds: roots holds the top-level objects of every file built since Clear,
    /// which Runner.Run calls at start. Prefabs holds the objects whose spec marked them as
    /// prefabs.
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>
        /// Resolve searches these first, so a name found here wins over run-time copies.
        /// </summary>
        static readonly List<GameObject> roots = new List<GameObject>();
        /// <summary>
        /// Instance members, both public and private, so serialized private fields can be set too.
        /// </summary>
        static readonly BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // prefs, cloud values and friends of the first scene.
        public static void ApplySettings(JsonElement root)
        {
            // Runs only for the first scene. Cloud values must be JSON integers, or GetInt32
            // throws.
            JsonElement v;
            if (root.TryGetProperty("prefs", out v))
                foreach (JsonProperty p in v.EnumerateObject()) PlayerPrefs.All[p.Name] = PlayerPrefs.FromJson(p.Value);
            if (root.TryGetProperty("cloud", out v))
                foreach (JsonProperty p in v.EnumerateObject()) JCloudData.values[p.Name] = p.Value.GetInt32();
            if (root.TryGetProperty("friends", out v))
                foreach (JsonElement f in v.EnumerateArray()) Engine.friends.Add(f.GetString());
        }

        static Type FindType(string name) { return Engine.FindType(name) ?? throw new ArgumentException("no component type " + name); }

        internal static void Clear() { roots.Clear(); prefabs.Clear(); }

        public static void Build(JsonElement root)
        {
            // Resources load the last-made prefab of that name. The Object bool conversion in "p
            // &&" skips destroyed ones.
            Engine.loadResource = name => prefabs.LastOrDefault(p => p && p.name == name);
            // Roots destroyed since the last build are dropped, so Resolve cannot find them.
            roots.RemoveAll(r => !r);
            // Component fields are set in a second pass, after every object of the file exists, so
            // an "@path" may refer to an object that comes later in the file.
            List<KeyValuePair<object, JsonElement>> fields = new List<KeyValuePair<object, JsonElement>>();
            List<GameObject> created = new List<GameObject>();
            JsonElement objects;
            if (root.TryGetProperty("objects", out objects))
                foreach (JsonElement spec in objects.EnumerateArray()) created.Add(Create(spec, null, fields));
            // New roots are added before SetFields runs, so references resolve to them. Resolve
            // takes the last match, so the newest file wins when names repeat.
            roots.AddRange(created);
            foreach (KeyValuePair<object, JsonElement> pair in fields) SetFields(pair.Key, pair.Value);
            // Only the created roots are checked for the prefab mark; non-prefab roots are
            // registered under the loading flag, then the scene awakens.
            Engine.loading = true;
            foreach (GameObject go in created)
                if (!IsPrefab(go)) Engine.Register(go);
            Engine.loading = false;
            Engine.AwakenScene();
        }

        static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();
        static bool IsPrefab(GameObject go) { return prefabs.Contains(go); }

        static GameObject Create(JsonElement spec, Transform parent, List<KeyValuePair<object, JsonElement>> fields)
        {
            JsonElement v;
            // An unnamed spec gets the name "GameObject".
            GameObject go = new GameObject(spec.TryGetProperty("name", out v) ? v.GetString() : "GameObject", false);
            // The mark is checked for roots in Build and by name in loadResource.
            if (spec.TryGetProperty("prefab", out v) && v.GetBoolean()) prefabs.Add(go);
            if (spec.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (spec.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (spec.TryGetProperty("active", out v)) go.activeSelf = v.GetBoolean();
            // A child's place, rotation and scale are its own, relative to its parent.
            if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
            if (spec.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3));
            if (spec.TryGetProperty("rotation", out v)) go.transform.localRotation = (Quaternion)Convert(v, typeof(Quaternion));
            if (spec.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Convert(v, typeof(Vector3));
            if (spec.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    // A component is either a bare type name or an object with "type" and its
                    // field values.
                    string type = c.ValueKind == JsonValueKind.String ? c.GetString() : c.GetProperty("type").GetString();
                    Component component = go.AddComponent(FindType(type));
                    // Only the object form is queued for field setting; a bare name keeps the
                    // component's defaults.
                    if (c.ValueKind == JsonValueKind.Object) fields.Add(new KeyValuePair<object, JsonElement>(component, c));
                }
            // Children are created after the parent's components, depth first, and share the same
            // deferred field list.
            if (spec.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray()) Create(child, go.transform, fields);
            return go;
        }

        static void SetFields(object target, JsonElement spec)
        {
            // Each name except "type" must match a field or a writable property, or an exception
            // is thrown.
            foreach (JsonProperty p in spec.EnumerateObject())
            {
                if (p.Name == "type") continue;
                Type t = target.GetType();
                FieldInfo f = null;
                PropertyInfo prop = null;
                // Each level is searched with DeclaredOnly, from the type up through its bases, so
                // private fields of base classes are found. A field is tried before a property on
                // each level, and the first level with a match stops the search, so a derived
                // member hides a base member of the same name.
                for (Type b = t; b != null && f == null && prop == null; b = b.BaseType)
                {
                    f = b.GetField(p.Name, members | BindingFlags.DeclaredOnly);
                    prop = f == null ? b.GetProperty(p.Name, members | BindingFlags.DeclaredOnly) : null;
                }
                if (f != null) f.SetValue(target, Convert(p.Value, f.FieldType));
                else if (prop != null && prop.CanWrite) prop.SetValue(target, Convert(p.Value, prop.PropertyType));
                else throw new ArgumentException(t.Name + " has no field " + p.Name);
            }
        }

        // "@a/b/c": the object at that path from a root (scene object, prefab or run-time copy); a last part that
        // names no child but a component type gives that component.
        public static object Resolve(string path, Type type)
        {
            // "@Player/Sword/Script" splits into ["Player", "Sword", "Script"]. When a run-time
            // copy is the candidate, only its middle parts ("Sword") must be found, because the
            // last part may name a component.
            string[] parts = path.TrimStart('@').Split('/');
            // A root of the scene file, else an object made at run time (an Instantiate copy): the
            // first of that name under which the rest of the path is found.
            GameObject go = roots.LastOrDefault(r => r && r.name == parts[0]) ?? Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy
                && g.name == parts[0] && (parts.Length < 3 || g.transform.Find(string.Join("/", parts, 1, parts.Length - 2)) != null));
            // Neither a root nor an active scene object has the first name.
            if (go == null) throw new ArgumentException("no object " + path);
            // Each part is a child name. A last part that names no child is taken as a component
            // type and returned at once, whatever type was asked for; FindType throws when it is
            // neither.
            for (int i = 1; i < parts.Length; i++)
            {
                Transform child = go.transform.Find(parts[i]);
                if (child != null) { go = child.gameObject; continue; }
                if (i == parts.Length - 1) return go.GetComponent(FindType(parts[i]));
                throw new ArgumentException("no object " + path);
            }
            // An object path gives what the target type asks for. Any other type is looked up with
            // GetComponent, which may give null.
            if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(object)) return go;
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(Collision)) return Collision.With(go);
            return go.GetComponent(type);
        }

        public static object Convert(JsonElement v, Type type)
        {
            // The checks run in order. Null comes first, and any string beginning with "@" is a
            // reference for every target type, a string target included.
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("@")) return Resolve(v.GetString(), type);
            // A non-string JSON value gives its raw text: 5 becomes "5".
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(int)) return v.GetInt32();
            if (type == typeof(float)) return v.GetSingle();
            if (type == typeof(double)) return v.GetDouble();
            if (type == typeof(long)) return v.GetInt64();
            // A number is false only when it is 0, so 2 gives true.
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.Number ? v.GetInt32() != 0 : v.GetBoolean();
            // An enum accepts a number or a member name; the name must match case.
            if (type.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, v.GetInt32()) : Enum.Parse(type, v.GetString());
            // Two numbers give z = 0: [1, 2] becomes (1, 2, 0).
            if (type == typeof(Vector3)) return new Vector3(v[0].GetSingle(), v[1].GetSingle(), v.GetArrayLength() > 2 ? v[2].GetSingle() : 0);
            if (type == typeof(Vector2)) return new Vector2(v[0].GetSingle(), v[1].GetSingle());
            // Three Euler angles in degrees; all three are needed.
            if (type == typeof(Quaternion)) return Quaternion.Euler(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle());
            // Alpha defaults to 1 when only three numbers are given.
            if (type == typeof(Color)) return new Color(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle(), v.GetArrayLength() > 3 ? v[3].GetSingle() : 1);
            if (type == typeof(Rect)) return new Rect(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle(), v[3].GetSingle());
            // Elements convert one by one, so they may be references too.
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), v.GetArrayLength());
                for (int i = 0; i < array.Length; i++) array.SetValue(Convert(v[i], type.GetElementType()), i);
                return array;
            }
            // A generic list is made with its parameterless constructor and filled through IList,
            // using the first type argument as the element type.
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, type.GetGenericArguments()[0]));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                // An asset: a string names a new blank one; an object sets its properties.
                Object asset = (Object)Activator.CreateInstance(type, true);
                if (v.ValueKind == JsonValueKind.String) asset.name = v.GetString();
                else SetFields(asset, v);
                return asset;
            }
            // Any other type is built, filled by Cloner.FillDefaults and then given the values of
            // the JSON object.
            object value = Activator.CreateInstance(type, true);
            Cloner.FillDefaults(value, 0);
            SetFields(value, v);
            return value;
        }

        // A "send" event: a message with arguments to a component, as a UI press, an animation
        // event or a physics contact delivers it.
        public static void SendMessage(string target, string message, JsonElement args)
        {
            // The target must resolve to a component; otherwise the null check throws.
            Component c = Resolve(target, typeof(Component)) as Component;
            if (c == null) throw new ArgumentException("no component " + target);
            MethodInfo m = Engine.FindMethod(c.GetType(), message);
            if (m == null) throw new ArgumentException(c.GetType().Name + " has no method " + message);
            ParameterInfo[] ps = m.GetParameters();
            List<object> values = new List<object>();
            // JSON arguments beyond the method's parameters are dropped, and fewer make a shorter
            // array. A method (int, string) sent [3, "a", true] gets [3, "a"]. A non-array, such
            // as the Undefined element Feed passes, sends none.
            if (args.ValueKind == JsonValueKind.Array)
                for (int i = 0; i < args.GetArrayLength() && i < ps.Length; i++) values.Add(Convert(args[i], ps[i].ParameterType));
            Engine.Send(c, message, values.ToArray());
        }
    }
}
