// Stand-in for DOTween: tweens advance each frame for their duration (linear here, whatever the
// ease), loop when asked, run OnComplete once at the end and stop when killed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        InOutQuad
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public class Tween
    {
        internal float Duration;
        internal float Elapsed;
        internal int Loops = 1;
        internal LoopType LoopType;
        internal int CompletedLoops;
        internal Action<float> Apply;
        internal Func<bool> TargetAlive;
        internal TweenCallback OnCompleteCallback;

        public bool IsActive() => DOTween.Tweens.Contains(this);

        public void Kill(bool complete = false)
        {
            if (complete && IsActive())
            {
                Apply(1f);
                OnCompleteCallback?.Invoke();
            }
            DOTween.Tweens.Remove(this);
        }

        /// <summary>Advances by the frame's time; false once finished.</summary>
        internal bool Step(float deltaTime)
        {
            if (!TargetAlive())
            {
                return false;
            }
            Elapsed += deltaTime;
            var loopPosition = Duration <= 0 ? 1f : Math.Min(1f, Elapsed / Duration);
            // Only Yoyo is handled here, so Incremental plays like Restart; DOTween instead shifts
            // the values by the full change on each loop.
            var backwards = LoopType == LoopType.Yoyo && CompletedLoops % 2 == 1;
            Apply(backwards ? 1f - loopPosition : loopPosition);
            if (loopPosition < 1f)
            {
                return true;
            }
            CompletedLoops++;
            if (Loops < 0 || CompletedLoops < Loops)
            {
                Elapsed = 0;
                return true;
            }
            OnCompleteCallback?.Invoke();
            return false;
        }
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Tweens = new List<Tween>();

        internal static void Step(float deltaTime)
        {
            foreach (var tween in Tweens.ToArray())
            {
                if (Tweens.Contains(tween) && !tween.Step(deltaTime))
                {
                    Tweens.Remove(tween);
                }
            }
        }

        internal static void Reset() => Tweens.Clear();

        internal static Tweener To(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var tween = new Tweener { Duration = duration, Apply = apply, TargetAlive = () => target };
            Tweens.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            tween.Loops = loops;
            tween.LoopType = loopType;
            return tween;
        }

        /// <summary>
        /// DOTween applies the chosen ease, OutQuad by default, but this stub ignores it, so every
        /// tween here moves linearly.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween => tween;

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.OnCompleteCallback = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            var start = target.alpha;
            return DOTween.To(target, duration, t => target.alpha = start + (endValue - start) * t);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            var start = target.color;
            return DOTween.To(target, duration, t => target.color = Color.Lerp(start, endValue, t));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localScale;
            return DOTween.To(target, duration, t => target.localScale = start + (endValue - start) * t);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            var start = target.localPosition.x;
            return DOTween.To(target, duration, t =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(start + (endValue - start) * t, p.y, p.z);
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var start = target.eulerAngles;
            // With RotateMode.Fast, DOTween takes the shortest way round, but this stub ignores
            // the mode and interpolates each Euler angle in a straight line, so a turn from 350 to
            // 10 passes back through 180.
            return DOTween.To(target, duration, t => target.eulerAngles = start + (endValue - start) * t);
        }
    }
}
