// Stand-in for DOTween's chained settings (DG.Tweening.TweenSettingsExtensions), tween control
// (TweenExtensions) and shortcuts on engine objects (ShortcutExtensions, incl. the UI module's DOFade/DOColor).
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        private static Tweener On(Tweener t, object target)
        {
            t.target = target;
            return t;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return On(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Tweens the alpha of material.color.
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return On(DOTween.To(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration), target);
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
