// Stand-in for Unity's ScrollRect (UnityEngine.UI): a scroll view component; scrolling is done by moving its content.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}
