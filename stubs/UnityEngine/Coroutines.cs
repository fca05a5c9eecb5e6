// Stand-in for Unity's coroutine types: Coroutine, the yield instructions and AsyncOperation.
// The player loop (Engine) steps them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal bool m_Done;
        internal int m_LastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// The loop has no fixed-update step, so a coroutine yielding this resumes on the next frame,
    /// as after yield null; Unity resumes it after FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_IsDone = () => true;
        internal Func<float> m_Progress;
        bool m_AllowSceneActivation = true;
        internal Action<bool> m_OnAllowChanged;

        public bool isDone { get { return m_IsDone(); } }

        public float progress { get { return m_Progress != null ? m_Progress() : (isDone ? 1f : 0f); } }

        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set
            {
                m_AllowSceneActivation = value;
                if (m_OnAllowChanged != null) m_OnAllowChanged(value);
            }
        }
    }
}
