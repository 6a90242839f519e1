// Stand-in for UnityEngine.GameObject (engine not available here): an object of the scene tree with components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        // False for prefabs and for trees still being built: no messages, not found by Find.
        internal bool m_InScene;
        readonly Transform m_Transform;

        /// <summary>
        /// Any string can be set as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in its tag manager.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept as the layer in this stub, while Unity accepts only 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { Engine.EnterScene(this); }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            Engine.EnterScene(this);
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Transform = (Transform)AddComponentRaw(typeof(Transform));
            if (inScene) Engine.EnterScene(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_InScene && !m_Destroyed && ActiveChain;
        // Active self and parents (also meaningful for prefabs).
        internal bool ActiveChain
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent) if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            for (var b = type; b != null && b != typeof(Component); b = b.BaseType)
                foreach (var a in b.GetCustomAttributesData().Where(a => a.AttributeType.Name == "RequireComponent"))
                    foreach (var arg in a.ConstructorArguments)
                        if (arg.Value is Type req && GetComponent(req) == null) AddComponent(req);
            var c = AddComponentRaw(type);
            if (activeInHierarchy) Engine.WakeComponent(c);
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            // Serialized strings, arrays and lists are never null in Unity: unset ones start empty.
            if (c is MonoBehaviour)
                foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (f.GetValue(c) == null && f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.GetValue(c) == null && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
                        f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            m_Components.Add(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_Components) if ((c.GetType().Name == type || c.GetType().FullName == type) && !c.m_Destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => m_Components.Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list, true);
            return list.FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list, false);
            return list.ToArray();
        }
        static void Collect(GameObject g, Type type, bool includeInactive, List<Component> list, bool first)
        {
            if (!includeInactive && !g.ActiveChain) return;
            foreach (var c in g.m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) { list.Add(c); if (first) return; }
            foreach (var t in g.m_Transform.m_Children)
            {
                Collect(t.gameObject, type, includeInactive, list, first);
                if (first && list.Count > 0) return;
            }
        }

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.gameObject.ActiveChain) continue;
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public static GameObject Find(string name) => Engine.Find(name);

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool got = false;
            foreach (var c in m_Components.ToArray())
                if (!(c is Transform) && !c.m_Destroyed) got |= Engine.Call(c, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogWarning("SendMessage " + methodName + " has no receiver!");
        }

        // Unity 4 shortcuts.
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
    }
}
