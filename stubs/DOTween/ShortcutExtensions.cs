// Stand-in for DOTween's DG.Tweening.ShortcutExtensions and TweenSettingsExtensions (third-party library; not rebuilt, plain working replacement written from the game's calls).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves the world position from where it is when the tween starts to endValue.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration,
                () => { from = target.position; },
                t => { target.position = Snap(Vector3.LerpUnclamped(from, endValue, t), snapping); });
        }

        /// <summary>
        /// Rotates the local rotation. LocalAxisAdd adds endValue to the local euler angles over the
        /// tween; Fast turns each angle the short way to endValue.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero;
            Vector3 by = Vector3.zero;
            return new Tweener(target, duration,
                () =>
                {
                    from = target.localEulerAngles;
                    by = mode == RotateMode.LocalAxisAdd
                        ? endValue
                        : new Vector3(ShortAngle(from.x, endValue.x), ShortAngle(from.y, endValue.y), ShortAngle(from.z, endValue.z));
                },
                t => { target.localEulerAngles = from + by * t; });
        }

        /// <summary>
        /// Shakes the local position: vibrato * duration random offsets of up to strength pixels
        /// (shrinking to nothing when fadeOut), each turned roughly away from the previous one by up
        /// to randomness degrees, then back to the start position.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 from = Vector3.zero;
            Vector3[] points = null;
            Tweener tw = new Tweener(target, duration,
                () =>
                {
                    from = target.localPosition;
                    int n = Math.Max(2, (int)(vibrato * duration));
                    points = new Vector3[n + 1];
                    points[0] = Vector3.zero;
                    double angle = TweenManager.random.NextDouble() * 360.0;
                    for (int i = 1; i < n; i++)
                    {
                        float size = fadeOut ? strength * (1f - (i - 1) / (float)n) : strength;
                        if (i > 1) angle = angle + 180.0 + (TweenManager.random.NextDouble() * 2.0 - 1.0) * randomness;
                        double rad = angle * Math.PI / 180.0;
                        points[i] = new Vector3((float)(Math.Cos(rad) * size), (float)(Math.Sin(rad) * size), 0f);
                    }
                    points[n] = Vector3.zero;
                },
                t =>
                {
                    int segments = points.Length - 1;
                    float pos = t * segments;
                    int i = Math.Min((int)pos, segments - 1);
                    Vector3 offset = Vector3.LerpUnclamped(points[i], points[i + 1], pos - i);
                    target.localPosition = t >= 1f ? from : Snap(from + offset, snapping);
                });
            tw.easeType = Ease.Linear;
            return tw;
        }

        /// <summary>Plays this target's paused tweens; returns how many were started.</summary>
        public static int DOPlay(this Component target)
        {
            return TweenManager.Play(target);
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        private static float ShortAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Called once when the tween reaches its end (never for infinite loops or killed tweens).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        /// <summary>loops: number of cycles, -1 = forever (0 counts as 1).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.easeType = ease;
            return t;
        }
    }
}
