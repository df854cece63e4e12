// Stand-in for Unity's engine (UnityEngine): Instantiate's copy. Clones a tree with its component fields (nested
// [Serializable] class instances copied too), remaps references inside the tree to the copies, and calls
// ISerializationCallbackReceiver as Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject source = comp != null ? comp.gameObject : original as GameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>();
            foreach (ISerializationCallbackReceiver r in source.GetComponentsInChildren<ISerializationCallbackReceiver>(true)) r.OnBeforeSerialize();
            GameObject root = Build(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map)) CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            foreach (ISerializationCallbackReceiver r in root.GetComponentsInChildren<ISerializationCallbackReceiver>(true)) r.OnAfterDeserialize();
            foreach (object o in map.Values) if (o is GameObject) ((GameObject)o)._isAsset = false;
            LifeCycle.ActiveChanged(root, false);
            return comp != null ? (Object)map[comp] : root;
        }

        static GameObject Build(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go._isAsset = true; // no lifecycle until the whole tree is copied
            go._activeSelf = source._activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                go._components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform._children)
            {
                GameObject childCopy = Build(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is GameObject) return;
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(GameObject)) continue;
                // Every instance field is copied here, private and [NonSerialized] ones included,
                // whereas Unity's Instantiate copies only serialized fields and leaves the others
                // at their initial values.
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (t == typeof(Transform) && (f.Name == "_children" || f.Name == "_parent")) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null) return null;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Array array = value as Array;
            if (array != null && !array.GetType().GetElementType().IsPrimitive)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (array != null) return array.Clone();
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(Remap(item, map));
                return copy;
            }
            // A plain [Serializable] class instance (not a collection, string or delegate) is copied with its fields.
            if (type.IsClass && !type.IsGenericType && type.IsSerializable && !(value is Delegate) && type.Assembly != typeof(object).Assembly)
            {
                // An instance reached twice within the tree gives one shared copy here, whereas
                // Unity's serializer stores a plain [Serializable] field (without
                // [SerializeReference]) inline, so shared references come out as separate copies.
                if (map.TryGetValue(value, out mapped)) return mapped;
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
