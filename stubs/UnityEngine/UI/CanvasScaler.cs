// Stand-in for Unity's CanvasScaler (UnityEngine.UI): the width/height match factor as data.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }
}
