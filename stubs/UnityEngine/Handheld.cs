// Stand-in for UnityEngine.Handheld (engine not available here): movies are blank and end at once.
namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => true;
    }
}
