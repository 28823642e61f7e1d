// Stand-in for DOTween (DG.Tweening): the DO... shortcuts on transforms, UI, camera, material and text that the game calls.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        static Color Lerp(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        /// <summary>
        /// Here and in every other shortcut that takes it, snapping is ignored, whereas DOTween
        /// rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.position, t => target.position = Lerp(from, endValue, t));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localPosition, t => target.localPosition = Lerp(from, endValue, t));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.x, t =>
            {
                var p = target.localPosition;
                p.x = from + (endValue - from) * t;
                target.localPosition = p;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localScale, t => target.localScale = Lerp(from, endValue, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localScale.y, t =>
            {
                var s = target.localScale;
                s.y = from + (endValue - from) * t;
                target.localScale = s;
            });
        }

        // Fast: each angle turns the short way round; LocalAxisAdd: endValue is added to the rotation around the local axes.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default, delta = default;
            Quaternion startRotation = default;
            return new Tweener(target, duration, () =>
            {
                startRotation = target.rotation;
                from = target.eulerAngles;
                // Every mode other than Fast takes the added-rotation branch, so FastBeyond360 and
                // WorldAxisAdd act like LocalAxisAdd here, unlike in DOTween.
                delta = mode == RotateMode.Fast
                    ? new Vector3(Mathf.DeltaAngle(from.x, endValue.x), Mathf.DeltaAngle(from.y, endValue.y), Mathf.DeltaAngle(from.z, endValue.z))
                    : endValue;
            }, t =>
            {
                if (mode == RotateMode.Fast) target.rotation = Quaternion.Euler(from + delta * t);
                else target.rotation = startRotation * Quaternion.Euler(delta * t);
            });
        }

        // The scale springs out by punch and back, vibrato times over the duration, ending where it started.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localScale,
                t => target.localScale = from + punch * Oscillation(Mathf.Clamp01(t), vibrato, elasticity));
        }

        // The position shakes by up to strength, vibrato times over the duration, ending where it started.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localPosition, t =>
            {
                t = Mathf.Clamp01(t);
                float s = t >= 1f ? 0f : strength * (fadeOut ? 1f - t : 1f);
                // Randomness is ignored: the offset follows a fixed sine and cosine path in the
                // local XY plane, where DOTween shakes in random directions.
                float a = t * Mathf.PI * 2f * Mathf.Max(1, vibrato);
                target.localPosition = from + new Vector3(Mathf.Sin(a), Mathf.Cos(a * 1.3f), 0f) * s;
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default;
            return new Tweener(target, duration, () => from = target.anchoredPosition, t => target.anchoredPosition = from + (endValue - from) * t);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.orthographicSize, t => target.orthographicSize = from + (endValue - from) * t);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.alpha, t => target.alpha = from + (endValue - from) * t);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color from = default;
            return new Tweener(target, duration, () => from = target.color, t => target.color = Lerp(from, endValue, t));
        }

        public static Tweener DOColor(this TMP_Text target, Color endValue, float duration)
        {
            Color from = default;
            return new Tweener(target, duration, () => from = target.color, t => target.color = Lerp(from, endValue, t));
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.GetFloat(property), t => target.SetFloat(property, from + (endValue - from) * t));
        }

        static float Oscillation(float t, int vibrato, float elasticity)
        {
            if (t >= 1f) return 0f;
            float f = Mathf.Sin(t * Mathf.PI * Mathf.Max(1, vibrato)) * (1f - t);
            return f < 0f ? f * elasticity : f;
        }
    }
}
