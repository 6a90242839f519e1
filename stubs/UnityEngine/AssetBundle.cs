// Stand-in for UnityEngine.AssetBundle (engine not available here): a JSON file {"class": name, "data": {fields}}.
using System;
using LitJson;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string m_Json;
        Object m_Main;

        static AssetBundle()
        {
            JsonMapper.RegisterImporter<int, float>(v => v);
            JsonMapper.RegisterImporter<double, float>(v => (float)v);
            JsonMapper.RegisterImporter<long, float>(v => v);
            JsonMapper.RegisterImporter<int, double>(v => v);
            JsonMapper.RegisterImporter<long, double>(v => v);
            JsonMapper.RegisterImporter<int, long>(v => v);
            JsonMapper.RegisterImporter<long, int>(v => (int)v);
            JsonMapper.RegisterImporter<double, int>(v => (int)v);
        }

        internal AssetBundle(string json) { m_Json = json; }

        // The object of the named class (found among loaded assemblies) filled from "data".
        public Object mainAsset
        {
            get
            {
                if ((object)m_Main != null) return m_Main;
                var root = JsonMapper.ToObject(m_Json);
                string cls = (string)root["class"];
                var type = Types.Find(cls, t => typeof(Object).IsAssignableFrom(t));
                if (type == null) throw new TypeLoadException("AssetBundle class not found: " + cls);
                m_Main = (Object)JsonMapper.ToObject(root["data"].ToJson(), type);
                m_Main.name = cls;
                return m_Main;
            }
        }

        // As in Unity, true also destroys what was loaded from the bundle.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && (object)m_Main != null) m_Main.m_Destroyed = true;
        }
    }
}
