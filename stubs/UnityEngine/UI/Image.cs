// Stand-in for Unity's Image and RawImage (UnityEngine.UI): sprite or texture, fill amount and uv rect as data.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float _fillAmount = 1f;
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }
}
