// Stand-in for DOTween's DG.Tweening.Tween / Tweener and enums (third-party library; not rebuilt, plain working replacement written from the game's calls).
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        InOutQuad
    }

    public enum LoopType
    {
        Restart
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }

    /// <summary>
    /// A running tween: advanced by TweenManager each frame with Time.deltaTime. It reads its start
    /// value on its first step (as DOTween does when a tween starts), then writes the eased value
    /// every frame; at the end it writes the end value and calls OnComplete.
    /// </summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;   // DOTween's default ease
        internal TweenCallback onComplete;
        internal bool isPlaying = true;          // tweens play at once (autoPlay)
        internal bool started;
        internal bool active = true;             // false once completed or killed
        internal float elapsed;

        internal abstract void Startup();
        internal abstract void Apply(float t);   // t: eased progress of the current loop, 0..1

        internal bool TargetDestroyed()
        {
            // Unity's overloaded == reports destroyed objects as null.
            return (object)target != null && target == null;
        }

        internal float Evaluate(float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (easeType)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                default: return 1f - (1f - t) * (1f - t);   // OutQuad (also for Unset)
            }
        }

        /// <summary>Advances by dt; returns true when the tween has finished (completed).</summary>
        internal bool Step(float dt)
        {
            if (!started) { Startup(); started = true; }
            elapsed += dt;
            if (duration <= 0f)
            {
                Apply(1f);
                return loops >= 0;
            }
            if (loops >= 0 && elapsed >= duration * loops)
            {
                Apply(1f);
                return true;
            }
            // LoopType.Restart: each loop starts again from the start value.
            float inLoop = elapsed % duration;
            Apply(Evaluate(inLoop / duration));
            return false;
        }
    }

    /// <summary>A tween that drives one value through a getter captured on start and a setter.</summary>
    public class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            TweenManager.Add(this);
        }

        internal override void Startup() { if (startup != null) startup(); }
        internal override void Apply(float t) { apply(t); }
    }
}
