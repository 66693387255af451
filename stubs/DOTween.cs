// Stand-in for DOTween (DG.Tweening): only the members the game's scripts call; tweens interpolate over the frames the engine stand-in runs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;   // null for tweens without a target (intervals, delayed calls, sequences)
        internal float duration;
        internal float elapsed;
        internal Action onStart;              // reads the start value on the first step
        internal Action<float> onStep;        // applies progress 0..1; 1 sets exactly the end value
        internal bool isUnscaled;
        internal TweenCallback onComplete;
        bool started;

        internal Tween(UnityEngine.Object target, float duration, Action onStart, Action<float> onStep)
        {
            this.target = target;
            this.duration = duration;
            this.onStart = onStart;
            this.onStep = onStep;
        }

        // Advances by dt; returns true once the tween has ended (completed, or dropped because its target was destroyed).
        internal virtual bool Advance(float dt)
        {
            if (target is not null && target == null) return true;
            if (!started)
            {
                started = true;
                onStart?.Invoke();
            }
            elapsed += dt;
            float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
            onStep?.Invoke(t);
            if (t < 1f) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action onStart, Action<float> onStep)
            : base(target, duration, onStart, onStep)
        {
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int index;

        internal Sequence() : base(null, 0f, null, null)
        {
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tween(null, interval, null, null));
        }

        public Sequence Append(Tween tween)
        {
            DOTween.Remove(tween);
            items.Add(tween);
            duration += tween.duration;
            return this;
        }

        // Runs the items one after the other; time left over when an item ends goes to the next one.
        internal override bool Advance(float dt)
        {
            elapsed += dt;
            while (index < items.Count)
            {
                Tween item = items[index];
                float left = item.duration - item.elapsed;
                if (!item.Advance(dt)) return false;
                index++;
                dt = Math.Max(0f, dt - left);
            }
            onComplete?.Invoke();
            return true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isUnscaled = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Add(new Tweener(target, duration,
                () => from = target.alpha,
                t => target.alpha = Lerp(from, endValue, t)));
        }

        public static Tweener DOColor(this UnityEngine.UI.Image target, Color endValue, float duration)
        {
            Color from = default;
            return DOTween.Add(new Tweener(target, duration,
                () => from = target.color,
                t => target.color = new Color(Lerp(from.r, endValue.r, t), Lerp(from.g, endValue.g, t),
                    Lerp(from.b, endValue.b, t), Lerp(from.a, endValue.a, t))));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Add(new Tweener(target, duration,
                () => from = target.localScale,
                t => target.localScale = new Vector3(Lerp(from.x, endValue, t), Lerp(from.y, endValue, t),
                    Lerp(from.z, endValue, t))));
        }

        static float Lerp(float from, float to, float t)
        {
            return t >= 1f ? to : from + (to - from) * t;
        }
    }

    public static class DOVirtual
    {
        // The delay runs on scaled time, like the other tweens, unless SetUpdate(true) is chained.
        public static Tweener DelayedCall(float delay, TweenCallback callback)
        {
            return DOTween.Add(new Tweener(null, delay, null, null)).OnComplete(callback);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // Called by the engine stand-in once a frame; tweens created during this call start in the next one.
        public static void Step(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween)) continue;
                if (tween.Advance(tween.isUnscaled ? unscaledDeltaTime : deltaTime)) tweens.Remove(tween);
            }
        }

        public static void KillAll()
        {
            tweens.Clear();
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }
    }
}
