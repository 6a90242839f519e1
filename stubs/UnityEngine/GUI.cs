// Stand-in for UnityEngine.GUI (engine not available here): the stand-in's loop draws no immediate-mode GUI.
namespace UnityEngine
{
    public static class GUI
    {
        public static string TextArea(Rect position, string text) => text;
    }
}
