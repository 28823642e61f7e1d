// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): scroll-view occlusion culling; nothing to cull here, so Init does nothing.
namespace UnityEngine.UI.Extensions
{
    public class UI_ScrollRectOcclusion : MonoBehaviour
    {
        public void Init() { }
    }
}
