// Stand-in for UnityEngine.Time (engine not available here): a fixed 1/30 s frame on the stand-in's own clock.
namespace UnityEngine
{
    public class Time
    {
        internal static double s_Time, s_Real;
        static int s_Frame;
        static float s_Scale = 1f;

        public static float deltaTime => Engine.FrameTime * s_Scale;
        public static float time => (float)s_Time;
        /// <summary>
        /// This advances by one fixed frame per Advance call, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_Real;
        public static int frameCount => s_Frame;
        public static float timeScale { get { return s_Scale; } set { s_Scale = value < 0 ? 0 : value; } }

        internal static void Advance()
        {
            s_Frame++;
            s_Time += Engine.FrameTime * s_Scale;
            s_Real += Engine.FrameTime;
        }

        internal static void Reset()
        {
            s_Time = s_Real = 0; s_Frame = 0; s_Scale = 1f;
        }
    }
}
