// Stand-in for DOTween (DG.Tweening): tweens and sequences advanced by the engine's frame loop in scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad, OutQuint, OutElastic }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static void Init() { }

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        // Called by the engine each frame with Time.deltaTime. Tweens created during the step start next frame.
        internal static void Step(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.nested) t.Goto(t.position + deltaTime);
            tweens.RemoveAll(t => t.done || t.nested);
        }

        internal static void Reset() { tweens.Clear(); }

        internal static float Evaluate(Ease ease, float t)
        {
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuint: return 1f - (float)Math.Pow(1f - t, 5);
                case Ease.OutElastic:
                    if (t <= 0f) return 0f;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
                default: return 1f - (1f - t) * (1f - t); // OutQuad, also for Unset
            }
        }
    }

    public abstract class Tween
    {
        internal float duration, position;
        internal bool started, done, nested;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target; // null for a sequence

        // Moves the tween to `time` seconds after its start; a destroyed target drops it silently.
        internal void Goto(float time)
        {
            if (done) return;
            if (!ReferenceEquals(target, null) && target == null) { done = true; return; }
            position = time;
            if (!started) { started = true; Startup(); }
            Update(time);
            if (time >= duration) { done = true; if (onComplete != null) onComplete(); }
        }

        internal virtual void Startup() { }
        internal abstract void Update(float time);
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Action<float>> startup; // captures the start value, returns the setter for an eased 0..1 (1 = exactly the end)
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        { this.target = target; this.duration = duration; this.startup = startup; }

        internal override void Startup() { apply = startup(); }
        internal override void Update(float time)
        {
            float k = duration <= 0f ? 1f : Math.Min(time / duration, 1f);
            apply(DOTween.Evaluate(ease, k));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        readonly List<float> starts = new List<float>();
        float lastAppend;

        internal Sequence() { }

        public Sequence Append(Tween t) { lastAppend = duration; return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(lastAppend, t); }

        Sequence Insert(float at, Tween t)
        {
            t.nested = true;
            items.Add(t); starts.Add(at);
            duration = Math.Max(duration, at + t.duration);
            return this;
        }

        // Items are in start order; each one starts (capturing its start value) when its turn comes.
        internal override void Update(float time)
        {
            for (int i = 0; i < items.Count && time >= starts[i]; i++) items[i].Goto(time - starts[i]);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 from, Vector3 to, float k) { return k == 1f ? to : from + (to - from) * k; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return k => target.position = Lerp(from, endValue, k);
            }));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float from = target.position.y;
                return k =>
                {
                    Vector3 p = target.position;
                    target.position = new Vector3(p.x, k == 1f ? endValue : from + (endValue - from) * k, p.z);
                };
            }));
        }

        // Swings localPosition towards punch, back past the start (scaled by elasticity), and so on with
        // shrinking strength over vibrato * duration half-swings, ending exactly on the start.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            int swings = Math.Max(2, (int)(vibrato * duration));
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return k =>
                {
                    if (k == 1f) { target.localPosition = from; return; }
                    float s = (float)Math.Sin(k * swings * Math.PI);
                    if (s < 0f) s *= elasticity;
                    target.localPosition = from + punch * (s * (1f - k));
                };
            }));
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return k =>
                {
                    Color c = target.color;
                    target.color = new Color(c.r, c.g, c.b, k == 1f ? endValue : from + (endValue - from) * k);
                };
            }));
        }
    }
}
