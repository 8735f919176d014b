// Stand-in for DOTween's tweens (DG.Tweening.Tween, Tweener; DG.Tweening.Core.ABSSequentiable): a tween waits
// its delay, then moves its value over its duration with its ease, loops (Restart/Yoyo/Incremental, -1 = forever)
// and calls OnStart/OnUpdate/OnStepComplete/OnComplete/OnKill. DOTween.Update advances every live tween.
using System;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public abstract class ABSSequentiable
    {
        public TweenCallback onStart;
    }
}

namespace DG.Tweening
{
    public abstract class Tween : ABSSequentiable
    {
        public float timeScale = 1f;
        public object id;
        public object target;
        public TweenCallback onPlay;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;

        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = DOTween.defaultEaseType;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startupDone;
        internal float delayElapsed;
        internal float position;
        internal int completedLoops;

        // Sets up the start value (first start, after the delay).
        internal virtual void Startup() { }

        // Applies the value at the given position of the given loop.
        internal virtual void Apply(float loopPosition, int loopIndex) { }

        internal bool TargetDestroyed()
        {
            var o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        // Advances by dt seconds; false once the tween is dead.
        internal bool Advance(float dt)
        {
            if (!active) return false;
            if (TargetDestroyed()) { DOTween.KillTween(this, false, false); return false; }
            if (!isPlaying || isComplete) return true;
            dt *= timeScale;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return true;
                dt = delayElapsed - delay;
            }
            if (!startupDone)
            {
                startupDone = true;
                Startup();
                if (onStart != null) onStart();
                if (onPlay != null) onPlay();
                if (!active) return false;
            }
            position += dt;
            while (duration > 0f && position >= duration && (loops < 0 || completedLoops < loops - 1))
            {
                position -= duration;
                completedLoops++;
                Apply(duration, completedLoops - 1);
                if (onStepComplete != null) onStepComplete();
                if (!active) return false;
            }
            bool finished = loops >= 0 && position >= duration && completedLoops >= loops - 1;
            if (finished)
            {
                Finish();
                return active;
            }
            Apply(position, completedLoops);
            if (onUpdate != null) onUpdate();
            return active;
        }

        // Goes to the end of the last loop and completes.
        internal void Finish()
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
                if (onStart != null) onStart();
            }
            if (loops > 0) completedLoops = loops - 1;
            position = duration;
            Apply(duration, completedLoops);
            if (loops > 0) completedLoops = loops;
            isComplete = true;
            if (onUpdate != null) onUpdate();
            if (onStepComplete != null) onStepComplete();
            if (onComplete != null) onComplete();
            if (autoKill && active) DOTween.KillTween(this, false, true);
        }
    }

    public abstract class Tweener : Tween
    {
        // Time fraction (0..1) within a loop, with the loop direction, through the ease.
        internal float EasedFraction(float loopPosition, int loopIndex, out int incrementalLoops)
        {
            float t = duration > 0f ? loopPosition / duration : 1f;
            incrementalLoops = 0;
            if (loopType == LoopType.Yoyo && (loopIndex % 2) == 1) t = 1f - t;
            else if (loopType == LoopType.Incremental) incrementalLoops = loopIndex;
            return EaseCurves.Evaluate(easeType, t);
        }
    }

    // A tween that moves a value read and written through getter/setter (DOTween.To and the shortcuts).
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        internal T startValue;
        internal T endValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float loopPosition, int loopIndex)
        {
            int inc;
            float f = EasedFraction(loopPosition, loopIndex, out inc);
            setter(lerp(startValue, endValue, f + inc));
        }
    }

    // A tween with no value: a timer (DOVirtual.DelayedCall).
    internal sealed class IntervalTween : Tween
    {
        internal IntervalTween(float duration)
        {
            this.duration = duration;
        }
    }
}
