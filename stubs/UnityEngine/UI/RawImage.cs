// Stand-in for UnityEngine.UI.RawImage (engine not available here).
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture;

        public override Texture mainTexture => texture;

        public override string Describe() => "RawImage " + (texture != null ? texture.name : "none") + AlphaNote();
    }
}
