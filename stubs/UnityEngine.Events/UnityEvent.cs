// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with run-time listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
        /// <summary>
        /// GetListenerCount here counts the listeners added by AddListener, unlike Unity, where it
        /// counts only the persistent listeners set in the editor.
        /// </summary>
        public abstract int GetListenerCount();
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public override void RemoveAllListeners() { m_Calls.Clear(); }
        public override int GetListenerCount() { return m_Calls.Count; }

        public void Invoke()
        {
            foreach (var call in m_Calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public override void RemoveAllListeners() { m_Calls.Clear(); }
        public override int GetListenerCount() { return m_Calls.Count; }

        public void Invoke(T0 arg0)
        {
            foreach (var call in m_Calls.ToArray()) call(arg0);
        }
    }
}
