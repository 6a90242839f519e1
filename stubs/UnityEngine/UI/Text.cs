// Stand-in for UnityEngine.UI.Text (engine not available here).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;

        public override string Describe() => "Text \"" + text + "\"" + AlphaNote();
    }
}
