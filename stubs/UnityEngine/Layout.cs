// Stand-in for Unity's scene and prefab files (engine not available here): builds object trees from .layout text.
// A line: path [-inactive] [layer=N] [#Tag] [pos=x,y,z] [rot=x,y,z] [scale=x,y,z] [: Comp Comp(field=value, ...) ...]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    internal static class Layout
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // Builds the trees (not in the scene yet). For a prefab, the first root takes the asset's name and is
        // handed to onRoot before field values are set, so values may refer to the prefab itself.
        internal static List<GameObject> Build(string file, string prefabName, Action<GameObject> onRoot)
        {
            var objs = new Dictionary<string, GameObject>();
            var roots = new List<GameObject>();
            var fields = new List<Tuple<Component, string, string, string>>();
            var claimed = new HashSet<Component>();
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                string where = Path.GetFileName(file) + ":" + (n + 1);
                try { ParseLine(line, objs, roots, fields, claimed, where); }
                catch (Exception e) when (!(e is FormatException)) { throw new FormatException(where + ": " + e.Message, e); }
            }
            if (prefabName != null && roots.Count > 0)
            {
                roots[0].name = prefabName;
                onRoot?.Invoke(roots[0]);
            }
            foreach (var f in fields)
            {
                try { SetMember(f.Item1, f.Item2, f.Item3, objs); }
                catch (Exception e) { throw new FormatException(f.Item4 + ": " + f.Item1.GetType().Name + "." + f.Item2 + ": " + e.Message, e); }
            }
            return roots;
        }

        static void ParseLine(string line, Dictionary<string, GameObject> objs, List<GameObject> roots,
            List<Tuple<Component, string, string, string>> fields, HashSet<Component> claimed, string where)
        {
            int colon = line.IndexOf(':');
            string head = colon < 0 ? line : line.Substring(0, colon);
            var tokens = Split(head.Trim(), c => char.IsWhiteSpace(c));
            string path = Unquote(tokens[0]);
            int slash = path.LastIndexOf('/');
            var g = new GameObject(path.Substring(slash + 1), false);
            if (slash >= 0)
            {
                GameObject parent;
                if (!objs.TryGetValue(path.Substring(0, slash), out parent)) throw new FormatException(where + ": parent of " + path + " is not defined above");
                g.transform.m_Parent = parent.transform;
                parent.transform.m_Children.Add(g.transform);
            }
            else roots.Add(g);
            objs[path] = g;
            foreach (var t in tokens.Skip(1))
            {
                if (t == "-inactive") g.m_ActiveSelf = false;
                else if (t.StartsWith("#")) g.tag = t.Substring(1);
                else if (t.StartsWith("layer=")) g.layer = int.Parse(t.Substring(6), Inv);
                else if (t.StartsWith("pos=")) g.transform.m_LocalPosition = (Vector3)Parse(t.Substring(4), typeof(Vector3), objs);
                else if (t.StartsWith("rot=")) g.transform.m_LocalRotation = (Quaternion)Parse(t.Substring(4), typeof(Quaternion), objs);
                else if (t.StartsWith("scale=")) g.transform.m_LocalScale = (Vector3)Parse(t.Substring(6), typeof(Vector3), objs);
                else throw new FormatException(where + ": unknown flag " + t);
            }
            if (colon < 0) return;
            string rest = line.Substring(colon + 1);
            int i = 0;
            while (true)
            {
                while (i < rest.Length && char.IsWhiteSpace(rest[i])) i++;
                if (i >= rest.Length) break;
                int start = i;
                while (i < rest.Length && (char.IsLetterOrDigit(rest[i]) || rest[i] == '_' || rest[i] == '.')) i++;
                string typeName = rest.Substring(start, i - start);
                if (typeName.Length == 0) throw new FormatException(where + ": bad component list at '" + rest.Substring(start) + "'");
                string args = null;
                while (i < rest.Length && rest[i] == ' ') i++;
                if (i < rest.Length && rest[i] == '(')
                {
                    int end = Closing(rest, i);
                    args = rest.Substring(i + 1, end - i - 1);
                    i = end + 1;
                }
                var type = Types.Find(typeName, t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
                if (type == null) throw new FormatException(where + ": unknown component " + typeName);
                Component comp = g.m_Components.FirstOrDefault(c => c.GetType() == type && !claimed.Contains(c) && !(c is Transform && type != typeof(Transform)))
                    ?? g.AddComponent(type);
                claimed.Add(comp);
                if (args == null) continue;
                foreach (var a in SplitFields(args))
                {
                    int eq = a.IndexOf('=');
                    if (eq < 0) throw new FormatException(where + ": expected field=value in " + typeName + ": " + a);
                    fields.Add(Tuple.Create(comp, a.Substring(0, eq).Trim(), a.Substring(eq + 1).Trim(), where));
                }
            }
        }

        static void SetMember(Component c, string name, string raw, Dictionary<string, GameObject> objs)
        {
            for (var t = c.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(c, Parse(raw, f.FieldType, objs)); return; }
                var p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(c, Parse(raw, p.PropertyType, objs)); return; }
            }
            throw new FormatException("no such field");
        }

        internal static object Parse(string raw, Type type, Dictionary<string, GameObject> objs)
        {
            raw = raw.Trim();
            if (raw == "null") return null;
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = raw.Length == 0 ? new List<string>() : Split(raw, c => c == '|');
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (var s in items) list.Add(Parse(s, et, objs));
                if (!type.IsArray) return list;
                var arr = Array.CreateInstance(et, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (type == typeof(string)) return Unquote(raw);
            if (type == typeof(bool)) return raw == "1" || bool.Parse(raw);
            if (type.IsEnum) return Enum.Parse(type, raw, true);
            if (type == typeof(char)) return Unquote(raw)[0];
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(raw.TrimEnd('f', 'F'), type, Inv);
            if (typeof(Object).IsAssignableFrom(type)) return Reference(Unquote(raw), type, objs);
            var floats = raw.Split(',').Select(s => float.Parse(s.Trim().TrimEnd('f', 'F'), Inv)).ToArray();
            if (type == typeof(Quaternion) && floats.Length == 3) return Quaternion.Euler(floats[0], floats[1], floats[2]);
            var ctor = type.GetConstructors().FirstOrDefault(k => k.GetParameters().Length == floats.Length && k.GetParameters().All(p => p.ParameterType == typeof(float)));
            if (ctor != null) return ctor.Invoke(floats.Cast<object>().ToArray());
            var conv = type.GetMethods(BindingFlags.Static | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType == typeof(int));
            if (conv != null && floats.Length == 1) return conv.Invoke(null, new object[] { (int)floats[0] });
            throw new FormatException("cannot read '" + raw + "' as " + type.Name);
        }

        // @path: an object of this layout (or of the scene); otherwise a Resources path.
        static object Reference(string raw, Type type, Dictionary<string, GameObject> objs)
        {
            if (!raw.StartsWith("@"))
            {
                var o = Resources.Load(raw, type == typeof(Object) ? typeof(GameObject) : type);
                if (o == null) throw new FormatException("resource not found: " + raw);
                return o;
            }
            string path = raw.Substring(1);
            GameObject g;
            if (!objs.TryGetValue(path, out g)) g = Engine.FindPath(path);
            if (g == null) throw new FormatException("no object " + path);
            if (type == typeof(GameObject) || type == typeof(Object)) return g;
            var c = g.GetComponent(type);
            if (c == null) throw new FormatException(path + " has no " + type.Name);
            return c;
        }

        static int Closing(string s, int open)
        {
            int depth = 0;
            bool quote = false;
            for (int i = open; i < s.Length; i++)
            {
                if (s[i] == '\\' && quote) { i++; continue; }
                if (s[i] == '"') quote = !quote;
                else if (!quote && s[i] == '(') depth++;
                else if (!quote && s[i] == ')' && --depth == 0) return i;
            }
            throw new FormatException("missing )");
        }

        // Splits at separators outside quotes and parentheses.
        static List<string> Split(string s, Func<char, bool> sep)
        {
            var parts = new List<string>();
            var cur = new StringBuilder();
            bool quote = false;
            int depth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (quote && ch == '\\' && i + 1 < s.Length) { cur.Append(ch).Append(s[++i]); continue; }
                if (ch == '"') quote = !quote;
                else if (!quote && ch == '(') depth++;
                else if (!quote && ch == ')') depth--;
                if (!quote && depth == 0 && sep(ch))
                {
                    if (cur.Length > 0 || !char.IsWhiteSpace(ch)) parts.Add(cur.ToString().Trim());
                    cur.Clear();
                    continue;
                }
                cur.Append(ch);
            }
            if (cur.Length > 0 || parts.Count > 0 && !char.IsWhiteSpace(s[s.Length - 1])) parts.Add(cur.ToString().Trim());
            return parts;
        }

        // Fields are split at commas that start a new "name=" (values such as 1,2,3 keep their commas).
        static IEnumerable<string> SplitFields(string args)
        {
            var pieces = Split(args, c => c == ',');
            var result = new List<string>();
            foreach (var p in pieces)
            {
                if (result.Count > 0 && !Regex.IsMatch(p, @"^[A-Za-z_][A-Za-z0-9_]*\s*=")) result[result.Count - 1] += "," + p;
                else if (p.Length > 0) result.Add(p);
            }
            return result;
        }

        static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"') return s;
            var sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length - 1)
                {
                    char e = s[++i];
                    sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }

    // Finds types by simple name in loaded assemblies (the game's in the global namespace first).
    internal static class Types
    {
        static readonly Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();
        static bool s_LoadedAll;

        internal static Type Find(string name, Func<Type, bool> filter)
        {
            Type t;
            if (s_Cache.TryGetValue(name, out t) && t != null && filter(t)) return t;
            t = Search(name, filter);
            if (t == null && !s_LoadedAll)
            {
                s_LoadedAll = true;
                foreach (var f in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    string an = Path.GetFileNameWithoutExtension(f);
                    if (an.StartsWith("System") || an.StartsWith("Microsoft") || an.StartsWith("xunit")) continue;
                    try { Assembly.Load(new AssemblyName(an)); } catch { }
                }
                t = Search(name, filter);
            }
            if (t != null) s_Cache[name] = t;
            return t;
        }

        static Type Search(string name, Func<Type, bool> filter)
        {
            var found = new List<Type>();
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                found.AddRange(types.Where(x => (x.Name == name || x.FullName == name) && !x.IsNested && filter(x)));
            }
            return found.OrderBy(x => x.Namespace == null ? 0 : x.Namespace.StartsWith("UnityEngine") ? 1 : 2).FirstOrDefault();
        }
    }
}
