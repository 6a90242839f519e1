// Stand-in for UnityEngine.Texture (engine not available here): a blank placeholder with a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        // Size given to placeholders of art that has no file here.
        public const int PlaceholderSize = 256;

        public int width = PlaceholderSize;
        public int height = PlaceholderSize;
    }
}
