// Stand-in for Unity's Animator (UnityEngine): bool parameters as data; no animation runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetBool(string name, bool value) => bools[name] = value;
    }
}
