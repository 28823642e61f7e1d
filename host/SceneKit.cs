// What a scene file holds in Unity: objects with names, tags, components and serialized values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class SceneKit
    {
        /// <summary>
        /// Holds the objects created by Obj since the last Build, prefabs and their children
        /// included. Fill walks this list. It is replaced on each Build, so objects left from an
        /// earlier scene are never filled again.
        /// </summary>
        static List<GameObject> built = new List<GameObject>();
        /// <summary>
        /// Holds the prefab roots marked during the current build. Scope uses them to keep scene
        /// references and prefab references apart, and Done hands each one to
        /// EngineHost.MakePrefab.
        /// </summary>
        static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();
        public static string DataDir;

        // Registers a scene: objects made by build, then the serialized fields it leaves unset filled as a scene would.
        public static void Scene(string name, Action build)
        {
            // Registering only stores a factory under the scene's name. The build itself runs
            // later, each time EngineHost calls that entry.
            EngineHost.Scenes[name] = () => Build(build);
        }

        public static void Build(Action build)
        {
            // The order is reset, build, then fill. Fill must come last because FillObject skips
            // any field that already holds a value, so every value that build sets explicitly
            // survives.
            built = new List<GameObject>();
            prefabs.Clear();
            build();
            Fill(built.ToArray());
        }

        public static GameObject Obj(string name, GameObject parent = null, string tag = null, params Type[] components)
        {
            var go = new GameObject(name);
            // Passing false to SetParent keeps the child's local transform as created, so a child
            // with no At call sits at its parent's position.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            if (tag != null) go.tag = tag;
            foreach (Type t in components) go.AddComponent(t);
            // Prefabs and children are added too, so Fill also covers their components.
            built.Add(go);
            return go;
        }

        public static GameObject Obj(string name, params Type[] components) => Obj(name, null, null, components);

        public static T Comp<T>(string name, GameObject parent = null, string tag = null) where T : Component =>
            Obj(name, parent, tag, typeof(T)).GetComponent<T>();

        // A prefab asset: not in the scene, copied by Instantiate.
        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject go = Obj(name, null, null, components);
            // The object is built like any other and is only marked here. It becomes a prefab in
            // Done, after Fill has filled its fields.
            prefabs.Add(go);
            return go;
        }

        public static GameObject Child(GameObject parent, string name, params Type[] components) => Obj(name, parent, null, components);

        public static void Set(object target, string field, object value)
        {
            // The walk starts at the runtime type and moves up through the base classes, so a
            // private field declared on a base class is still found. The class nearest the runtime
            // type that declares the name wins.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f == null) continue;
                // A list is converted only when the field is an array or another IList type of a
                // different type. For example, a List<float> given for a float[] field becomes a
                // new float[]. A value whose type already matches is stored as it is.
                if (value is IList list && f.FieldType != value.GetType() && (f.FieldType.IsArray || typeof(IList).IsAssignableFrom(f.FieldType)))
                    value = Convert(list, f.FieldType);
                f.SetValue(target, value);
                return;
            }
            throw new ArgumentException("no field " + field + " in " + target.GetType().Name);
        }

        static object Convert(IList items, Type type)
        {
            // The element type is taken from the array, or from the first generic argument, so
            // List<string> gives string.
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            // An array is made at the source's length and filled by index. A list is made through
            // its parameterless constructor and appended to in source order.
            IList result = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < items.Count; i++)
                if (type.IsArray) result[i] = items[i]; else result.Add(items[i]);
            return result;
        }

        // A ScriptableObject asset of src/Assets/Data, as the scene's reference to it.
        public static T Asset<T>(string file) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = Path.GetFileNameWithoutExtension(file);
            // FromJsonOverwrite writes the fields present in the JSON onto the new instance. The
            // asset is named after its file without the extension, so
            // "QualitySettingScriptableObject_High.json" gives
            // "QualitySettingScriptableObject_High".
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(DataDir, file)), asset);
            return asset;
        }

        // An engine asset with nothing in it but its name (art, sound, mixer snapshots).
        public static T Named<T>(string name) where T : UnityEngine.Object
        {
            // Passing true lets a non-public parameterless constructor be used.
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// Sorting ordinally keeps the list order independent of file-system order and culture.
        /// Each file is then loaded through Asset by its bare name, relative to DataDir.
        /// </summary>
        public static List<T> Assets<T>(string pattern) where T : ScriptableObject =>
            Directory.GetFiles(DataDir, pattern).OrderBy(f => f, StringComparer.Ordinal).Select(f => Asset<T>(Path.GetFileName(f))).ToList();

        public static void Done()
        {
            // Done runs at the end of Fill, so prefab components already hold their filled fields
            // when they become prefabs.
            foreach (GameObject p in prefabs) EngineHost.MakePrefab(p);
        }

        // Unity's serialization: a field that the scene does not set still gets a value.
        public static void Fill(GameObject[] objects)
        {
            // Only components whose type is in the game assembly are filled. Engine components
            // keep whatever values they already have.
            foreach (GameObject go in objects)
                foreach (Component c in go.GetComponents<Component>())
                    if (c.GetType().Assembly == Session.GameAssembly)
                        FillObject(c, go, objects);
            Done();
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            // The walk stops at MonoBehaviour, so engine base fields are never touched.
            // DeclaredOnly, combined with the walk, picks up the private fields of each game base
            // class exactly once.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static void FillObject(object target, GameObject owner, GameObject[] scope)
        {
            foreach (FieldInfo f in Serialized(target.GetType()))
            {
                object value = f.GetValue(target);
                // A field that already holds a value is left alone. A UnityEngine.Object that
                // compares equal to null through Unity's == overload counts as unset.
                if (value != null && !(value is UnityEngine.Object o && o == null)) continue;
                object made = Make(f.FieldType, f.Name, owner, scope);
                // The check on target stops a component from being handed a reference to itself.
                // Without it, a game component field of the component's own type would resolve to
                // the component itself through the scope search.
                if (made != null && made != target) f.SetValue(target, made);
            }
        }

        static object Make(Type ft, string name, GameObject owner, GameObject[] scope)
        {
            // Strings, arrays and List<> fields get empty values rather than null.
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            // A GameObject field gets a new empty child of the owner, named after the field.
            if (ft == typeof(GameObject)) return Blank(owner, name);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                // Game components and abstract types are looked up, never created. The result is
                // the first match in the scope's order, which is build order for scene objects.
                // When nothing matches, the result is null and the field stays unset.
                if (ft.Assembly == Session.GameAssembly || ft.IsAbstract)
                    return Scope(owner, scope).Select(g => g.GetComponent(ft)).FirstOrDefault(c => c != null);
                GameObject blank = Blank(owner, name);
                // An engine component is found on, or added to, a blank child named after the
                // field. A Transform field gets that child's transform.
                return ft == typeof(Transform) ? blank.transform : blank.GetComponent(ft) ?? blank.AddComponent(ft);
            }
            // ScriptableObject fields stay null. They hold an asset only when the scene sets one,
            // for example through Asset.
            if (typeof(ScriptableObject).IsAssignableFrom(ft)) return null;
            if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract) return null;
                var asset = (UnityEngine.Object)Activator.CreateInstance(ft, true);
                asset.name = name;
                return asset;
            }
            // A Serializable class with a parameterless constructor is created, and its null
            // fields are filled recursively. UnityEngine.Object fields are skipped, and so is a
            // field of the class's own type, which stops the recursion on a direct self-reference.
            if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
            {
                object inner = Activator.CreateInstance(ft);
                foreach (FieldInfo f in Serialized(ft))
                    if (f.GetValue(inner) == null && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && f.FieldType != ft)
                        f.SetValue(inner, Make(f.FieldType, f.Name, owner, scope));
                return inner;
            }
            return null;
        }

        static GameObject Blank(GameObject owner, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go;
        }

        static IEnumerable<GameObject> Scope(GameObject owner, GameObject[] scope)
        {
            GameObject root = owner;
            while (root.transform.parent != null) root = root.transform.parent.gameObject;
            // An owner inside a prefab searches only that prefab's hierarchy, inactive objects
            // included. Any other owner searches the scene objects minus everything under a prefab
            // root. A reference therefore never crosses between the scene and a prefab.
            if (prefabs.Contains(root)) return root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject);
            return scope.Where(g => !InPrefab(g));
        }

        static bool InPrefab(GameObject g)
        {
            while (g.transform.parent != null) g = g.transform.parent.gameObject;
            return prefabs.Contains(g);
        }
    }
}
