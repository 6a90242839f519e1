// Stand-in for UnityEngine.Screen (engine not available here): a 1080p TV.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }
}
