// Stand-in for Unity's Selectable and ColorBlock (UnityEngine.UI): interactable flag, tint colors and target image.
namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f) };
        Image _image;
        public Image image { get => _image ??= GetComponent<Image>() ?? gameObject.AddComponent<Image>(); set => _image = value; }
    }
}
