// Stand-in for DOTween (DG.Tweening), which is not served here: linear tweens of a Graphic's
// alpha, a RectTransform's anchored Y and a Transform's scale, advanced each frame by a hidden
// component of the stand-in engine, as DOTween's own does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        /// <summary>
        /// Only Linear exists here; DOTween's Ease offers many more curves.
        /// </summary>
        Linear
    }

    public delegate void TweenCallback();

    public class Tweener
    {
        readonly float duration;
        readonly Func<bool, Action<float>> begin;
        Action<float> apply;
        float elapsed;
        bool relative;
        TweenCallback onComplete;

        /// <summary>begin reads the start value at the tween's first frame and returns the setter.</summary>
        internal Tweener(float duration, Func<bool, Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            TweenRunner.Add(this);
        }

        /// <summary>
        /// The ease is ignored and every tween runs linearly; DOTween applies the chosen ease, and
        /// its default is OutQuad.
        /// </summary>
        public Tweener SetEase(Ease ease) { return this; }
        public Tweener SetRelative() { relative = true; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>Returns true once the tween has reached its end.</summary>
        internal bool Advance(float deltaTime)
        {
            if (apply == null) apply = begin(relative);
            elapsed += deltaTime;
            float progress = Math.Min(1f, elapsed / duration);
            apply(progress);
            if (progress < 1f) return false;
            if (onComplete != null) onComplete();
            return true;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            runner.tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.Advance(Time.deltaTime)) tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(duration, relative =>
            {
                float start = target.color.a, end = relative ? start + endValue : endValue;
                return progress =>
                {
                    Color color = target.color;
                    color.a = start + (end - start) * progress;
                    target.color = color;
                };
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(duration, relative =>
            {
                float start = target.anchoredPosition.y, end = relative ? start + endValue : endValue;
                return progress => target.anchoredPosition = new Vector2(target.anchoredPosition.x, start + (end - start) * progress);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(duration, relative =>
            {
                Vector3 start = target.localScale, end = relative ? start + endValue : endValue;
                return progress => target.localScale = start + (end - start) * progress;
            });
        }
    }
}
