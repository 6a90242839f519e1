// Stand-in for UnityEngine.UI.Image (engine not available here).
using System.Globalization;

namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite;
        public Type type = Type.Simple;
        public float fillAmount = 1f;
        public int fillOrigin;

        /// <summary>
        /// With no sprite this stub gives null, while Unity's Image falls back to a white texture.
        /// </summary>
        public override Texture mainTexture => sprite != null ? sprite.texture : null;

        public override string Describe()
        {
            string s = "Image " + (sprite != null ? sprite.name : "none");
            if (type == Type.Filled || fillAmount < 1f) s += string.Format(CultureInfo.InvariantCulture, " fill={0:F2}", fillAmount);
            return s + AlphaNote();
        }
    }
}
