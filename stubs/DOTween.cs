// Stand-in for DOTween (DG.Tweening), the tween library: the shortcuts the scripts call. Tweens
// run on scaled time, stepped once a frame by a behaviour put into the scene at the first tween.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two of DOTween's eases exist here; the library offers many more.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        OutQuint
    }

    /// <summary>
    /// This stub's Tweener has only delay, ease and completion settings, while DOTween's also has
    /// loops, per-step callbacks and more.
    /// </summary>
    public class Tweener
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        // Takes the start value when the delay ends, and gives the setter for an eased 0 to 1.
        internal Func<Action<float>> begin;
        internal Action<float> apply;

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Steps by dt; true once the tween has ended.
        internal bool Step(float dt)
        {
            elapsed += dt;
            if (elapsed < delay)
            {
                return false;
            }
            apply = apply ?? begin();
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(t >= 1 ? 1 : ease == Ease.OutQuint ? 1 - (float)Math.Pow(1 - t, 5) : 1 - (1 - t) * (1 - t));
            return t >= 1;
        }
    }

    public static class ShortcutExtensions
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static TweenRunner runner;

        class TweenRunner : MonoBehaviour
        {
            void Update()
            {
                foreach (Tweener tween in tweens.ToList())
                {
                    if (!tweens.Contains(tween))
                    {
                        continue;
                    }
                    if (!tween.target)
                    {
                        tweens.Remove(tween);
                    }
                    else if (tween.Step(Time.deltaTime))
                    {
                        tweens.Remove(tween);
                        tween.onComplete?.Invoke();
                    }
                }
            }
        }

        static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            if (!runner)
            {
                runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            var tween = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(tween);
            return tween;
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            To(t, duration, () => { Vector3 start = t.localScale; return k => t.localScale = Vector3.Lerp(start, end, k); });

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) =>
            To(t, duration, () => { Vector3 start = t.localPosition; return k => t.localPosition = Vector3.Lerp(start, end, k); });

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            To(t, duration, () => { Vector3 start = t.position; return k => t.position = Vector3.Lerp(start, end, k); });

        public static Tweener DOColor(this Text text, Color end, float duration) =>
            To(text, duration, () => { Color start = text.color; return k => text.color = Color.Lerp(start, end, k); });

        public static Tweener DOColor(this Outline outline, Color end, float duration) =>
            To(outline, duration, () => { Color start = outline.effectColor; return k => outline.effectColor = Color.Lerp(start, end, k); });

        // Drops the target's tweens without running their OnComplete.
        public static int DOKill(this Transform t) => tweens.RemoveAll(tween => ReferenceEquals(tween.target, t));

        internal static void Reset()
        {
            tweens.Clear();
            runner = null;
        }
    }
}
