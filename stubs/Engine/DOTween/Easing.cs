// Stand-in for the easing curves of DOTween and iTween (Robert Penner's equations), on normalized time:
// t in [0,1] -> eased fraction (0 at t=0, 1 at t=1; Back and Elastic overshoot).
using System;

namespace DG.Tweening.Core
{
    internal static class EaseCurves
    {
        const float PI = (float)Math.PI;
        const float HalfPI = PI * 0.5f;

        public static float Linear(float t) { return t; }

        public static float InSine(float t) { return 1f - (float)Math.Cos(t * HalfPI); }
        public static float OutSine(float t) { return (float)Math.Sin(t * HalfPI); }
        public static float InOutSine(float t) { return -0.5f * ((float)Math.Cos(PI * t) - 1f); }

        public static float InQuad(float t) { return t * t; }
        public static float OutQuad(float t) { return -t * (t - 2f); }
        public static float InOutQuad(float t) { t *= 2f; if (t < 1f) return 0.5f * t * t; t -= 1f; return -0.5f * (t * (t - 2f) - 1f); }

        public static float InCubic(float t) { return t * t * t; }
        public static float OutCubic(float t) { t -= 1f; return t * t * t + 1f; }
        public static float InOutCubic(float t) { t *= 2f; if (t < 1f) return 0.5f * t * t * t; t -= 2f; return 0.5f * (t * t * t + 2f); }

        public static float InQuart(float t) { return t * t * t * t; }
        public static float OutQuart(float t) { t -= 1f; return -(t * t * t * t - 1f); }
        public static float InOutQuart(float t) { t *= 2f; if (t < 1f) return 0.5f * t * t * t * t; t -= 2f; return -0.5f * (t * t * t * t - 2f); }

        public static float InQuint(float t) { return t * t * t * t * t; }
        public static float OutQuint(float t) { t -= 1f; return t * t * t * t * t + 1f; }
        public static float InOutQuint(float t) { t *= 2f; if (t < 1f) return 0.5f * t * t * t * t * t; t -= 2f; return 0.5f * (t * t * t * t * t + 2f); }

        public static float InExpo(float t) { return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f)); }
        public static float OutExpo(float t) { return t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t); }
        public static float InOutExpo(float t)
        {
            if (t == 0f) return 0f;
            if (t == 1f) return 1f;
            t *= 2f;
            if (t < 1f) return 0.5f * (float)Math.Pow(2, 10 * (t - 1f));
            t -= 1f;
            return 0.5f * (2f - (float)Math.Pow(2, -10 * t));
        }

        public static float InCirc(float t) { return -((float)Math.Sqrt(1f - t * t) - 1f); }
        public static float OutCirc(float t) { t -= 1f; return (float)Math.Sqrt(1f - t * t); }
        public static float InOutCirc(float t) { t *= 2f; if (t < 1f) return -0.5f * ((float)Math.Sqrt(1f - t * t) - 1f); t -= 2f; return 0.5f * ((float)Math.Sqrt(1f - t * t) + 1f); }

        public static float InBack(float t, float s = 1.70158f) { return t * t * ((s + 1f) * t - s); }
        public static float OutBack(float t, float s = 1.70158f) { t -= 1f; return t * t * ((s + 1f) * t + s) + 1f; }
        public static float InOutBack(float t, float s = 1.70158f)
        {
            s *= 1.525f;
            t *= 2f;
            if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
            t -= 2f;
            return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
        }

        // Period 0.3, amplitude 1 (iTween's and DOTween's defaults).
        public static float InElastic(float t, float p = 0.3f)
        {
            if (t == 0f || t == 1f) return t;
            float s = p / 4f;
            t -= 1f;
            return -((float)Math.Pow(2, 10 * t) * (float)Math.Sin((t - s) * (2f * PI) / p));
        }

        public static float OutElastic(float t, float p = 0.3f)
        {
            if (t == 0f || t == 1f) return t;
            float s = p / 4f;
            return (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * (2f * PI) / p) + 1f;
        }

        public static float InOutElastic(float t, float p = 0.45f)
        {
            if (t == 0f || t == 1f) return t;
            float s = p / 4f;
            t = t * 2f - 1f;
            if (t < 0f) return -0.5f * ((float)Math.Pow(2, 10 * t) * (float)Math.Sin((t - s) * (2f * PI) / p));
            return (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * (2f * PI) / p) * 0.5f + 1f;
        }

        public static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        public static float InBounce(float t) { return 1f - OutBounce(1f - t); }
        public static float InOutBounce(float t) { return t < 0.5f ? InBounce(t * 2f) * 0.5f : OutBounce(t * 2f - 1f) * 0.5f + 0.5f; }

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return Linear(t);
                case Ease.InSine: return InSine(t);
                case Ease.OutSine: return OutSine(t);
                case Ease.InOutSine: return InOutSine(t);
                case Ease.InQuad: return InQuad(t);
                case Ease.OutQuad: return OutQuad(t);
                case Ease.InOutQuad: return InOutQuad(t);
                case Ease.InCubic: return InCubic(t);
                case Ease.OutCubic: return OutCubic(t);
                case Ease.InOutCubic: return InOutCubic(t);
                case Ease.InQuart: return InQuart(t);
                case Ease.OutQuart: return OutQuart(t);
                case Ease.InOutQuart: return InOutQuart(t);
                case Ease.InQuint: return InQuint(t);
                case Ease.OutQuint: return OutQuint(t);
                case Ease.InOutQuint: return InOutQuint(t);
                case Ease.InExpo: return InExpo(t);
                case Ease.OutExpo: return OutExpo(t);
                case Ease.InOutExpo: return InOutExpo(t);
                case Ease.InCirc: return InCirc(t);
                case Ease.OutCirc: return OutCirc(t);
                case Ease.InOutCirc: return InOutCirc(t);
                case Ease.InElastic: return InElastic(t);
                case Ease.OutElastic: return OutElastic(t);
                case Ease.InOutElastic: return InOutElastic(t);
                case Ease.InBack: return InBack(t);
                case Ease.OutBack: return OutBack(t);
                case Ease.InOutBack: return InOutBack(t);
                case Ease.InBounce: return InBounce(t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return InOutBounce(t);
                case Ease.INTERNAL_Zero: return t < 1f ? 0f : 1f;
                // Unset, the four Flash eases and INTERNAL_Custom all get OutQuad in this stub,
                // unlike DOTween, which gives the Flash eases a flashing curve and INTERNAL_Custom
                // the tween's own curve.
                default: return OutQuad(t);
            }
        }
    }
}
