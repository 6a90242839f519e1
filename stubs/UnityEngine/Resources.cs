// Stand-in for UnityEngine.Resources (engine not available here): Assets/Resources as prefabs (.layout), text and blank art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<string> s_Art = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif", ".wav", ".mp3", ".ogg", ".mp4" };

        static string Root => Path.Combine(Engine.ProjectRoot, "Assets", "Resources");

        internal static void Clear()
        {
            foreach (var p in s_Prefabs.Values) KillTree(p);
            s_Prefabs.Clear();
            s_Placeholders.Clear();
        }
        static void KillTree(GameObject g)
        {
            Engine.Kill(g);
            foreach (var t in g.transform.m_Children) KillTree(t.gameObject);
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            path = Norm(path);
            int slash = path.LastIndexOf('/');
            string dir = ResolveDir(slash < 0 ? "" : path.Substring(0, slash));
            string leaf = path.Substring(slash + 1);
            var files = new List<string>();
            if (dir != null)
            {
                var all = Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal).ToList();
                files = all.Where(f => Path.GetFileNameWithoutExtension(f) == leaf).ToList();
                if (files.Count == 0) files = all.Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), leaf, StringComparison.OrdinalIgnoreCase)).ToList();
                // A folder the repository holds has all its files: one that is not there is missing.
                if (files.Count == 0) return null;
            }
            return LoadAs(path, files, type ?? typeof(Object));
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            type = type ?? typeof(Object);
            path = Norm(path);
            string dir = ResolveDir(path);
            var list = new List<Object>();
            if (dir == null) return list.ToArray();
            var groups = Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
                .Select(f => Path.GetRelativePath(dir, f).Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal)
                .GroupBy(f => f.Substring(0, f.Length - Path.GetExtension(f).Length));
            foreach (var g in groups)
            {
                var o = LoadAs((path.Length > 0 ? path + "/" : "") + g.Key, g.Select(f => Path.Combine(dir, f)).ToList(), type);
                if (o != null && type.IsInstanceOfType(o)) list.Add(o);
            }
            return list.ToArray();
        }

        static Object LoadAs(string path, List<string> files, Type type)
        {
            bool untyped = type == typeof(Object);
            bool wantsGo = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string layout = files.FirstOrDefault(f => f.EndsWith(".layout"));
            // Any file that is neither a layout nor art counts as text here, whatever its
            // extension. Unity makes TextAssets only from its recognised text extensions.
            string text = files.FirstOrDefault(f => !f.EndsWith(".layout") && !s_Art.Contains(Path.GetExtension(f)));
            string art = files.FirstOrDefault(f => s_Art.Contains(Path.GetExtension(f)));
            if (layout != null && (untyped || wantsGo))
            {
                var go = Prefab(layout);
                return untyped || type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (text != null && (untyped || type == typeof(TextAsset)))
                return new TextAsset(File.ReadAllBytes(text), Path.GetFileNameWithoutExtension(text));
            // ScriptableObject assets always give null here, because none is read from disk,
            // whereas Unity loads them from their asset files.
            if (wantsGo || type == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            // An untyped load of art gives a blank AudioClip for sound files and a Texture2D for
            // everything else, .mp4 included. Unity instead returns the imported asset, which for
            // video is a VideoClip.
            if (untyped) type = art != null && ".wav.mp3.ogg".Contains(Path.GetExtension(art).ToLowerInvariant()) ? typeof(AudioClip) : typeof(Texture2D);
            return Placeholder(path, type);
        }

        // Art is not kept (its folders are not in the repository): a blank object of the asked type,
        // named after the path, the same one each time.
        static Object Placeholder(string path, Type type)
        {
            if (type.IsAbstract) return null;
            string key = type.FullName + ":" + path;
            Object o;
            if (s_Placeholders.TryGetValue(key, out o)) return o;
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            o = ctor != null ? (Object)ctor.Invoke(null) : (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            return s_Placeholders[key] = o;
        }

        static GameObject Prefab(string file)
        {
            string key = Path.GetFullPath(file);
            GameObject go;
            if (s_Prefabs.TryGetValue(key, out go)) return go;
            var roots = Layout.Build(file, Path.GetFileNameWithoutExtension(file), r => s_Prefabs[key] = r);
            return roots.Count > 0 ? roots[0] : null;
        }

        static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        static string ResolveDir(string rel)
        {
            string d = Root;
            if (!Directory.Exists(d)) return null;
            foreach (var seg in rel.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string exact = Path.Combine(d, seg);
                if (Directory.Exists(exact)) { d = exact; continue; }
                d = Directory.GetDirectories(d).FirstOrDefault(x => string.Equals(Path.GetFileName(x), seg, StringComparison.OrdinalIgnoreCase));
                if (d == null) return null;
            }
            return d;
        }
    }
}
