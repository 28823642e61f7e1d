// Stand-in for Unity's Handheld (UnityEngine): vibration, printed.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() => EngineHost.Log("Vibrate");
    }
}
