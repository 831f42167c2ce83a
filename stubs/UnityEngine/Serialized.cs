// Stand-in for Unity's serialization rules, shared by Instantiate (field copies), the prefab
// loader and JsonUtility: public or [SerializeField] instance fields, not [NonSerialized], of a
// type Unity serializes (no dictionaries, delegates, queues or DateTime).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialized
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out FieldInfo[] found))
                return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object) && t != typeof(Transform); t = t.BaseType)
            {
                // Fields declared in types of this stub assembly are taken whether public or not,
                // with no need for SerializeField, unlike Unity, which skips private fields that
                // lack SerializeField.
                bool stub = t.Assembly == typeof(Serialized).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f, stub))
                        list.Add(f);
            }
            return cache[type] = list.ToArray();
        }

        static bool IsSerialized(FieldInfo f, bool stub)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)))
                return false;
            if (!stub && !f.IsPublic && !f.IsDefined(typeof(SerializeField)))
                return false;
            return IsSerializableType(f.FieldType);
        }

        public static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            // Only the element type is checked, so an array of arrays or a list of lists passes
            // here. Unity does not serialize such nested collections.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t == typeof(DateTime) || t == typeof(decimal))
                return false;
            if (typeof(IEnumerable).IsAssignableFrom(t))
                return false;
            return t.IsDefined(typeof(SerializableAttribute)) && !t.IsAbstract && !t.IsGenericTypeDefinition;
        }

        /// <summary>Copies a serialized value; object references found in map are replaced by their clones.</summary>
        public static object Copy(object value, Type type, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out object clone) ? clone : o;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || value is string || value.GetType().IsValueType && !type.IsDefined(typeof(SerializableAttribute)))
                return value;
            if (type.IsArray)
            {
                var src = (Array)value;
                Type e = type.GetElementType();
                Array dst = Array.CreateInstance(e, src.Length);
                for (int i = 0; i < src.Length; i++)
                    dst.SetValue(Copy(src.GetValue(i), e, map), i);
                return dst;
            }
            if (value is IList list && type.IsGenericType)
            {
                Type e = type.GetGenericArguments()[0];
                var dst = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    dst.Add(Copy(item, e, map));
                return dst;
            }
            object copy = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo f in Fields(value.GetType()))
                f.SetValue(copy, Copy(f.GetValue(value), f.FieldType, map));
            return copy;
        }
    }

    /// <summary>Instantiate's deep copy of an object tree.</summary>
    internal static class Cloner
    {
        public static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneObject(source, map, pairs);
            foreach (var pair in pairs)
                foreach (FieldInfo f in Serialized.Fields(pair.Key.GetType()))
                    f.SetValue(pair.Value, Serialized.Copy(f.GetValue(pair.Key), f.FieldType, map));
            return clone;
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name, false);
            go.activeSelfField = source.activeSelfField;
            map[source] = go;
            foreach (Component c in source.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectField = go;
                go.components.Add(copy);
                map[c] = copy;
                if (c is Transform t)
                {
                    ((Transform)copy).CopyFrom(t);
                    go.SetTransform((Transform)copy);
                }
                else
                {
                    if (c is Behaviour b)
                        ((Behaviour)copy).enabled = b.enabled;
                    pairs.Add(new KeyValuePair<Component, Component>(c, copy));
                }
            }
            foreach (Transform child in source.transform.children)
                CloneObject(child.gameObject, map, pairs).transform.SetParentSilently(go.transform);
            return go;
        }
    }
}
