// Stands in for the engine's serializer: new components get the defaults the Inspector would give their serialized fields (empty arrays and lists, new [Serializable] objects), and Instantiate copies serialized fields, pointing references inside the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_engine = typeof(Object).Assembly;

        // Engine types keep all their state; game types only what the serializer keeps.
        static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool engineType = t.Assembly == s_engine;
                    if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray
                && t.IsDefined(typeof(SerializableAttribute), false) && !t.Assembly.GetName().Name.StartsWith("System");
        }

        public static void FillDefaults(Component c)
        {
            if (c.GetType().Assembly == s_engine) return;
            Fill(c, typeof(MonoBehaviour), 0);
        }

        static void Fill(object target, Type stop, int depth)
        {
            // Unity's serializer goes ten levels deep; defaults here stop after seven levels of
            // nested objects (depth 0 to 6).
            if (depth > 6) return;
            foreach (FieldInfo f in SerializedFields(target.GetType(), stop))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t) && !t.IsAbstract)
                {
                    object value = Activator.CreateInstance(t, true);
                    f.SetValue(target, value);
                    if (t.Assembly != s_engine) Fill(value, typeof(object), depth + 1);
                }
            }
        }

        public static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType(), typeof(Object)))
            {
                f.SetValue(to, Copy(f.GetValue(from), map, 0));
            }
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string) || depth > 8) return value;
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(Copy(source.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                if (value is IList)
                {
                    IList copy = (IList)Activator.CreateInstance(t);
                    foreach (object item in (IList)value) copy.Add(Copy(item, map, depth + 1));
                    return copy;
                }
                // Unity does not serialize dictionaries, but here a Dictionary field is rebuilt in
                // the copy entry by entry.
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)value) dict[Copy(e.Key, map, depth + 1)] = Copy(e.Value, map, depth + 1);
                return dict;
            }
            if (IsSerializableClass(t))
            {
                object copy = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in SerializedFields(t, typeof(object)))
                {
                    f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
                }
                return copy;
            }
            // Any other class instance is shared by the original and the copy; Unity would not
            // serialize such a field at all.
            return value;
        }
    }
}
