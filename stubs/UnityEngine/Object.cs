// Stand-in for UnityEngine.Object (engine not available here): names, cloning, deferred destruction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        string m_Name;
        int m_Id = ++s_NextId;
        internal bool m_Destroyed;

        public string name
        {
            get { var c = this as Component; return c != null && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
            set { var c = this as Component; if (c != null && c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool Dead(Object o) => (object)o == null || o.m_Destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null || o is Object) && this == (Object)o;
        public override int GetHashCode() => m_Id;

        public static Object Instantiate(Object original) => Clone(original, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, t => { t.position = position; t.rotation = rotation; });
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        static Object Clone(Object original, Action<Transform> place)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var comp = original as Component;
            var go = comp != null ? comp.gameObject : original as GameObject;
            if (go == null)
            {
                // An object that is neither a game object nor a component gets a shallow
                // member-wise copy in this stub, so its arrays, lists and class fields stay shared
                // with the original, while Unity copies its serialized data into the clone.
                var copy = (Object)original.MemberwiseClone();
                copy.m_Name = original.m_Name + "(Clone)";
                copy.m_Id = ++s_NextId;
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(go, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component src) Cloner.CopyFields(src, (Component)pair.Value, map);
            var t = clone.transform;
            t.m_LocalPosition = go.transform.position;
            t.m_LocalRotation = go.transform.rotation;
            t.m_LocalScale = go.transform.localScale;
            clone.m_Name = go.name + "(Clone)";
            place?.Invoke(t);
            Engine.EnterScene(clone);
            return comp != null ? (Object)map[comp] : clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, false) { m_ActiveSelf = src.m_ActiveSelf, tag = src.tag, layer = src.layer };
            map[src] = g;
            var st = src.transform;
            var t = g.transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (var c in src.m_Components)
                if (!(c is Transform)) map[c] = g.AddComponentRaw(c.GetType());
            foreach (var child in st.m_Children.ToArray()) CloneTree(child.gameObject, t, map);
            return g;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj)) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            var g = obj as GameObject ?? (obj as Component)?.m_GameObject;
            if (g != null && !g.m_InScene) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            Engine.QueueDestroy(obj, t);
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var g in Engine.SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) list.Add(g);
                foreach (var c in g.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
            }
            return list.ToArray();
        }
    }
}

namespace UnityEngine
{
    // Copies the serializable field values of a component to its clone, remapping references into the cloned tree.
    internal static class Cloner
    {
        const System.Reflection.BindingFlags F = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
            | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, System.Reflection.FieldInfo[]> s_Fields = new Dictionary<Type, System.Reflection.FieldInfo[]>();

        static System.Reflection.FieldInfo[] Fields(Type t)
        {
            System.Reflection.FieldInfo[] r;
            if (s_Fields.TryGetValue(t, out r)) return r;
            var list = new List<System.Reflection.FieldInfo>();
            // Private and protected fields are copied in this stub even without SerializeField,
            // while Unity copies only public fields and fields marked SerializeField, so other
            // private fields of a Unity clone keep their initial values.
            for (var b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component) && b != typeof(Object) && b != typeof(object); b = b.BaseType)
                list.AddRange(b.GetFields(F).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType)));
            return s_Fields[t] = list.ToArray();
        }

        // Unity's rule: values, strings, engine objects, arrays/lists of them and [Serializable] classes.
        static bool Serializable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
            || t.IsClass && !t.IsGenericType && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
               && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        internal static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Transform) return;
            if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, 0));
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            // A null string, array, list or Serializable-class value stays null in this stub's
            // clone, while Unity's serializer turns it into an empty string, an empty collection
            // or a new instance.
            if (v == null) return null;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            var t = v.GetType();
            if (v is string || t.IsValueType) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is System.Collections.IList l)
            {
                var r = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var e in l) r.Add(Copy(e, map, depth + 1));
                return r;
            }
            var o = t.GetConstructor(F & ~System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (var b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (var f in b.GetFields(F)) if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType)) f.SetValue(o, Copy(f.GetValue(v), map, depth + 1));
            return o;
        }
    }
}
