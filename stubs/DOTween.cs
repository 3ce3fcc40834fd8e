// Stand-in for DOTween (DG.Tweening): DOText, DOFade and DORotate with the chained settings the
// app uses. Nothing is animated: once delay + duration x loops have passed in frames, the end
// value is applied (with From(), the end value is the current one) and OnComplete runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear
    }

    public enum ScrambleMode
    {
        None
    }

    public enum RotateMode
    {
        Fast
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Step(float deltaTime)
        {
            foreach (var t in tweens.ToList())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                if (t.loops >= 0 && t.elapsed >= t.delay + t.duration * Math.Max(1, t.loops))
                {
                    tweens.Remove(t);
                    if (!t.isFrom)
                    {
                        t.apply(t.isRelative);
                    }
                    if (t.onComplete != null)
                    {
                        Engine.Safely(() => t.onComplete());
                    }
                }
            }
        }

        internal static Tweener Start(UnityEngine.Object target, float duration, Action<bool> apply)
        {
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }
    }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal int loops = 1;
        internal bool isFrom;
        internal bool isRelative;
        internal Action<bool> apply;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        /// <summary>
        /// The ease is ignored. DOTween uses it to shape the tween's progress, but here only the
        /// end value is ever applied.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.isFrom = true;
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
        /// richTextEnabled, scrambleMode and scrambleChars are ignored. DOTween uses them while it
        /// reveals the text gradually, whereas here the full text is set at once.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return DOTween.Start(target, duration, relative => target.text = endValue);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Start(target, duration, relative =>
            {
                var c = target.color;
                target.color = new Color(c.r, c.g, c.b, endValue);
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Start(target, duration, relative =>
                target.localEulerAngles = relative ? target.localEulerAngles + endValue : endValue);
        }
    }
}
