// Stand-in for UnityEngine.Sprite (engine not available here).
namespace UnityEngine
{
    public class Sprite : Object
    {
        Texture2D m_Texture;
        public Rect rect;
        public Vector2 pivot;

        // A placeholder sprite (loaded without art) gets a blank texture of its own name.
        public Texture2D texture
        {
            get { return m_Texture ?? (m_Texture = new Texture2D { name = name }); }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            var s = new Sprite { m_Texture = texture, rect = rect, pivot = pivot };
            if (texture != null) s.name = texture.name;
            return s;
        }
    }
}
