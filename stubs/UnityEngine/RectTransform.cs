// Stand-in for Unity's RectTransform (UnityEngine): a Transform with a UI rectangle (anchors, pivot, size).
namespace UnityEngine
{
    /// <summary>
    /// Size is sizeDelta plus the parent rect's span between the anchors; anchoredPosition here is
    /// just the x and y of localPosition, while Unity measures it from the anchor reference point.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public RectTransform() { }

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                if (parent is RectTransform p)
                {
                    Rect pr = p.rect;
                    size += Vector2.Scale(new Vector2(pr.width, pr.height), anchorMax - anchorMin);
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }
    }
}
