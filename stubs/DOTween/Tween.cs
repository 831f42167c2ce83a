// Stand-in for DOTween (DG.Tweening): tweens and sequences on simulated time. Each live tween is
// advanced by EngineLoop.Frame (scaled time, or unscaled after SetUpdate(true)); a tween reads its
// start value when it begins, reaches its end value exactly and then fires OnComplete. Loops -1 run
// until killed; a tween whose target, or the GameObject it is linked to, was destroyed stops
// without completing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        InSine,
        InOutSine,
        InCubic,
        OutCubic,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        FastBeyond360
    }

    public abstract class Tween
    {
        internal float duration;
        internal float delayLeft;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled;
        internal Action onComplete;
        internal bool killed;
        internal bool inSequence;
        internal bool started;
        internal bool completed;
        internal GameObject link;
        float elapsed;

        /// <summary>Reads the start value; runs once, when the tween first plays.</summary>
        internal abstract void Begin();

        /// <summary>Puts the target where it is at this time, 0 to duration, into one loop.</summary>
        internal abstract void Apply(float time);

        /// <summary>True when what the tween moves has been destroyed.</summary>
        internal abstract bool TargetGone();

        internal float EaseAt(float time)
        {
            return duration <= 0f ? 1f : Easing.Evaluate(ease, time / duration);
        }

        /// <summary>Goes to a time inside a sequence: begins on first reach, completes at its end.</summary>
        internal void Seek(float time)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            Apply(Math.Min(Math.Max(time, 0f), duration));
            if (time >= duration && !completed)
            {
                completed = true;
                DOTween.Fire(onComplete);
            }
            else if (time < duration)
                completed = false;
        }

        /// <summary>Advances a free-running tween; returns false once it is over.</summary>
        internal bool Advance(float scaledDt, float unscaledDt)
        {
            if (killed)
                return false;
            if (TargetGone() || (link is object && link == null))
            {
                killed = true;
                return false;
            }
            float dt = unscaled ? unscaledDt : scaledDt;
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 1e-5f)
                    return true;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += dt;
            if (duration <= 0f || (loops > 0 && elapsed >= duration * loops - 1e-5f))
            {
                bool backAtStart = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
                Apply(backAtStart ? 0f : duration);
                killed = true;
                completed = true;
                DOTween.Fire(onComplete);
                return false;
            }
            int round = (int)(elapsed / duration);
            float local = elapsed - round * duration;
            if (loopType == LoopType.Yoyo && round % 2 == 1)
                local = duration - local;
            Apply(local);
            return true;
        }
    }

    /// <summary>A tween of one value: begin reads the start, set writes the value at an eased fraction.</summary>
    public sealed class Tweener : Tween
    {
        internal readonly object target;
        readonly Action begin;
        readonly Action<float> set;

        internal Tweener(object target, float duration, Action begin, Action<float> set)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.set = set;
        }

        internal override void Begin()
        {
            begin?.Invoke();
        }

        internal override void Apply(float time)
        {
            set(EaseAt(time));
        }

        internal override bool TargetGone()
        {
            return target is UnityEngine.Object o && o == null;
        }
    }

    /// <summary>Tweens laid on a timeline: Append after what is there, Join alongside the last appended.</summary>
    public sealed class Sequence : Tween
    {
        class Entry
        {
            public float at;
            public Tween tween;
        }

        readonly List<Entry> entries = new List<Entry>();
        float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            lastStart = duration;
            return Add(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Add(lastStart, t);
        }

        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        Sequence Add(float at, Tween t)
        {
            DOTween.Adopt(t);
            entries.Add(new Entry { at = at, tween = t });
            duration = Math.Max(duration, at + t.duration);
            return this;
        }

        internal override void Begin()
        {
        }

        internal override void Apply(float time)
        {
            float p = EaseAt(time) * duration;
            foreach (Entry e in entries)
                if (p >= e.at || e.tween.started)
                    e.tween.Seek(p - e.at);
        }

        internal override bool TargetGone()
        {
            foreach (Entry e in entries)
                if (e.tween.TargetGone())
                    return true;
            return false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        internal static T Run<T>(T t) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.Frame += Tick;
            }
            running.Add(t);
            return t;
        }

        /// <summary>A tween put into a sequence is played by the sequence, not on its own.</summary>
        internal static void Adopt(Tween t)
        {
            t.inSequence = true;
            running.Remove(t);
        }

        internal static bool IsRunning(Tween t)
        {
            return running.Contains(t);
        }

        internal static void Fire(Action callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                EngineLoop.Report(e);
            }
        }

        static void Tick(float scaledDt, float unscaledDt)
        {
            foreach (Tween t in running.ToArray())
            {
                bool alive;
                try
                {
                    alive = t.Advance(scaledDt, unscaledDt);
                }
                catch (Exception e)
                {
                    EngineLoop.Report(e);
                    t.killed = true;
                    alive = false;
                }
                if (!alive)
                    running.Remove(t);
            }
        }

        public static Sequence Sequence()
        {
            return Run(new Sequence());
        }

        /// <summary>Tweens a number from one value to another, handing each value to the setter.</summary>
        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return Run(new Tweener(null, duration, null, k => setter(Lerp.Of(startValue, endValue, k))));
        }

        /// <summary>Tweens a Vector2 read by the getter when the tween begins to the end value.</summary>
        public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
        {
            Vector2 from = default(Vector2);
            return Run(new Tweener(null, duration, () => from = getter(),
                k => setter(new Vector2(Lerp.Of(from.x, endValue.x, k), Lerp.Of(from.y, endValue.y, k)))));
        }

        /// <summary>Kills the running tweens of a target, without completing them.</summary>
        internal static void Kill(object target)
        {
            foreach (Tween t in running)
                if (t is Tweener tweener && tweener.target == target)
                    t.killed = true;
        }

        /// <summary>Kills every tween and sequence, without completing them (nothing is kept for reuse here,
        /// so destroy changes nothing).</summary>
        public static void Clear(bool destroy = false)
        {
            foreach (Tween t in running)
                t.killed = true;
            running.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delayLeft = delay;
            return t;
        }

        /// <summary>True runs the tween on unscaled time, unaffected by Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        /// <summary>Ties the tween to a GameObject: destroying the object kills the tween.</summary>
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween
        {
            t.link = gameObject;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Tweens play on their own; Play puts back one that is not playing yet.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            if (!t.killed && !t.inSequence && !DOTween.IsRunning(t))
                DOTween.Run(t);
            return t;
        }
    }

    static class Lerp
    {
        /// <summary>From a to b; exactly b at 1 and exactly a at 0.</summary>
        public static float Of(float a, float b, float k)
        {
            return k == 1f ? b : k == 0f ? a : a + (b - a) * k;
        }

        public static Vector3 Of(Vector3 a, Vector3 b, float k)
        {
            return new Vector3(Of(a.x, b.x, k), Of(a.y, b.y, k), Of(a.z, b.z, k));
        }
    }

    static class Easing
    {
        const float Back = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            if (t >= 1f)
                return 1f;
            if (t <= 0f)
                return 0f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InOutSine:
                    return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InBack:
                    return t * t * ((Back + 1f) * t - Back);
                case Ease.OutBack:
                    float u = t - 1f;
                    return 1f + u * u * ((Back + 1f) * u + Back);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }
}
