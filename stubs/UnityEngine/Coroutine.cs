// Stand-in for UnityEngine.Coroutine and the yield instructions (engine not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>
    /// Unity's Coroutine wraps a native handle. This one keeps its own run state: the stack of
    /// nested enumerators, when to resume and what it waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_MinFrame;
        internal double m_ResumeAt;
        internal Coroutine m_WaitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
