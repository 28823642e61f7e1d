// Stand-in for Unity's Component and Behaviour (UnityEngine): parts of a GameObject; a Behaviour can be enabled or disabled.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;
        internal int order;
        internal bool wasAwoken, wasStarted, enabledNotified, resumeSent;

        internal void Attach(GameObject go) => owner = go;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;

        public override string name
        {
            get => owner is null ? base.name : owner.name;
            set { if (owner is null) base.name = value; else owner.name = value; }
        }

        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string t) => owner.CompareTag(t);

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Life.Refresh(this);
            }
        }
    }
}
