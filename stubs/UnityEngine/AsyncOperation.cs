// Stand-in for Unity's AsyncOperation (UnityEngine): progress of a scene load or unload done by the player loop.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
