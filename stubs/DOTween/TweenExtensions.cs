// Stand-in for DOTween's TweenExtensions and TweenSettingsExtensions (control and settings of a tween).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Stops the tween where it is. A null tween is ignored.</summary>
        public static void Kill(this Tween t)
        {
            if (t == null || !t.active) return;
            t.active = false;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = true;
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        /// <summary>Number of cycles (-1 forever), each from start to end (Restart).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null)
            {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }
    }
}
