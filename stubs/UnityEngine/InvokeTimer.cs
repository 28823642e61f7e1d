// Stand-in for Unity's Invoke machinery (UnityEngine): named method calls due on scaled time.
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class InvokeTimer
    {
        static readonly List<InvokeTimer> timers = new List<InvokeTimer>();
        MonoBehaviour owner;
        string method;
        double due;
        float repeat;
        bool cancelled;

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat) =>
            timers.Add(new InvokeTimer { owner = owner, method = method, due = Time.scaled + time, repeat = repeat });

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (InvokeTimer t in timers)
                if (ReferenceEquals(t.owner, owner) && (method == null || t.method == method)) t.cancelled = true;
            timers.RemoveAll(t => t.cancelled);
        }

        internal static bool Pending(MonoBehaviour owner, string method) =>
            timers.Exists(t => !t.cancelled && ReferenceEquals(t.owner, owner) && t.method == method);

        internal static void Run()
        {
            foreach (InvokeTimer t in timers.ToArray())
            {
                if (t.cancelled) continue;
                if (t.owner.destroyedFlag) { t.cancelled = true; continue; }
                if (!EngineHost.Reached(t.due)) continue;
                if (t.repeat > 0f) t.due += t.repeat; else t.cancelled = true;
                if (!Life.Send(t.owner, t.method, null, false))
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
            }
            timers.RemoveAll(t => t.cancelled);
        }

    }
}
