// Stand-in for UnityEngine.TextAsset (engine not available here): a text file under Resources.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;
        string m_Text;

        public TextAsset() { }
        public TextAsset(string text) { m_Text = text; }
        internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; this.name = name; }

        public byte[] bytes => m_Bytes ?? Encoding.UTF8.GetBytes(m_Text ?? "");
        public string text
        {
            get
            {
                if (m_Text == null && m_Bytes != null)
                    using (var r = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) m_Text = r.ReadToEnd();
                return m_Text ?? "";
            }
        }

        public override string ToString() => text;
    }
}
