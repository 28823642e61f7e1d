// Stand-in for Unity's Instantiate (UnityEngine): deep copy of a hierarchy, references inside it re-pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static T Instantiate<T>(T original, Transform parent, (Vector3 pos, Quaternion rot)? pose) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return (T)original.Copy();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CopyTree(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);

            if (parent is not null) root.transform.SetParent(parent, false);
            if (pose.HasValue)
            {
                root.transform.position = pose.Value.pos;
                root.transform.rotation = pose.Value.rot;
            }
            Release(root);
            if (!EngineHost.Building) Life.RefreshTree(root);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, pending = true };
            g.activeFlag = s.activeFlag;
            map[s] = g;
            map[s.transform] = g.transform;
            Transform st = s.transform, gt = g.transform;
            gt.localPosition = st.localPosition;
            gt.localRotation = st.localRotation;
            gt.localScale = st.localScale;
            if (st is RectTransform sr && gt is RectTransform gr)
            {
                gr.anchorMin = sr.anchorMin;
                gr.anchorMax = sr.anchorMax;
                gr.pivot = sr.pivot;
                gr.sizeDelta = sr.sizeDelta;
            }
            foreach (Component c in s.components)
            {
                if (c is Transform) continue;
                Component copy = g.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in s.transform.children)
                CopyTree(child.gameObject, map, pairs).transform.SetParent(g.transform, false);
            return g;
        }

        static void Release(GameObject go)
        {
            go.pending = EngineHost.Building;
            foreach (Transform child in go.transform.children) Release(child.gameObject);
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Private fields without [SerializeField] and [NonSerialized] fields are copied too,
            // whereas Unity's Instantiate carries over only serialized fields and leaves the
            // others at their initial values.
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object value = f.GetValue(from);
                if (Skip(value)) continue;
                f.SetValue(to, CopyValue(value, map));
            }
        }

        // Delegates and engine-less System collections keep the fresh instance's own value (Unity does not serialize them).
        static bool Skip(object value) =>
            value is Delegate || (value != null && !(value is string) && !(value is Array) && !IsList(value.GetType())
                && !value.GetType().IsValueType && (value.GetType().Namespace ?? "").StartsWith("System", StringComparison.Ordinal));

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: return value;
                case Delegate d: return d.Target is Object t && map.TryGetValue(t, out object to) ? Delegate.CreateDelegate(d.GetType(), to, d.Method) : value;
            }
            Type type = value.GetType();
            if (type.IsValueType) return value;
            if (map.TryGetValue(value, out object done)) return done;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (IsList(type))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) || (type.Namespace ?? "").StartsWith("UnityEngine", StringComparison.Ordinal))
            {
                if ((type.Namespace ?? "").StartsWith("System", StringComparison.Ordinal)) return value;
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                // Registering the copy in map keeps shared and cyclic references shared among the
                // copies, while Unity serializes plain [Serializable] objects by value, so two
                // fields pointing at one object get separate copies there.
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
