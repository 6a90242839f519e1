// Stand-in for UnityEngine.Animator (engine not available here): keeps its parameters, plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, int> ints;

        public void SetInteger(string name, int value)
        {
            if (ints == null) ints = new Dictionary<string, int>();
            ints[name] = value;
        }

        // The host's screen text: the int parameters set so far.
        public override string Describe()
        {
            if (ints == null) return null;
            var s = new System.Text.StringBuilder("Animator");
            foreach (var kv in ints) s.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
            return s.ToString();
        }

        public int GetInteger(string name)
        {
            int v;
            return ints != null && ints.TryGetValue(name, out v) ? v : 0;
        }
    }
}
