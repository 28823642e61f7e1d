// Stand-in for Unity's script life cycle (UnityEngine): messages found by reflection, Awake/OnEnable/OnDisable, destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Life
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string message)
        {
            if (cache.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
            cache[(type, message)] = found;
            return found;
        }

        internal static bool Has(Component c, string message) => Find(c.GetType(), message) != null;

        // Calls a message if the component's type has it; exceptions are printed and swallowed, as Unity does.
        internal static bool Send(Component c, string message, object arg, bool withArg)
        {
            MethodInfo m = Find(c.GetType(), message);
            if (m == null) return false;
            if (m.GetParameters().Length == 1 && !withArg) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            try
            {
                object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (message == "Start" && result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e) { LogException(e); }
            return true;
        }

        internal static void LogException(Exception e)
        {
            // Unity's console shows the whole stack trace, while this keeps the message and at
            // most three frames, dropping blank lines, file paths and reflection or UnityEngine
            // frames.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var lines = new List<string> { "Exception: " + e.GetType().Name + ": " + e.Message };
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                if (lines.Count > 3) break;
                string l = line.Trim();
                int at = l.IndexOf(" in /", StringComparison.Ordinal);
                if (at > 0) l = l.Substring(0, at);
                if (l.Length > 0 && !l.StartsWith("at System.Reflection", StringComparison.Ordinal) && !l.StartsWith("at InvokeStub_", StringComparison.Ordinal)
                    && !l.StartsWith("at UnityEngine.", StringComparison.Ordinal)) lines.Add("  " + l);
            }
            EngineHost.Log(string.Join(Environment.NewLine, lines));
        }

        // Brings one component's Awake/OnEnable/OnDisable up to date with its object's state.
        internal static void Refresh(Component c)
        {
            GameObject go = c.gameObject;
            if (go is null || c.destroyedFlag || c.dyingFlag) return;
            bool active = go.IsLive && go.activeInHierarchy;
            if (active && !c.wasAwoken)
            {
                c.wasAwoken = true;
                Send(c, "Awake", null, false);
                if (c.destroyedFlag || go.destroyedFlag) return;
                active = go.IsLive && go.activeInHierarchy;
            }
            bool on = active && (!(c is Behaviour b) || b.enabledFlag);
            if (on && !c.enabledNotified)
            {
                c.enabledNotified = true;
                Send(c, "OnEnable", null, false);
            }
            else if (!on && c.enabledNotified)
            {
                c.enabledNotified = false;
                Send(c, "OnDisable", null, false);
            }
            if (!active && c is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Refresh(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (!child.destroyedFlag) RefreshTree(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyedFlag || obj.dyingFlag) return;
            switch (obj)
            {
                case GameObject go: DestroyObject(go); break;
                case Transform _: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case Component c: DestroyComponent(c); break;
                default: obj.destroyedFlag = true; break;
            }
        }

        static void DestroyComponent(Component c)
        {
            c.dyingFlag = true;
            if (c.enabledNotified) { c.enabledNotified = false; Send(c, "OnDisable", null, false); }
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            if (c.wasAwoken) Send(c, "OnDestroy", null, false);
            c.destroyedFlag = true;
            c.gameObject.components.Remove(c);
        }

        static void DestroyObject(GameObject go)
        {
            var all = new List<GameObject>();
            Gather(go, all);
            foreach (GameObject g in all) g.dyingFlag = true;
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c.enabledNotified) { c.enabledNotified = false; Send(c, "OnDisable", null, false); }
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
                    if (c.wasAwoken) Send(c, "OnDestroy", null, false);
                }
            foreach (GameObject g in all)
            {
                g.destroyedFlag = true;
                foreach (Component c in g.components) c.destroyedFlag = true;
            }
            go.transform.Detach();
        }

        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children) Gather(child.gameObject, all);
        }
    }
}
