// Stand-in for the DOTween plug-in: tweens, their settings and their per-frame stepping.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// A tween: waits its delay, then takes its start value and moves to the end value over
    /// duration seconds of game time (unscaled time with SetUpdate(true)), looping loops times
    /// (-1 forever). OnStepComplete runs at the end of every loop, OnComplete once at the end.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal TweenCallback onComplete, onStepComplete;

        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal int createdFrame;

        // Frame times are sums of 1/60 s floats: an end within Epsilon counts as reached.
        const float Epsilon = 1e-4f;

        internal bool active = true;
        bool started;
        float delayElapsed, elapsed;
        int completedLoops;

        /// <summary>Takes the start values (when the delay is over).</summary>
        internal abstract void Startup();
        /// <summary>Sets the target at eased position p (0 start, 1 end).</summary>
        internal abstract void Apply(float p);

        /// <summary>Stops the tween; with complete it first jumps to its end value and calls OnComplete.</summary>
        internal void Kill(bool complete)
        {
            if (!active) return;
            active = false;
            if (!complete) return;
            if (!started) { started = true; Startup(); }
            bool backwards = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
            Apply(backwards ? 0f : 1f);
            onComplete?.Invoke();
        }

        /// <summary>Advances by dt seconds; a finished tween turns inactive.</summary>
        internal void Advance(float dt)
        {
            if (!active) return;
            if (!started)
            {
                delayElapsed += dt;
                if (delayElapsed < delay - Epsilon) return;
                dt = Math.Max(0f, delayElapsed - delay);
                started = true;
                Startup();
            }
            elapsed += dt;
            while (active && elapsed >= duration - Epsilon)
            {
                // End of a loop: set the loop's end value, then report the step.
                elapsed = Math.Max(0f, elapsed - duration);
                Apply(Backwards(completedLoops) ? 0f : 1f);
                completedLoops++;
                bool last = loops >= 0 && completedLoops >= Math.Max(loops, 1);
                if (last) active = false;
                onStepComplete?.Invoke();
                if (last) { onComplete?.Invoke(); return; }
                if (duration <= 0f) return; // an endless zero-length loop steps once a frame
            }
            if (!active) return;
            float p = elapsed / duration;
            Apply(EaseManager.Evaluate(ease, Backwards(completedLoops) ? 1f - p : p));
        }

        bool Backwards(int loop) { return loopType == LoopType.Yoyo && loop % 2 == 1; }
    }

    /// <summary>The chained settings: each returns the tween itself.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// <summary>loops -1 repeats forever, with Restart loops.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        /// <summary>true: the tween runs on unscaled time (keeps moving while Time.timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
    }
}
