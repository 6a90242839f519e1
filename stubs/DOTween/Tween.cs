// Stand-in for DOTween's Tween, Tweener, Ease, LoopType and TweenCallback (DG.Tweening).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Restart exists in this stub, unlike DOTween, which also offers Yoyo and Incremental
    /// loops.
    /// </summary>
    public enum LoopType { Restart }

    /// <summary>
    /// This stub has only these five eases, unlike DOTween, which offers many more.
    /// </summary>
    public enum Ease { Linear, OutQuad, InOutQuad, InQuint, InBounce }

    /// <summary>A running tween: moves a value from its start (read when it starts) to its end over the engine clock.</summary>
    public class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onUpdate;

        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal int loops = 1, loop;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, active = true;
        internal Func<Action<float>> startup;
        Action<float> apply;

        static readonly List<Tween> running = new List<Tween>();

        static Tween()
        {
            Engine.OnFrame += UpdateAll;
            Engine.ResetHooks += () => running.Clear();
        }

        internal static T Start<T>(T t, UnityEngine.Object target, float duration, Func<Action<float>> startup) where T : Tween
        {
            t.target = target;
            t.duration = duration;
            t.startup = startup;
            running.Add(t);
            return t;
        }

        static void UpdateAll()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in running.ToArray())
            {
                if (t.active && t.playing)
                {
                    t.Advance(dt);
                }
            }
            running.RemoveAll(t => !t.active);
        }

        void Advance(float dt)
        {
            if (!target)
            {
                active = false;
                return;
            }
            if (apply == null)
            {
                apply = startup();
            }
            elapsed += dt;
            float d = Math.Max(duration, 1e-6f);
            while (elapsed >= d)
            {
                if (loops >= 0 && loop + 1 >= loops)
                {
                    Finish();
                    return;
                }
                elapsed -= d;
                loop++;
            }
            Apply(elapsed / d);
            if (onUpdate != null) onUpdate();
        }

        void Apply(float p)
        {
            apply(Evaluate(ease, p));
        }

        /// <summary>Puts the value at its end, stops the tween and calls its callbacks.</summary>
        internal void Finish()
        {
            active = false;
            if (target)
            {
                if (apply == null) apply = startup();
                Apply(1);
            }
            if (onUpdate != null) onUpdate();
            if (onComplete != null) onComplete();
        }

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.OutQuad: return 1 - In(1 - t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InQuint: return In(t, 5);
                case Ease.InBounce: return 1 - Bounce(1 - t);
                default: return t;
            }
        }

        static float In(float t, int power) { return (float)Math.Pow(t, power); }

        static float InOut(float t, int power)
        {
            return t < 0.5f ? In(2 * t, power) / 2 : 1 - In(2 - 2 * t, power) / 2;
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }

    public class Tweener : Tween
    {
    }
}
