// Stand-in for UnityEngine.GUI (engine not available here): OnGUI runs when the host shows the screen, and the texts drawn are kept for it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        internal static readonly List<string> Drawn = new List<string>();

        public static string TextArea(Rect position, string text)
        {
            if (!string.IsNullOrEmpty(text)) Drawn.Add(text);
            return text;
        }
    }
}
