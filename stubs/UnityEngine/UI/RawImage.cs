// Stand-in for UnityEngine.UI.RawImage (engine not available here).
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture;

        public override Texture mainTexture => texture;

        // A bar shrunk along x (a boss's HP) shows its length.
        public override string Describe() => "RawImage " + (texture != null ? texture.name : "none") + AlphaNote()
            + (transform.localScale.x != 1f ? string.Format(System.Globalization.CultureInfo.InvariantCulture, " scaleX={0:F2}", transform.localScale.x) : "");
    }
}
