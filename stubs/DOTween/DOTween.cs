// Working replacement for DOTween (DG.Tweening): tweens advance with the engine's frames, end on their target value, then call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        /// <summary>
        /// A tween without SetEase runs Linear here, while DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease;
        internal TweenCallback onComplete;
        internal float elapsed;
        internal bool done;
        bool started;

        internal virtual float Duration { get { return duration; } }
        internal float FullDuration { get { return Duration * Math.Max(loops, 1); } }
        internal abstract bool TargetGone { get; }
        protected abstract void Startup();
        protected abstract void Apply(float f);

        // Moves to time (seconds from the start, loops included); true once the last loop has ended.
        internal bool Goto(float time)
        {
            if (!started) { started = true; Startup(); }
            float d = Duration;
            if (d <= 0f) { Apply(1f); return loops >= 0; }
            bool end = loops >= 0 && time >= d * Math.Max(loops, 1);
            int loop = end ? Math.Max(loops, 1) - 1 : (int)(time / d);
            float f = end ? 1f : (time - loop * d) / d;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1f - f;
            Apply(ease == Ease.InSine && f < 1f ? 1f - (float)Math.Cos(f * Math.PI / 2) : f);
            return end;
        }

        internal void Complete()
        {
            done = true;
            if (onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Action<float>> startup;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            DOTween.Play(this);
        }

        internal override bool TargetGone { get { return target == null; } }
        protected override void Startup() { apply = startup(); }
        protected override void Apply(float f) { apply(f); }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float lastStart;

        internal override float Duration
        {
            get
            {
                float d = 0f;
                foreach (var item in items) d = Math.Max(d, item.Key + item.Value.FullDuration);
                return d;
            }
        }

        internal override bool TargetGone { get { return items.Exists(item => item.Value.TargetGone); } }

        public Sequence Append(Tween t) { return Insert(Duration, t); }

        public Sequence Join(Tween t) { return Insert(lastStart, t); }

        Sequence Insert(float at, Tween t)
        {
            DOTween.live.Remove(t);
            items.Add(new KeyValuePair<float, Tween>(at, t));
            lastStart = at;
            return this;
        }

        protected override void Startup() { }

        protected override void Apply(float f)
        {
            float time = f * Duration;
            foreach (var item in items.ToArray())
            {
                if (item.Key > time || item.Value.done) continue;
                if (item.Value.Goto(time - item.Key)) item.Value.Complete();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> live = new List<Tween>();
        static Runner runner;

        public static Sequence Sequence() { return Play(new Sequence()); }

        internal static T Play<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                live.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            live.Add(t);
            return t;
        }

        internal static void Step(float dt)
        {
            foreach (var t in live.ToArray())
            {
                if (!live.Contains(t)) continue;
                if (t.TargetGone) { live.Remove(t); continue; }
                t.elapsed += dt;
                if (t.Goto(t.elapsed)) { live.Remove(t); t.Complete(); }
            }
        }
    }

    internal class Runner : MonoBehaviour
    {
        void Update() { DOTween.Step(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        // The same angle within -180..180, so Fast rotations take the short way.
        static float Wrap(float a)
        {
            a %= 360f;
            return a > 180f ? a - 360f : a < -180f ? a + 360f : a;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float f) { return f >= 1f ? b : a + (b - a) * f; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var s = target.position;
                return f => target.position = Lerp(s, endValue, f);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var s = target.localPosition;
                return f => target.localPosition = Lerp(s, endValue, f);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var s = target.localScale;
                return f => target.localScale = Lerp(s, endValue, f);
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return new Tweener(target, duration, () =>
            {
                var s = target.eulerAngles;
                var delta = endValue - s;
                if (mode == RotateMode.Fast) delta = new Vector3(Wrap(delta.x), Wrap(delta.y), Wrap(delta.z));
                return f => target.eulerAngles = f >= 1f ? endValue : s + delta * f;
            });
        }

        // A Catmull-Rom curve from the current position through every point of path.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            return new Tweener(target, duration, () =>
            {
                var p = new List<Vector3> { target.position };
                p.AddRange(path);
                int n = p.Count - 1;
                return f =>
                {
                    if (n == 0) return;
                    if (f >= 1f) { target.position = p[n]; return; }
                    // Each segment between points gets an equal share of the time, whatever its
                    // length, and resolution and pathMode are ignored; DOTween spreads a path
                    // tween by the path's length, so its speed stays even.
                    float u = Math.Max(f, 0f) * n;
                    int k = Math.Min((int)u, n - 1);
                    float t = u - k, t2 = t * t, t3 = t2 * t;
                    Vector3 p0 = p[Math.Max(k - 1, 0)], p1 = p[k], p2 = p[k + 1], p3 = p[Math.Min(k + 2, n)];
                    target.position = (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
                };
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var s = target.color;
                return f => target.color = f >= 1f ? endValue : new Color(s.r + (endValue.r - s.r) * f, s.g + (endValue.g - s.g) * f,
                    s.b + (endValue.b - s.b) * f, s.a + (endValue.a - s.a) * f);
            });
        }
    }
}
