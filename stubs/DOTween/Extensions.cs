// Stand-in for DOTween (DG.Tweening): tween settings and control (SetEase, SetLoops, OnComplete, Kill, ForceInit); all are safe on a null tween.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.started) t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.started) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.Complete();
            t.active = false;
        }

        public static void ForceInit(this Tween t)
        {
            if (t != null && t.active) t.Init();
        }
    }
}
