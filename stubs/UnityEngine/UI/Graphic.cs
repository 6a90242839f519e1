// Stand-in for UnityEngine.UI.Graphic (engine not available here): colour and material, no drawing.
using System.Globalization;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        Material m_Material;

        // Each graphic gets a material of its own unless one is assigned.
        public Material material
        {
            get
            {
                if (m_Material == null || m_Material.owner != this) m_Material = new Material { name = name, owner = this };
                return m_Material;
            }
            set { m_Material = value; if (value != null) value.owner = this; }
        }

        [System.NonSerialized] RectTransform m_Rect;

        // The object's own RectTransform when it has one, else a size holder of this graphic's.
        public RectTransform rectTransform => transform as RectTransform ?? m_Rect ?? (m_Rect = new RectTransform());

        public virtual Texture mainTexture => null;

        // Sizes come from a RectTransform, which the stand-in does not keep.
        public virtual void SetNativeSize() { }

        // " alpha=0.40" when colour and material together are not opaque.
        protected string AlphaNote()
        {
            float a = color.a * (m_Material != null && m_Material.owner == this ? m_Material.color.a : 1f);
            return a < 1f ? string.Format(CultureInfo.InvariantCulture, " alpha={0:F2}", a) : "";
        }
    }
}
