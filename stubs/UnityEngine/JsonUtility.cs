// Stand-in for Unity's JsonUtility (UnityEngine): JSON of the public and [SerializeField] fields, nested [Serializable] types, lists and arrays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            // Malformed text throws System.Text.Json's JsonException here, while Unity reports a
            // parse error as an ArgumentException.
            Fill(doc.RootElement, objectToOverwrite);
        }

        static object New(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject)
                 && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        yield return f;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested collections such as a list of lists or an array of arrays pass this check,
            // whereas Unity's serializer skips them.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            return !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static void Fill(JsonElement e, object target)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!e.TryGetProperty(f.Name, out JsonElement v) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
            }
        }

        static object Read(JsonElement v, Type t, object current)
        {
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? "" : v.ToString();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return current;
            if (t.IsArray || IsList(t))
            {
                Type item = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement x in v.EnumerateArray()) list.Add(Read(x, item, null));
                if (!t.IsArray) return list;
                Array array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object obj = current ?? New(t);
            Fill(v, obj);
            return obj;
        }
    }
}
