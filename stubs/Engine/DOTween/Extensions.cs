// Stand-in for DOTween's chained settings (DG.Tweening.TweenSettingsExtensions), tween control
// (TweenExtensions) and shortcuts on engine objects (ShortcutExtensions, incl. the UI module's DOFade/DOColor).
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            DOTween.KillTween(t, complete, true);
        }

        public static void Complete(this Tween t)
        {
            if (t.active && !t.isComplete && t.loops >= 0) t.Finish();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t.active && t.isPlaying)
            {
                t.isPlaying = false;
                if (t.onPause != null) t.onPause();
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active) t.isPlaying = true;
            return t;
        }

        public static bool IsActive(this Tween t) { return t.active; }
        public static bool IsPlaying(this Tween t) { return t.active && t.isPlaying && !t.isComplete; }
        public static bool IsComplete(this Tween t) { return t.isComplete; }
        public static float Duration(this Tween t, bool includeLoops = true) { return includeLoops && t.loops > 1 ? t.duration * t.loops : t.duration; }
    }

    public static class ShortcutExtensions
    {
        private static Tweener On(Tweener t, object target)
        {
            t.target = target;
            return t;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return On(DOTween.To(() => target.position, x => target.position = x, endValue, duration), target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return On(DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration), target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return On(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return On(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        // Tweens the alpha of material.color.
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return On(DOTween.To(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration), target);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return On(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return On(DOTween.To(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration), target);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return ((Graphic)target).DOFade(endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return ((Graphic)target).DOFade(endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return On(DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration), target);
        }

        // Kills the tweens started on this target (optionally completing them first).
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
