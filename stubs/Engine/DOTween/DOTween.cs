// Stand-in for DOTween's manager (DG.Tweening.DOTween, DOVirtual) and its hidden updater
// (DG.Tweening.Core.DOTweenComponent on a DontDestroyOnLoad "[DOTween]" GameObject made on the first tween).
// Tweens whose UnityEngine.Object target was destroyed are killed, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// Only Update advances tweens in this stub, while DOTween's own component also runs
        /// late-update and fixed-update tweens from LateUpdate and FixedUpdate.
        /// </summary>
        private void Update()
        {
            DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}

namespace DG.Tweening
{
    public class DOTween
    {
        public static float timeScale = 1f;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;
        public static LoopType defaultLoopType = LoopType.Restart;

        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static DOTweenComponent s_Instance;

        internal static void AddTween(Tween t)
        {
            if (s_Instance == null)
            {
                // The updater lives for the whole run; gone (an engine reset), its tweens went with it.
                s_Tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<DOTweenComponent>();
            }
            s_Tweens.Add(t);
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in s_Tweens.ToArray())
            {
                if (!t.active) continue;
                try
                {
                    t.Advance((t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * timeScale);
                }
                catch (Exception e)
                {
                    // Safe mode: a failing tween or callback is logged and the tween removed.
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e);
                    KillTween(t, false, true);
                }
            }
            s_Tweens.RemoveAll(t => !t.active);
        }

        internal static void KillTween(Tween t, bool complete, bool callOnKill)
        {
            if (!t.active) return;
            if (complete && !t.isComplete && t.loops >= 0)
            {
                t.autoKill = false;
                t.Finish();
            }
            t.active = false;
            if (callOnKill && t.onKill != null) t.onKill();
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in s_Tweens.ToArray())
            {
                if (!t.active) continue;
                KillTween(t, complete, true);
                n++;
            }
            s_Tweens.RemoveAll(t => !t.active);
            return n;
        }

        // Kills the tweens whose id or target is targetOrId.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in s_Tweens.ToArray())
            {
                if (!t.active) continue;
                if (Equals(t.id, targetOrId) || Equals(t.target, targetOrId))
                {
                    KillTween(t, complete, true);
                    n++;
                }
            }
            return n;
        }

        internal static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var t = new ValueTweener<T>(getter, setter, endValue, duration, lerp);
            t.autoKill = defaultAutoKill;
            t.loopType = defaultLoopType;
            AddTween(t);
            return t;
        }

        internal static float LerpFloat(float a, float b, float t) { return a + (b - a) * t; }
        internal static Vector2 LerpVector2(Vector2 a, Vector2 b, float t) { return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
        internal static Color LerpColor(Color a, Color b, float t) { return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Create(getter, setter, endValue, duration, LerpFloat);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Create(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Create(getter, setter, endValue, duration, LerpVector2);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Create(getter, setter, endValue, duration, LerpVector3);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Create(getter, setter, endValue, duration, LerpColor);
        }
    }

    public static class DOVirtual
    {
        // Tweens a virtual float from..to and passes each new value to onVirtualUpdate.
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float val = from;
            var t = DOTween.To(() => val, x => val = x, to, duration);
            t.onUpdate = () => onVirtualUpdate(val);
            return t;
        }

        // Calls callback after delay seconds (by default in real time, ignoring Time.timeScale).
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new IntervalTween(delay);
            t.isIndependentUpdate = ignoreTimeScale;
            t.onStepComplete = callback;
            DOTween.AddTween(t);
            return t;
        }
    }
}
