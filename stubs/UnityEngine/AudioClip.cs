// Stand-in for UnityEngine.AudioClip (engine not available here): a silent clip with a length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }
}
