// Replacement for the DOTween package (not its code): tweens that move a value linearly over game
// time after their delay, set the exact end value, then call OnComplete. Run from a hidden object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal float duration, delay, elapsed;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// This stub ignores the ease, so every tween moves linearly, unlike DOTween, which applies
        /// the chosen ease and uses OutQuad when none is set.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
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
        /// <summary>
        /// This stub ignores snapping, unlike DOTween, which rounds the moved values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenRunner.Add(target, duration, () =>
            {
                Vector3 start = target.position;
                return p => target.position = start + (endValue - start) * p;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenRunner.Add(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p => target.localScale = start + (endValue - start) * p;
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return TweenRunner.Add(target, duration, () =>
            {
                float start = target.color.a;
                return p => target.color.a = start + (endValue - start) * p;
            });
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            if (instance == null)
            {
                instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            Tweener t = new Tweener { target = target, duration = duration, begin = begin };
            instance.tweens.Add(t);
            return t;
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.elapsed += Time.deltaTime;
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (t.elapsed < t.delay)
                {
                    continue;
                }
                t.apply = t.apply ?? t.begin();
                float p = t.duration <= 0 ? 1 : Math.Min(1, (t.elapsed - t.delay) / t.duration);
                t.apply(p);
                if (p >= 1)
                {
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }
}
