// Stand-in for UnityEngine.Material (engine not available here): colour and texture values, no shading.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        Dictionary<string, Color> colors;

        // Renderer or Graphic that made this material its own copy.
        internal Component owner;

        public Material() { }
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            if (source.colors != null) colors = new Dictionary<string, Color>(source.colors);
        }

        // "_Color" is the main colour; other names (such as "_TintColor") keep their own values, white until set.
        public Color GetColor(string propertyName)
        {
            if (propertyName == "_Color") return color;
            Color c;
            return colors != null && colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color") { color = value; return; }
            if (colors == null) colors = new Dictionary<string, Color>();
            colors[propertyName] = value;
        }
    }
}
