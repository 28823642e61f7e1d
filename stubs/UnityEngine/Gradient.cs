// Stand-in for Unity's Gradient (UnityEngine): evenly spaced color keys, evaluated by linear blend.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        public Color[] colors = { Color.white, Color.white };

        public Color Evaluate(float time)
        {
            if (colors == null || colors.Length == 0) return Color.white;
            if (colors.Length == 1) return colors[0];
            float p = Mathf.Clamp01(time) * (colors.Length - 1);
            int i = Math.Min((int)p, colors.Length - 2);
            return Color.Lerp(colors[i], colors[i + 1], p - i);
        }
    }
}
