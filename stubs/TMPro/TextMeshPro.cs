// Stand-in for TextMesh Pro (TMPro): text components holding their string, color and font size as data.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
        public float fontSize = 36f;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
