// Stand-in for DOTween's ShortcutExtensions (DOMove, DOScale, DOFade... on Transform and Material).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(t, duration, () => t.position, v => t.position = v, endValue, snapping);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(t, duration, () => t.localPosition, v => t.localPosition = v, endValue, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return To(t, duration, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, snapping);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, duration, () => t.localScale, v => t.localScale = v, endValue, false);
        }

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return To(t, duration, () => t.localScale.x, x => { Vector3 s = t.localScale; s.x = x; t.localScale = s; }, endValue, false);
        }

        /// <summary>Shakes the local rotation by punch, swinging vibrato times with shrinking size, and ends where it began.</summary>
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Tweener tw = Tween.Start(new Tweener(), t, duration, () =>
            {
                Vector3 start = t.localEulerAngles;
                return p =>
                {
                    float swing = (float)Math.Sin(p * vibrato * Math.PI);
                    if (swing < 0) swing *= elasticity;
                    t.localEulerAngles = start + punch * (swing * (1 - p));
                };
            });
            return tw.SetEase(Ease.Linear);
        }

        /// <summary>Fades the alpha of the material's main color.</summary>
        public static Tweener DOFade(this Material m, float endValue, float duration)
        {
            return To(m, duration, () => m.color.a, a => { Color c = m.color; c.a = a; m.color = c; }, endValue, false);
        }

        static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool snap)
        {
            return Tween.Start(new Tweener(), target, duration, () =>
            {
                Vector3 start = get();
                return p =>
                {
                    Vector3 v = start + (end - start) * p;
                    set(snap ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v);
                };
            });
        }

        static Tweener To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end, bool snap)
        {
            return Tween.Start(new Tweener(), target, duration, () =>
            {
                float start = get();
                return p =>
                {
                    float v = start + (end - start) * p;
                    set(snap ? (float)Math.Round(v) : v);
                };
            });
        }
    }
}
