// Stand-in for DOTween's tween update loop (third-party library; not rebuilt, plain working replacement driven by the host's frames).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps the live tweens and advances them once per frame, after Update and the coroutines
    /// (UnityEngine.Host.AfterUpdate), with Time.deltaTime. Like DOTween's safe mode, a tween whose
    /// target was destroyed, or whose setter throws, is dropped without calling OnComplete.
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        internal static System.Random random = new System.Random(12345);

        static TweenManager()
        {
            Host.AfterUpdate += Update;
            Host.OnReset += Clear;
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        internal static void Clear()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
            random = new System.Random(12345);
        }

        internal static int Play(object target)
        {
            int n = 0;
            foreach (Tween t in tweens)
            {
                if (t.active && !t.isPlaying && ReferenceEquals(t.target, target))
                {
                    t.isPlaying = true;
                    n++;
                }
            }
            return n;
        }

        private static void Update()
        {
            float dt = Time.deltaTime;
            // Tweens created by an OnComplete in this pass start on the next frame.
            Tween[] now = tweens.ToArray();
            foreach (Tween t in now)
            {
                if (!t.active) continue;
                if (t.TargetDestroyed()) { t.active = false; continue; }
                if (!t.isPlaying) continue;
                bool done;
                try
                {
                    done = t.Step(dt);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogWarning("DOTween safe mode: tween dropped after an error in its target: " + e.Message);
                    continue;
                }
                if (done)
                {
                    t.active = false;
                    if (t.onComplete == null) continue;
                    // Like DOTween's safe mode: an error in a callback is logged, the other
                    // tweens still run.
                    try { t.onComplete(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            tweens.RemoveAll(x => !x.active);
        }
    }
}
