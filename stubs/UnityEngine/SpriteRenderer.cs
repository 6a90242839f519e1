// Stand-in for UnityEngine.SpriteRenderer (engine not available here).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>
        /// Not in Unity; alpha shown only below one.
        /// </summary>
        public override string Describe()
        {
            string s = "Sprite " + (sprite != null ? sprite.name : "none");
            float a = color.a * MaterialAlpha;
            return a < 1f ? s + string.Format(System.Globalization.CultureInfo.InvariantCulture, " alpha={0:F2}", a) : s;
        }
    }
}
