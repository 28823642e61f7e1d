// Stand-in for DOTween (DG.Tweening): tweens that interpolate over their duration on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum Ease { Linear, InQuad, OutQuad, InCubic, OutCubic, InOutCubic, InOutQuart, InQuint, OutQuint, InOutCirc, OutBack, InBounce, OutBounce, InOutBounce, OutElastic, InOutElastic }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, LocalAxisAdd }

    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool started, active = true;
        internal Action start;
        internal Action<float> apply;   // eased position: 0 = start, 1 = end (beyond 1 for incremental loops)
        internal TweenCallback onComplete;

        internal Tween(Object target, float duration, Action start, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.start = start; this.apply = apply;
            DOTween.tweens.Add(this);
        }

        internal void Init()
        {
            if (started) return;
            started = true;
            start?.Invoke();
        }

        // Advances by dt seconds; returns false once the tween has ended.
        internal bool Step(float dt)
        {
            if (!active) return false;
            if (target is Object o && o == null) { active = false; return false; }
            Init();
            elapsed += dt;
            while (duration > 0f && elapsed >= duration && (loops < 0 || loop < loops - 1)) { elapsed -= duration; loop++; }
            bool done = loops >= 0 && loop >= loops - 1 && elapsed >= duration;
            Apply(done || duration <= 0f ? 1f : elapsed / duration);
            if (done) Finish();
            return active;
        }

        void Apply(float raw)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) raw = 1f - raw;
            float t = Easing.Evaluate(ease, raw);
            if (loopType == LoopType.Incremental) t += loop;
            try { apply(t); }
            catch (Exception e) { active = false; Life.LogException(e); }   // a failing setter stops the tween, as DOTween's safe mode does
        }

        internal void Finish()
        {
            if (!active) return;
            active = false;
            if (onComplete == null) return;
            try { onComplete(); }
            catch (Exception e) { Life.LogException(e); }
        }

        internal void Complete()
        {
            if (!active) return;
            Init();
            if (loops > 0) loop = loops - 1;
            Apply(1f);
            Finish();
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Object target, float duration, Action start, Action<float> apply) : base(target, duration, start, apply) { }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            // Every tween steps once per frame after LateUpdate, by Time.deltaTime, whereas
            // DOTween by default steps its tweens during Update.
            EngineHost.AfterLateUpdate += Update;
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray()) t.Step(dt);
            tweens.RemoveAll(t => !t.active);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(null, duration, () => from = getter(), t => setter(from + (endValue - from) * t));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(null, duration, () => from = getter(), t => setter(from + (endValue - from) * t));
        }

        public static Tweener To(TweenCallback<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, null, t => setter(startValue + (endValue - startValue) * t));
        }

        public static int KillAll()
        {
            int n = 0;
            foreach (var t in tweens) if (t.active) { t.active = false; n++; }
            tweens.Clear();
            return n;
        }
    }

    static class Easing
    {
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutCirc:
                    return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - Sq(2f - 2f * t)) + 1f) / 2f;
                case Ease.OutBack: return 1f + 2.70158f * Cube(t - 1f) + 1.70158f * Sq(t - 1f);
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return Mathf.Clamp01(t);
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
                case Ease.InOutElastic:
                    if (t <= 0f || t >= 1f) return Mathf.Clamp01(t);
                    float s = Mathf.Sin((20f * t - 11.125f) * (2f * Mathf.PI / 4.5f));
                    return t < 0.5f ? -Mathf.Pow(2f, 20f * t - 10f) * s / 2f : Mathf.Pow(2f, -20f * t + 10f) * s / 2f + 1f;
                default: return t;
            }
        }

        static float Sq(float x) => x * x;
        static float Cube(float x) => x * x * x;
        static float In(float t, int p) => Mathf.Pow(t, p);
        static float Out(float t, int p) => 1f - Mathf.Pow(1f - t, p);
        static float InOut(float t, int p) => t < 0.5f ? Mathf.Pow(2f, p - 1) * Mathf.Pow(t, p) : 1f - Mathf.Pow(2f - 2f * t, p) / 2f;

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }
    }
}
