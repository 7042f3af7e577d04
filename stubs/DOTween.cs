// Stand-in for DOTween (not the real thing): tweens that move, scale, turn or fade their target on
// the engine's clock. The engine calls DOTween.Tick once a frame with the frame's deltaTime.
//
// A tween plays as soon as it is made. It takes its start value from the target at its first step
// (for a tween inside a sequence: when the sequence reaches it), keeps that start value for loops
// and Restart, calls OnComplete when done and is then killed, unless SetAutoKill(false). A tween
// whose target has been destroyed stops without a callback.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Easing curves: each runs from 0 to 1, without overshoot.</summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InFlash,
        OutFlash
    }

    /// <summary>Something that plays over time: a single tween or a sequence of them.</summary>
    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;             // -1: forever
        internal bool autoKill = true;
        internal TweenCallback onComplete;
        internal Sequence owner;            // set when appended to a sequence

        internal bool active = true;        // false once killed
        internal bool playing = true;       // a new tween plays at once
        internal bool complete;
        internal bool started;              // the start value has been taken
        internal int completedLoops;
        internal float elapsed;             // time into the current loop

        internal Tween()
        {
        }

        /// <summary>True while alive, playing and not yet complete.</summary>
        public bool IsPlaying()
        {
            return active && playing && !complete;
        }

        /// <summary>Goes back to the start value and plays again from the first loop.</summary>
        public void Restart()
        {
            if (!active || owner != null)
            {
                return;
            }
            if (TargetGone())
            {
                Kill();
                return;
            }
            Rewind();
            playing = true;
        }

        /// <summary>Jumps to the end value and calls OnComplete (then is killed, if auto-kill is on).</summary>
        public void Complete()
        {
            if (!active || complete || owner != null)
            {
                return;
            }
            if (TargetGone())
            {
                Kill();
                return;
            }
            JumpToEnd();
            Finish();
        }

        /// <summary>Stops for good, without a callback. A sequence kills its tweens with it.</summary>
        public void Kill()
        {
            if (!active)
            {
                return;
            }
            active = false;
            playing = false;
            DOTween.Remove(this);
            KillChildren();
        }

        internal virtual void KillChildren()
        {
        }

        /// <summary>The target, or a target of a tween inside, has been destroyed.</summary>
        internal abstract bool TargetGone();

        /// <summary>
        /// Moves the tween on by dt. Returns the time left over when the tween finished during this
        /// step, or -1 when it has not finished (or was killed).
        /// </summary>
        internal abstract float Advance(float dt);

        /// <summary>Back to the start value, at the start of the first loop, not complete.</summary>
        internal abstract void Rewind();

        /// <summary>Sets the end value of the last loop (taking the start value first if need be).</summary>
        internal abstract void JumpToEnd();

        /// <summary>Marks the tween complete, calls OnComplete, then kills it when auto-kill is on.</summary>
        internal void Finish()
        {
            complete = true;
            playing = false;
            TweenCallback callback = onComplete;
            if (callback != null)
            {
                callback();
            }
            // The callback may have restarted the tween; then it lives on.
            if (autoKill && owner == null && complete)
            {
                Kill();
            }
        }

        internal void ResetProgress()
        {
            elapsed = 0f;
            completedLoops = 0;
            complete = false;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.InFlash:
                    return t * t;
                case Ease.OutQuad:
                case Ease.OutFlash:
                    return 1f - (1f - t) * (1f - t);
                default:
                    return t;
            }
        }
    }

    /// <summary>
    /// A tween of one value of one target, from the value the target has when the tween starts to
    /// an end value.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Object target;
        private readonly float duration;
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Func<Vector3, Vector3, float, Vector3> lerp;
        private readonly Vector3 endValue;
        private Vector3 startValue;

        private const float Epsilon = 1e-4f;

        internal Tweener(Object target, float duration, Vector3 endValue, Func<Vector3> getter,
            Action<Vector3> setter, Func<Vector3, Vector3, float, Vector3> lerp)
        {
            this.target = target;
            this.duration = duration < 0f ? 0f : duration;
            this.endValue = endValue;
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp ?? LerpVector;
        }

        internal static Vector3 LerpVector(Vector3 a, Vector3 b, float t)
        {
            if (t >= 1f)
            {
                return b;
            }
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal override bool TargetGone()
        {
            return target == null;
        }

        private void TakeStartValue()
        {
            if (!started)
            {
                startValue = getter();
                started = true;
            }
        }

        // Sets the target to the value at eased progress t (0..1); 1 gives the end value exactly.
        private void Apply(float t)
        {
            setter(lerp(startValue, endValue, t >= 1f ? 1f : Evaluate(ease, t)));
        }

        internal override float Advance(float dt)
        {
            if (TargetGone())
            {
                Kill();
                return -1f;
            }
            TakeStartValue();
            elapsed += dt;
            while (true)
            {
                // Within a hair of the end counts as the end: frame times summed in floats fall short.
                if (elapsed < duration - Epsilon)
                {
                    Apply(elapsed / duration);
                    return -1f;
                }
                float left = elapsed > duration ? elapsed - duration : 0f;
                Apply(1f);
                completedLoops++;
                if (loops != -1 && completedLoops >= loops)
                {
                    elapsed = duration;
                    Finish();
                    return left;
                }
                // Next loop: from the start value again.
                elapsed = left;
                if (duration <= 0f && loops == -1)
                {
                    // An endless loop of no length turns once a step.
                    return -1f;
                }
            }
        }

        internal override void Rewind()
        {
            TakeStartValue();
            ResetProgress();
            Apply(0f);
        }

        internal override void JumpToEnd()
        {
            TakeStartValue();
            Apply(1f);
            elapsed = duration;
            completedLoops = loops == -1 ? completedLoops + 1 : loops;
        }
    }

    /// <summary>
    /// Tweens played one after another. An appended tween belongs to the sequence and no longer
    /// runs on its own.
    /// </summary>
    public class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();
        private int index;   // the tween playing now

        internal Sequence()
        {
        }

        /// <summary>Adds a tween at the end; it starts when the ones before it are done.</summary>
        public Sequence Append(Tween t)
        {
            if (t == null || t == this || !t.active || t.owner != null || started)
            {
                return this;
            }
            DOTween.Remove(t);
            t.owner = this;
            t.ResetProgress();
            t.playing = true;
            tweens.Add(t);
            return this;
        }

        internal override void KillChildren()
        {
            foreach (Tween t in tweens)
            {
                t.Kill();
            }
        }

        internal override bool TargetGone()
        {
            foreach (Tween t in tweens)
            {
                if (!t.active || t.TargetGone())
                {
                    return true;
                }
            }
            return false;
        }

        internal override float Advance(float dt)
        {
            if (TargetGone())
            {
                Kill();
                return -1f;
            }
            started = true;
            float left = dt;
            while (true)
            {
                float loopStart = left;
                while (index < tweens.Count)
                {
                    Tween t = tweens[index];
                    float rest = t.Advance(left);
                    if (!active || !t.active)
                    {
                        // A target was destroyed: the whole sequence stops.
                        Kill();
                        return -1f;
                    }
                    if (rest < 0f)
                    {
                        return -1f;
                    }
                    left = rest;
                    index++;
                }
                completedLoops++;
                if (loops != -1 && completedLoops >= loops)
                {
                    Finish();
                    return left;
                }
                // Next loop: every tween back to its start.
                RewindTweens();
                if (left >= loopStart)
                {
                    // An endless loop that took no time turns once a step.
                    return -1f;
                }
            }
        }

        // Rewinds the tweens that have started, last first, so the first one's start value wins.
        private void RewindTweens()
        {
            for (int i = tweens.Count - 1; i >= 0; i--)
            {
                Tween t = tweens[i];
                if (t.started)
                {
                    t.Rewind();
                }
                else
                {
                    t.ResetProgress();
                }
                t.playing = true;
            }
            index = 0;
        }

        internal override void Rewind()
        {
            started = true;
            RewindTweens();
            ResetProgress();
        }

        internal override void JumpToEnd()
        {
            started = true;
            for (; index < tweens.Count; index++)
            {
                Tween t = tweens[index];
                t.JumpToEnd();
                t.Finish();
            }
            completedLoops = loops == -1 ? completedLoops + 1 : loops;
        }
    }

    /// <summary>Makes sequences and runs every live tween once a frame.</summary>
    public static class DOTween
    {
        private static readonly List<Tween> live = new List<Tween>();

        /// <summary>A new, empty sequence; it plays at once.</summary>
        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            live.Add(s);
            return s;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            live.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            live.Remove(t);
        }

        /// <summary>
        /// One frame: each live, playing tween moves on by deltaTime. Runs over a copy, so callbacks
        /// may make or kill tweens.
        /// </summary>
        internal static void Tick(float deltaTime)
        {
            foreach (Tween t in live.ToArray())
            {
                if (t.active && t.owner == null && t.playing && !t.complete)
                {
                    t.Advance(deltaTime);
                }
            }
        }

        /// <summary>Kills every tween, without callbacks (the world is being cleared).</summary>
        internal static void KillAll()
        {
            foreach (Tween t in live.ToArray())
            {
                t.Kill();
            }
            live.Clear();
        }
    }

    /// <summary>Settings, chained after the tween is made; each returns the tween.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>Plays loops times in all; -1 plays forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween
        {
            t.autoKill = autoKill;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Plays (again) a paused tween; a complete or killed one stays as it is.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && !t.complete)
            {
                t.playing = true;
            }
            return t;
        }
    }

    /// <summary>The tweens that the game makes, one per animated value.</summary>
    public static class ShortcutExtensions
    {
        /// <summary>Moves the world position; snapping to whole numbers is not done here.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new Tweener(target, duration, endValue,
                () => target.position, v => target.position = v, null));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, endValue,
                () => target.localPosition, v => target.localPosition = v, null));
        }

        /// <summary>Scales evenly on all three axes to endValue.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, new Vector3(endValue, endValue, endValue),
                () => target.localScale, v => target.localScale = v, null));
        }

        /// <summary>Turns the world rotation about z to endValue.z, the shorter way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, new Vector3(0f, 0f, endValue.z),
                () => new Vector3(0f, 0f, target.eulerAngles.z),
                v => target.rotation = Quaternion.Euler(0f, 0f, v.z),
                (a, b, t) =>
                {
                    if (t >= 1f)
                    {
                        return b;
                    }
                    float delta = (b.z - a.z) % 360f;
                    if (delta > 180f)
                    {
                        delta -= 360f;
                    }
                    else if (delta < -180f)
                    {
                        delta += 360f;
                    }
                    return new Vector3(0f, 0f, a.z + delta * t);
                }));
        }

        /// <summary>Fades the colour's alpha to endValue.</summary>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, new Vector3(endValue, 0f, 0f),
                () => new Vector3(target.color.a, 0f, 0f),
                v =>
                {
                    Color c = target.color;
                    c.a = v.x;
                    target.color = c;
                }, null));
        }
    }
}
