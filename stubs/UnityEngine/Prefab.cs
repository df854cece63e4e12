// Stand-in for Unity's engine (UnityEngine): reads a prefab, one readable JSON text file under Resources or in a
// bundle, into an inactive asset tree that Instantiate copies. Format:
//   { "name": "Root", "active": true, "layer": 5, "tag": "Untagged",
//     "position": [x, y, z], "rotation": [x, y, z] (euler degrees), "scale": [x, y, z],
//     "components": [ { "type": "UILabel", "fields": { "text": "Hi", "target": "@Child/Sub:UILabel" } } ],
//     "children": [ { "name": "Child", ... } ] }
// A field value is a number, bool, string, an array (vectors and colors, or the items of an array or List field),
// an object (the fields of a serializable class) or a reference by path inside the prefab: "@" is the root,
// "@Child/Sub" a GameObject (or the component of the field's type), "@Child/Sub:TypeName" a component on it. Fields and settable properties, public or not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Prefab
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public static GameObject Read(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                List<Action<GameObject>> links = new List<Action<GameObject>>();
                GameObject root = Build(doc.RootElement, null, links);
                foreach (Action<GameObject> link in links) link(root);
                return root;
            }
        }

        // The file name of a prefab that a bundle holds as one bare file ("<root name>.prefab"), or null when the data
        // is no prefab: a prefab is a JSON object with a "name" and "components" or "children".
        internal static string BareName(byte[] data)
        {
            string text = System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
            if (!text.StartsWith("{")) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                {
                    JsonElement root = doc.RootElement, name, v;
                    if (!root.TryGetProperty("name", out name) || name.ValueKind != JsonValueKind.String) return null;
                    return root.TryGetProperty("components", out v) || root.TryGetProperty("children", out v) ? name.GetString() + ".prefab" : null;
                }
            }
            catch (JsonException) { return null; }
        }

        static GameObject Build(JsonElement e, Transform parent, List<Action<GameObject>> links)
        {
            GameObject go = new GameObject(Str(e, "name", "GameObject"));
            go._isAsset = true;
            if (parent != null) go.transform.SetParent(parent, false);
            JsonElement v;
            if (e.TryGetProperty("active", out v)) go._activeSelf = v.GetBoolean();
            if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), links, null);
            if (e.TryGetProperty("rotation", out v)) go.transform.localEulerAngles = (Vector3)Convert(v, typeof(Vector3), links, null);
            if (e.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), links, null);
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    Type type = FindType(c.GetProperty("type").GetString());
                    Component comp = go.GetComponent(type) is Transform ? go.transform : go.AddComponent(type);
                    JsonElement fields;
                    if (c.TryGetProperty("fields", out fields)) SetFields(comp, fields, links);
                }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray()) Build(child, go.transform, links);
            return go;
        }

        static void SetFields(object target, JsonElement fields, List<Action<GameObject>> links)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo f = null; PropertyInfo prop = null;
                for (Type t = target.GetType(); t != null && f == null && prop == null; t = t.BaseType)
                {
                    f = t.GetField(p.Name, Members | BindingFlags.DeclaredOnly);
                    if (f == null) prop = t.GetProperty(p.Name, Members | BindingFlags.DeclaredOnly);
                }
                if (f == null && (prop == null || !prop.CanWrite)) throw new FormatException("prefab: no field " + p.Name + " on " + target.GetType().Name);
                Type type = f != null ? f.FieldType : prop.PropertyType;
                Action<object> set = value => { if (f != null) f.SetValue(target, value); else prop.SetValue(target, value); };
                object converted = Convert(p.Value, type, links, set);
                if (converted != null || p.Value.ValueKind == JsonValueKind.Null) set(converted);
            }
        }

        // Converts a JSON value to the given type; a reference is resolved later through set, once the tree exists.
        static object Convert(JsonElement v, Type type, List<Action<GameObject>> links, Action<object> set)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("@") && set != null)
            {
                string path = v.GetString().Substring(1);
                links.Add(root => set(Resolve(root, path, type)));
                return null;
            }
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (v.ValueKind == JsonValueKind.Array)
            {
                List<JsonElement> items = new List<JsonElement>(v.EnumerateArray());
                Func<int, float> n = i => i < items.Count ? items[i].GetSingle() : 0f;
                if (type == typeof(Vector2)) return new Vector2(n(0), n(1));
                if (type == typeof(Vector3)) return new Vector3(n(0), n(1), n(2));
                if (type == typeof(Vector4)) return new Vector4(n(0), n(1), n(2), n(3));
                if (type == typeof(Quaternion)) return Quaternion.Euler(n(0), n(1), n(2));
                if (type == typeof(Color)) return new Color(n(0), n(1), n(2), items.Count > 3 ? n(3) : 1f);
                if (type == typeof(Rect)) return new Rect(n(0), n(1), n(2), n(3));
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = type.IsArray ? (IList)Array.CreateInstance(item, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    int at = i;
                    if (!type.IsArray) list.Add(null);
                    object value = Convert(items[i], item, links, x => list[at] = x);
                    if (value != null) list[i] = value;
                }
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object obj = Activator.CreateInstance(type, true);
                SetFields(obj, v, links);
                return obj;
            }
            throw new FormatException("prefab: cannot read " + v + " as " + type.Name);
        }

        static Object Resolve(GameObject root, string path, Type type)
        {
            string typeName = null;
            int colon = path.IndexOf(':');
            if (colon >= 0) { typeName = path.Substring(colon + 1); path = path.Substring(0, colon); }
            Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (t == null) throw new FormatException("prefab: no object " + path);
            if (typeName == null && !typeof(Component).IsAssignableFrom(type)) return t.gameObject;
            Component c = t.gameObject.GetComponent(typeName == null ? type : FindType(typeName));
            if (c == null) throw new FormatException("prefab: no " + typeName + " on " + path);
            return c;
        }

        // A component type by its name or full name, from any loaded assembly.
        internal static Type FindType(string name)
        {
            Type found;
            lock (_types)
            {
                if (_types.TryGetValue(name, out found)) return found;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                        if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                    if (found != null) break;
                }
                if (found == null) throw new TypeLoadException("prefab: no component type " + name);
                _types[name] = found;
            }
            return found;
        }

        static string Str(JsonElement e, string name, string fallback)
        {
            JsonElement v;
            return e.TryGetProperty(name, out v) ? v.GetString() : fallback;
        }
    }
}
