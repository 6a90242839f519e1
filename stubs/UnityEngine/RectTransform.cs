// Stand-in for UnityEngine.RectTransform (engine not available here): keeps the size; nothing is laid out.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
