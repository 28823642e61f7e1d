// Stand-in for Unity's Canvas and CanvasGroup (UnityEngine): a UI root that can be disabled, and a group alpha.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
