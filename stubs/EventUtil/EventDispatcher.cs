// Stand-in for the maker's small event library EventUtil: a static, string-keyed, synchronous
// event bus. A trigger calls the listeners of that name whose signature matches its arguments,
// in the order they were added; listeners are removed by delegate equality.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EventUtil
{
    public static class EventDispatcher
    {
        static readonly Dictionary<string, List<Delegate>> s_Listeners = new Dictionary<string, List<Delegate>>();

        static void Add(string eventType, Delegate handler)
        {
            if (handler == null) return;
            List<Delegate> list;
            if (!s_Listeners.TryGetValue(eventType, out list)) s_Listeners[eventType] = list = new List<Delegate>();
            list.Add(handler);
        }

        static void Remove(string eventType, Delegate handler)
        {
            List<Delegate> list;
            if (handler == null || !s_Listeners.TryGetValue(eventType, out list)) return;
            int i = list.FindIndex(d => d.Equals(handler));
            if (i >= 0) list.RemoveAt(i);
        }

        static IEnumerable<T> Listeners<T>(string eventType) where T : class
        {
            List<Delegate> list;
            if (!s_Listeners.TryGetValue(eventType, out list)) return new T[0];
            return list.ToArray().OfType<T>();
        }

        public static void AddEventListener(string eventType, Action handler) { Add(eventType, handler); }
        public static void AddEventListener<T>(string eventType, Action<T> handler) { Add(eventType, handler); }
        public static void AddEventListener<T1, T2>(string eventType, Action<T1, T2> handler) { Add(eventType, handler); }
        public static void AddEventListener<T1, T2, T3, T4>(string eventType, Action<T1, T2, T3, T4> handler) { Add(eventType, handler); }

        public static void RemoveEventListener(string eventType, Action handler) { Remove(eventType, handler); }
        public static void RemoveEventListener<T>(string eventType, Action<T> handler) { Remove(eventType, handler); }
        public static void RemoveEventListener<T1, T2>(string eventType, Action<T1, T2> handler) { Remove(eventType, handler); }
        public static void RemoveEventListener<T1, T2, T3, T4>(string eventType, Action<T1, T2, T3, T4> handler) { Remove(eventType, handler); }

        public static void TriggerEvent(string eventType)
        {
            foreach (var h in Listeners<Action>(eventType)) h();
        }

        public static void TriggerEvent<T>(string eventType, T arg)
        {
            foreach (var h in Listeners<Action<T>>(eventType)) h(arg);
        }

        public static void TriggerEvent<T1, T2>(string eventType, T1 arg1, T2 arg2)
        {
            foreach (var h in Listeners<Action<T1, T2>>(eventType)) h(arg1, arg2);
        }

        public static void TriggerEvent<T1, T2, T3, T4>(string eventType, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            foreach (var h in Listeners<Action<T1, T2, T3, T4>>(eventType)) h(arg1, arg2, arg3, arg4);
        }

        /// <summary>Stand-in only: drops every listener (a new process).</summary>
        public static void Clear() { s_Listeners.Clear(); }
    }
}
