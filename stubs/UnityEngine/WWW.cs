// Stand-in for UnityEngine.WWW (engine not available here): reads file:// and the APK's jar:file:// assets at once.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        public readonly string url;
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        AssetBundle m_Bundle;

        public WWW(string url)
        {
            this.url = url ?? "";
            string file = FilePath(this.url);
            if (file == null) error = this.url.Length == 0 ? "Empty URL" : "Cannot connect to destination host";
            else if (!File.Exists(file)) error = "File not found: " + this.url;
            else bytes = File.ReadAllBytes(file);
        }

        // jar:file://<dataPath>!/assets/<name> is the APK's assets folder, i.e. StreamingAssets.
        static string FilePath(string url)
        {
            int jar = url.IndexOf("!/assets/", StringComparison.Ordinal);
            if (url.StartsWith("jar:file://") && jar >= 0)
                return Path.Combine(Application.streamingAssetsPath, url.Substring(jar + "!/assets/".Length));
            if (url.StartsWith("file://")) return url.Substring("file://".Length);
            return null;
        }

        public string text
        {
            get { using (var r = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) return r.ReadToEnd(); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && error == null) m_Bundle = new AssetBundle(text) { name = Path.GetFileNameWithoutExtension(url) };
                if (error != null) Debug.LogError("The AssetBundle '" + url + "' can't be loaded: " + error);
                return m_Bundle;
            }
        }

        /// <summary>
        /// Dispose does nothing here, while Unity's WWW aborts the request and frees its data.
        /// </summary>
        public void Dispose() { }
    }
}
