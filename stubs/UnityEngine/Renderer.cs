// Stand-in for UnityEngine.Renderer (engine not available here): material data, no drawing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;
        Material m_Instance;

        // As in Unity, reading material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (m_Instance == null || m_Instance.owner != this)
                {
                    m_Instance = new Material(sharedMaterial) { owner = this };
                    if (sharedMaterial == null) m_Instance.name = name;
                }
                return m_Instance;
            }
            set { sharedMaterial = value; m_Instance = value; if (value != null) value.owner = this; }
        }

        public Material[] materials
        {
            get { return new[] { material }; }
            set { material = value != null && value.Length > 0 ? value[0] : null; }
        }

        // Alpha of the material in use, without making a copy.
        internal float MaterialAlpha
        {
            get
            {
                Material m = m_Instance != null && m_Instance.owner == this ? m_Instance : sharedMaterial;
                return m != null ? m.color.a : 1f;
            }
        }
    }
}
