// Stand-in for Unity's Input and KeyCode (UnityEngine): keys pressed by the host, down for one frame and up the next.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27, Space = 32
    }

    public static class Input
    {
        static HashSet<string> queued = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        internal static void Press(string name) => queued.Add(name.ToLowerInvariant());

        internal static void NextFrame()
        {
            up = down;
            down = queued;
            queued = new HashSet<string>();
        }

        static string Name(KeyCode key) => key.ToString().ToLowerInvariant();

        public static bool GetKeyDown(string name) => down.Contains(name.ToLowerInvariant());
        public static bool GetKeyDown(KeyCode key) => down.Contains(Name(key));
        public static bool GetKeyUp(string name) => up.Contains(name.ToLowerInvariant());
        public static bool GetKeyUp(KeyCode key) => up.Contains(Name(key));
    }
}
