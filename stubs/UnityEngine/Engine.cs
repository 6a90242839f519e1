// Stand-in for the Unity player loop (engine not available here): the host drives frames and reads the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> SoundsPlayed = new List<string>();
        public static bool Verbose;
        public static bool QuitRequested;
        // Invoked each frame after Update (tweens advance here).
        public static event Action OnFrame;
        // Invoked by Reset so other stand-ins can drop their static state.
        public static event Action ResetHooks;

        static string s_Root;
        // Folder holding Assets/ (found above the working folder or the program's folder unless set).
        public static string ProjectRoot
        {
            get { return s_Root ?? (s_Root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory()); }
            set { s_Root = value; }
        }
        static string FindRoot(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return d.FullName;
            return null;
        }

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Live = new List<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> s_TimedDestroys = new List<KeyValuePair<Object, double>>();

        class Invocation { public MonoBehaviour owner; public string method; public double at, repeat; }

        public static void Reset()
        {
            // Reset only flags every object and component as destroyed, so OnDisable and OnDestroy
            // never run; Unity sends both when it tears down a scene's objects.
            foreach (var g in s_Objects) Kill(g);
            Resources.Clear();
            s_Objects.Clear(); s_Live.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
            s_DestroyQueue.Clear(); s_TimedDestroys.Clear();
            Input.Reset();
            Time.Reset();
            Errors.Clear(); SoundsPlayed.Clear();
            QuitRequested = false;
            ResetHooks?.Invoke();
        }

        internal static void Kill(GameObject g)
        {
            g.m_Destroyed = true;
            foreach (var c in g.m_Components) c.m_Destroyed = true;
        }

        // Builds scene objects from a .layout file (path absolute, or relative to ProjectRoot or Assets/).
        public static GameObject[] LoadLayout(string file)
        {
            string found = new[] { file, Path.Combine(ProjectRoot, file), Path.Combine(ProjectRoot, "Assets", file) }
                .SelectMany(f => new[] { f, f + ".layout" }).FirstOrDefault(File.Exists);
            if (found == null) throw new FileNotFoundException("Layout not found: " + file);
            var roots = Layout.Build(found, null, null);
            EnterScene(roots);
            return roots.ToArray();
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n; i++) Step();
        }

        // One frame: Start, Update, Invoke, coroutines, OnFrame, LateUpdate, OnWillRenderObject, destruction.
        public static void Step()
        {
            Time.Advance();
            Input.NewFrame();
            var snap = s_Live.ToArray();
            foreach (var c in snap) if (Runnable(c) && !c.m_Started) { c.m_Started = true; Call(c, "Start", null); }
            foreach (var c in snap) if (c.m_Started && Runnable(c)) Call(c, "Update", null);
            RunInvokes();
            ResumeCoroutines();
            try { OnFrame?.Invoke(); } catch (Exception e) { LogException(e); }
            foreach (var c in snap) if (c.m_Started && Runnable(c)) Call(c, "LateUpdate", null);
            Camera cam = null; bool camLooked = false;
            foreach (var c in snap)
            {
                if (!Runnable(c) || Messages.Find(c.GetType(), "OnWillRenderObject") == null) continue;
                if (!camLooked) { cam = Camera.main; camLooked = true; }
                var r = c.m_GameObject.GetComponent<Renderer>();
                // Only Camera.main is asked, by the object's position alone, once per frame; Unity
                // sends OnWillRenderObject once for each camera whose view takes in the renderer's
                // bounds.
                if (cam != null && r != null && r.enabled && cam.InView(c.transform.position)) Call(c, "OnWillRenderObject", null);
            }
            ProcessDestroys();
        }

        // The app goes to the background (true) or comes back (false).
        public static void ApplicationPause(bool paused)
        {
            foreach (var c in s_Live.ToArray())
                if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) Call(c, "OnApplicationPause", paused);
        }

        // What the Android side's UnityPlayer.UnitySendMessage does.
        public static void UnitySendMessage(string objectName, string method, string arg)
        {
            var g = GameObject.Find(objectName);
            if (g == null) Debug.LogError("UnitySendMessage: object " + objectName + " not found");
            else g.SendMessage(method, arg);
        }

        // The screen as text: shown UI, world objects with renderers, and the sounds since the last Show.
        public static string Show()
        {
            var sb = new StringBuilder();
            var world = new List<string>();
            foreach (var g in s_Objects.ToArray())
                if (!g.m_Destroyed && g.transform.m_Parent == null) ShowTree(g, g.name, sb, world);
            if (world.Count > 0) { sb.AppendLine("world:"); foreach (var w in world) sb.Append("  ").AppendLine(w); }
            GUI.Drawn.Clear();
            foreach (var c in s_Live.ToArray())
                if (Runnable(c) && Messages.Find(c.GetType(), "OnGUI") != null) Call(c, "OnGUI", null);
            foreach (var t in GUI.Drawn) sb.AppendLine("gui: " + t);
            if (SoundsPlayed.Count > 0) sb.AppendLine("sounds: " + string.Join(", ", SoundsPlayed));
            SoundsPlayed.Clear();
            return sb.ToString();
        }

        static void ShowTree(GameObject g, string path, StringBuilder sb, List<string> world)
        {
            if (!g.activeInHierarchy) return;
            var descs = new List<string>();
            Renderer rend = null;
            foreach (var c in g.m_Components)
            {
                if (c is Renderer r) { if (rend == null && r.enabled) rend = r; continue; }
                string d = Describe(c);
                if (d != null) descs.Add(d);
            }
            if (descs.Count > 0) sb.Append(path).Append("  ").AppendLine(string.Join("  ", descs));
            if (rend != null)
            {
                var p = g.transform.position;
                string d = Describe(rend);
                world.Add(path + "  (" + Num(p.x) + ", " + Num(p.y) + ", " + Num(p.z) + ")" + (d != null ? "  " + d : ""));
            }
            foreach (var t in g.transform.m_Children.ToArray()) ShowTree(t.gameObject, path + "/" + t.name, sb, world);
        }

        static string Describe(Component c)
        {
            try { return c.Describe(); } catch (Exception e) { return "<" + e.GetType().Name + ">"; }
        }

        static string Num(float v)
        {
            double r = Math.Round(v, 2);
            return (r == 0 ? 0 : r).ToString("0.##", CultureInfo.InvariantCulture);
        }

        // ---- objects in the scene ----

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var g in s_Objects.ToArray()) if (!g.m_Destroyed) yield return g;
        }

        // Puts built (not yet live) trees into the scene, then wakes them: Awake/OnEnable on active objects.
        internal static void EnterScene(params GameObject[] roots) => EnterScene((IList<GameObject>)roots);
        internal static void EnterScene(IList<GameObject> roots)
        {
            foreach (var r in roots) Mark(r);
            foreach (var r in roots) if (r.activeInHierarchy) Wake(r);
        }
        static void Mark(GameObject g)
        {
            if (g.m_InScene) return;
            g.m_InScene = true;
            s_Objects.Add(g);
            foreach (var t in g.transform.m_Children) Mark(t.gameObject);
        }

        internal static void Wake(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                WakeComponent(c);
            }
            foreach (var t in g.transform.m_Children.ToArray())
                if (t.gameObject.activeInHierarchy) Wake(t.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            if (c is Transform || c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
            if (!c.m_Awoken) { c.m_Awoken = true; s_Live.Add(c); Call(c, "Awake", null); }
            if (!c.m_OnEnabled && !c.m_Destroyed && IsEnabled(c) && c.m_GameObject.activeInHierarchy)
            {
                c.m_OnEnabled = true;
                Call(c, "OnEnable", null);
            }
        }

        internal static void Sleep(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
            {
                if (c.m_OnEnabled) { c.m_OnEnabled = false; Call(c, "OnDisable", null); }
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (var t in g.transform.m_Children.ToArray())
                if (t.gameObject.m_ActiveSelf) Sleep(t.gameObject);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (was == now) return;
            if (now) Wake(g); else Sleep(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.m_Awoken || b.m_Destroyed || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled && !b.m_OnEnabled) { b.m_OnEnabled = true; Call(b, "OnEnable", null); }
            else if (!b.m_Enabled && b.m_OnEnabled) { b.m_OnEnabled = false; Call(b, "OnDisable", null); }
        }

        static bool IsEnabled(Component c) => !(c is Behaviour b) || b.m_Enabled;
        static bool Runnable(Component c) => !c.m_Destroyed && IsEnabled(c) && c.m_GameObject.activeInHierarchy;

        internal static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var segs = name.Trim('/').Split('/');
            foreach (var g in s_Objects)
            {
                if (g.m_Destroyed || g.name != segs[segs.Length - 1] || !g.activeInHierarchy) continue;
                var t = g.transform.m_Parent;
                bool ok = true;
                for (int i = segs.Length - 2; i >= 0 && ok; i--)
                {
                    if (t == null || t.name != segs[i]) ok = false;
                    else t = t.m_Parent;
                }
                if (ok && (!rooted || t == null)) return g;
            }
            return null;
        }

        // A scene object by its full path, inactive ones included.
        internal static GameObject FindPath(string path)
        {
            var segs = path.Trim('/').Split(new[] { '/' }, 2);
            foreach (var g in s_Objects)
            {
                if (g.m_Destroyed || g.transform.m_Parent != null || g.name != segs[0]) continue;
                var t = segs.Length == 1 ? g.transform : g.transform.Find(segs[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // ---- messages ----

        internal static bool Call(object target, string method, object arg)
        {
            var m = Messages.Find(target.GetType(), method);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    var pt = ps[0].ParameterType;
                    args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                }
                var r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Any message that returns an IEnumerator is run as a coroutine here; Unity allows
                // that for Start, but Awake, Update and LateUpdate cannot be coroutines there.
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { LogException(e); }
            return true;
        }

        internal static void LogException(Exception e)
        {
            string s = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            Errors.Add(s);
            Console.Error.WriteLine(s);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.m_Done = true; break; }
                if (co.m_Done) break;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object y = top.Current;
                co.m_MinFrame = Time.frameCount + 1;
                co.m_ResumeAt = 0;
                co.m_WaitFor = null;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                if (y is WWW) return;   // a download ends in a later frame, as in Unity
                if (y is Coroutine c) { if (c.m_Done) continue; co.m_WaitFor = c; }
                else if (y is WaitForSeconds w) co.m_ResumeAt = Time.s_Time + w.m_Seconds;
                return;
            }
            // A coroutine waiting on this one goes on at once, as in Unity.
            foreach (var w in s_Coroutines.ToArray())
                if (w.m_WaitFor == co && !w.m_Done && !w.m_Owner.m_Destroyed && w.m_Owner.m_GameObject.activeInHierarchy)
                {
                    w.m_WaitFor = null;
                    Advance(w);
                }
        }

        static void ResumeCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done || Time.frameCount < co.m_MinFrame) continue;
                if (co.m_WaitFor != null && !co.m_WaitFor.m_Done) continue;
                if (Time.s_Time + 1e-6 < co.m_ResumeAt) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
                Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines)
                if (co.m_Owner == (object)owner)
                    co.m_Done = true;
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Invokes.Add(new Invocation { owner = owner, method = method, at = Time.s_Time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (var inv in s_Invokes.ToArray())
            {
                if (Time.s_Time + 1e-6 < inv.at || !s_Invokes.Contains(inv)) continue;
                if (inv.owner.m_Destroyed) { s_Invokes.Remove(inv); continue; }
                if (inv.repeat >= 0) inv.at += inv.repeat; else s_Invokes.Remove(inv);
                if (!Call(inv.owner, inv.method, null))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object o, float delay)
        {
            if (delay > 0) s_TimedDestroys.Add(new KeyValuePair<Object, double>(o, Time.s_Time + delay));
            else if (!s_DestroyQueue.Contains(o)) s_DestroyQueue.Add(o);
        }

        static void ProcessDestroys()
        {
            for (int i = s_TimedDestroys.Count - 1; i >= 0; i--)
                if (Time.s_Time + 1e-6 >= s_TimedDestroys[i].Value)
                {
                    QueueDestroy(s_TimedDestroys[i].Key, 0);
                    s_TimedDestroys.RemoveAt(i);
                }
            while (s_DestroyQueue.Count > 0)
            {
                var q = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (var o in q) DestroyNow(o);
            }
            s_Live.RemoveAll(c => c.m_Destroyed);
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject g)
            {
                DestroyTree(g);
                var p = g.transform.m_Parent;
                if (p != null) p.m_Children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c.m_GameObject == null) { c.m_Destroyed = true; return; }
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray()) DestroyComponent(c);
            foreach (var t in g.transform.m_Children.ToArray()) DestroyTree(t.gameObject);
            g.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c.m_OnEnabled) { c.m_OnEnabled = false; Call(c, "OnDisable", null); }
            if (c.m_Awoken) Call(c, "OnDestroy", null);
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb) { StopCoroutines(mb); CancelInvoke(mb, null); }
        }
    }

    // Finds Unity messages (any access, declared on the type or its bases up to the engine's own classes).
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> d;
            if (!s_Cache.TryGetValue(type, out d)) s_Cache[type] = d = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (d.TryGetValue(name, out m)) return m;
            for (var b = type; m == null && b != null && b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component) && b != typeof(Object) && b != typeof(object); b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return d[name] = m;
        }
    }
}
