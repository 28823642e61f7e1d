// Stand-in for Unity's GameObject (UnityEngine): a named, tagged node of a scene holding components.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool pending;
        internal SceneData sceneData;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while Unity gives a new GameObject a plain
            // Transform.
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            EngineHost.Register(this);
        }

        public GameObject() : this("New Game Object") { }

        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public Scene scene => new Scene(sceneData);
        internal bool IsLive => !destroyedFlag && !dyingFlag && !pending && sceneData != null;

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Life.RefreshTree(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = AddRaw(type);
            Life.Refresh(c);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            EngineHost.Register(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal void MoveToScene(SceneData scene)
        {
            sceneData = scene;
            foreach (Transform child in transform.children) child.gameObject.MoveToScene(scene);
        }

        public static GameObject Find(string name)
        {
            // A leading slash is trimmed away, so "/Name" also matches a non-root object, while in
            // Unity it limits the search to root objects.
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (go.name != path[0] || (path.Length > 1 && go.transform.parent is not null)) continue;
                Transform t = path.Length == 1 ? go.transform : go.transform.Find(string.Join("/", path, 1, path.Length - 1));
                if (t is not null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
