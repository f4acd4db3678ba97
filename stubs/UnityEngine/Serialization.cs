// Stand-in for Unity's serializer and its users: Instantiate (a deep clone that copies serialized fields and
// remaps references inside the clone), Resources.Load (prefabs and assets from Resources/<path>.json, blank
// placeholders for missing textures, audio and clips) and PlayerPrefs (kept in a JSON file).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object copying and loading, with Serialized.Fields choosing and caching per
    /// type the fields that Cloner and Resources read and write. Cloner first builds a copy of the
    /// whole GameObject hierarchy, recording each original object against its copy in one map. It
    /// then copies the serialized fields of every non-Transform component, so references into the
    /// hierarchy point at the copy and others stay as they were; the clone becomes a scene root and
    /// is activated if active. Resources caches each load and reads a JSON prefab in two passes,
    /// objects then fields, so "#" references can reach any part of it. PlayerPrefs keeps its
    /// values in a dictionary mirrored to a JSON file.
    /// </summary>
    internal static class Serialized
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity would serialize: public or [SerializeField], not static, readonly, [NonSerialized] or delegates.
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] found;
            if (fieldCache.TryGetValue(type, out found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType) && Storable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }
        static bool Storable(Type t)
        {
            // Arrays of arrays and lists of lists pass this check and get copied, whereas Unity's
            // serializer does not store such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Storable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Storable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsAbstract && !t.IsInterface && !typeof(IEnumerable).IsAssignableFrom(t);
        }
        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        internal static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject go = original as GameObject;
            Component part = original as Component;
            if (go == null && part == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Copy(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? part.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Build(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) Copy(pair.Key, pair.Value, map);
            clone.name = source.name + "(Clone)";
            Unmark(clone);
            Engine.roots.Add(clone.transform);
            if (clone.activeInHierarchy) Engine.Activate(clone);
            return go != null ? (Object)clone : map[part];
        }
        static GameObject Build(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            Engine.MarkPrefab(copy);
            copy.activeSelfValue = source.activeSelfValue;
            copy.tag = source.tag;
            copy.layer = source.layer;
            Transform from = source.transform, to = copy.transform;
            if (parent != null) { to.parentValue = parent; parent.children.Add(to); }
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObjectValue = copy;
                copy.components.Add(made);
                Engine.Added(made);
                map[c] = made;
            }
            foreach (Transform child in from.children) Build(child.gameObject, to, map);
            return copy;
        }
        static void Unmark(GameObject go)
        {
            go.isPrefab = false;
            foreach (Transform child in go.transform.children) Unmark(child.gameObject);
        }
        static void Copy(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serialized.Fields(from.GetType())) f.SetValue(to, Value(f.GetValue(from), f.FieldType, map));
        }
        static object Value(object value, Type type, Dictionary<Object, Object> map)
        {
            // A null field of a plain serializable class stays null here, whereas Unity's
            // serializer does not keep null for such classes and gives an empty instance instead.
            if (value == null) return null;
            Object unityObject = value as Object;
            if (unityObject != null || value is Object)
            {
                Object mapped;
                return unityObject != null && map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (type.IsArray || Serialized.IsList(type))
            {
                IList source = (IList)value;
                Type element = Serialized.ElementType(type);
                IList copy = type.IsArray ? (IList)Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < source.Count; i++)
                {
                    object v = Value(source[i], element, map);
                    if (type.IsArray) copy[i] = v; else copy.Add(v);
                }
                return copy;
            }
            object made = Activator.CreateInstance(value.GetType(), true);
            Copy(value, made, map);
            return made;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static void Reset() { loaded.Clear(); }
        internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found;
            string file = Path.Combine(Folder, path + ".json");
            string key = File.Exists(file) ? path : path + "|" + systemTypeInstance.Name;
            if (loaded.TryGetValue(key, out found)) return found;
            if (File.Exists(file))
            {
                JObject data = JObject.Parse(File.ReadAllText(file));
                found = data["components"] != null || data["children"] != null ? (Object)ReadPrefab(data, path) : ReadAsset(data, path);
            }
            else found = Placeholder(path, systemTypeInstance);
            loaded[key] = found;
            return found;
        }
        /// <summary>
        /// A missing file gives a blank texture, audio clip, animation clip or material, cached
        /// under the path plus type name; Unity's Resources.Load returns null for any path it
        /// cannot find.
        /// </summary>
        static Object Placeholder(string path, Type type)
        {
            Object made = null;
            if (typeof(Texture).IsAssignableFrom(type)) made = new Texture2D(2, 2);
            else if (type == typeof(AudioClip)) made = new AudioClip();
            else if (type == typeof(AnimationClip)) made = new AnimationClip();
            else if (type == typeof(Material)) made = new Material();
            if (made != null) made.name = path.Substring(path.LastIndexOf('/') + 1);
            return made;
        }

        static Object ReadAsset(JObject data, string path)
        {
            ScriptableObject asset = ScriptableObject.CreateInstance(TypeNamed((string)data["type"]));
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            loaded[path] = asset;
            Fill(asset, data, null);
            return asset;
        }

        // A prefab: {"name", "active", "tag", "layer", "position", "scale", "rotation", "components": [{"type", fields...}],
        // "children": [...]}. A reference "#A/B" points inside the prefab ("#" is its root); any other string is a Resources path.
        static GameObject ReadPrefab(JObject data, string path)
        {
            List<KeyValuePair<Component, JObject>> parts = new List<KeyValuePair<Component, JObject>>();
            GameObject root = ReadObject(data, null, parts);
            loaded[path] = root;
            foreach (KeyValuePair<Component, JObject> part in parts) Fill(part.Key, part.Value, root);
            return root;
        }
        static GameObject ReadObject(JObject data, Transform parent, List<KeyValuePair<Component, JObject>> parts)
        {
            GameObject go = new GameObject((string)data["name"] ?? "GameObject");
            Engine.MarkPrefab(go);
            if (parent != null) go.transform.SetParent(parent, false);
            go.activeSelfValue = (bool?)data["active"] ?? true;
            go.tag = (string)data["tag"] ?? go.tag;
            go.layer = (int?)data["layer"] ?? 0;
            if (data["position"] != null) go.transform.localPosition = (Vector3)Read(data["position"], typeof(Vector3), null);
            if (data["scale"] != null) go.transform.localScale = (Vector3)Read(data["scale"], typeof(Vector3), null);
            if (data["rotation"] != null) go.transform.localEulerAngles = new Vector3(0, 0, (float)data["rotation"]);
            foreach (JObject c in data["components"] ?? new JArray())
                parts.Add(new KeyValuePair<Component, JObject>(go.AddComponent(TypeNamed((string)c["type"])), c));
            foreach (JObject child in data["children"] ?? new JArray()) ReadObject(child, go.transform, parts);
            return go;
        }
        internal static Type TypeNamed(string name)
        {
            return typeof(Object).Assembly.GetTypes().Where(t => t.Name == name).OrderBy(t => t.IsNested).ThenBy(t => t.Namespace != null).First();
        }

        static void Fill(object target, JObject data, GameObject root)
        {
            foreach (FieldInfo f in Serialized.Fields(target.GetType()))
                if (data[f.Name] != null) f.SetValue(target, Read(data[f.Name], f.FieldType, root));
        }
        static object Read(JToken token, Type type, GameObject root)
        {
            if (token.Type == JTokenType.Null) return null;
            if (type.IsEnum) return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (int)token);
            if (type.IsPrimitive || type == typeof(string)) return token.ToObject(type);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color))
            {
                float[] v = token.ToObject<float[]>();
                float at(int i) { return i < v.Length ? v[i] : (type == typeof(Color) ? 1f : 0f); }
                if (type == typeof(Vector2)) return new Vector2(at(0), at(1));
                if (type == typeof(Vector3)) return new Vector3(at(0), at(1), at(2));
                if (type == typeof(Vector4)) return new Vector4(at(0), at(1), at(2), at(3));
                return new Color(at(0), at(1), at(2), at(3));
            }
            if (typeof(Object).IsAssignableFrom(type)) return Reference((string)token, type, root);
            if (type.IsArray || Serialized.IsList(type))
            {
                Type element = Serialized.ElementType(type);
                JArray items = (JArray)token;
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object v = Read(items[i], element, root);
                    if (type.IsArray) list[i] = v; else list.Add(v);
                }
                return list;
            }
            object made = Activator.CreateInstance(type, true);
            Fill(made, (JObject)token, root);
            return made;
        }
        static Object Reference(string path, Type type, GameObject root)
        {
            GameObject go;
            if (path.StartsWith("#"))
                go = path.Length == 1 ? root : root.transform.Find(path.Substring(1)).gameObject;
            else if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
                go = Load(path, typeof(GameObject)) as GameObject;
            else
                return Load(path, type);
            return type == typeof(GameObject) || go == null ? (Object)go : go.GetComponent(type);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;

        // The file is PLAYERPREFS_PATH when that is set, else PlayerPrefs.json beside the program.
        internal static void Open()
        {
            file = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
            if (string.IsNullOrEmpty(file)) file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
            values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
        }
        static Dictionary<string, object> Values { get { if (values == null) Open(); return values; } }
        static void Save() { File.WriteAllText(file, JsonConvert.SerializeObject(values, Formatting.Indented)); }

        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && !(v is string) ? Convert.ToInt32(v) : defaultValue; }
        public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
        /// <summary>
        /// Each SetInt, SetString and DeleteKey writes the whole file at once, while Unity keeps
        /// changes in memory until PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
    }
}
