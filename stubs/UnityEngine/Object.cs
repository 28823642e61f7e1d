// Stand-in for Unity's Object (UnityEngine): names and ids, Instantiate/Destroy, and "a destroyed object equals null".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objectName = "";
        internal bool destroyedFlag, dyingFlag;

        public virtual string name { get => objectName; set => objectName = value; }

        public int GetInstanceID() => id;
        /// <summary>
        /// This gives only the name, while Unity's ToString also adds the type in parentheses.
        /// </summary>
        public override string ToString() => name;
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyedFlag;

        static bool IsNull(Object o) => o is null || o.destroyedFlag;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            copy.destroyedFlag = copy.dyingFlag = false;
            copy.objectName = objectName + "(Clone)";
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Instantiate(original, null, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Cloner.Instantiate(original, parent, (position, rotation));

        public static void Destroy(Object obj, float t = 0f) => EngineHost.ScheduleDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => Life.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            Transform root = go.transform;
            while (root.parent is not null) root = root.parent;
            root.gameObject.MoveToScene(EngineHost.DontDestroyScene());
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t) return t;
            return null;
        }
    }
}
