// Stand-in for UnityEngine.ScriptableObject (engine not available here).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Call(o, "Awake", null);
            Engine.Call(o, "OnEnable", null);
            return o;
        }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }
}
