// Stand-in only (not a Unity API): what a native SDK answers reaches Unity's main thread later,
// on a following frame. The SDK stand-ins post those answers here; they run at the next
// Engine.Tick, in the order posted. Reset drops what is still waiting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class NativeCallbacks
    {
        static List<Action> s_Waiting = new List<Action>();

        static NativeCallbacks()
        {
            Engine.Tick += Run;
            Engine.ResetHooks += () => s_Waiting.Clear();
        }

        internal static void Post(Action action)
        {
            s_Waiting.Add(action);
        }

        static void Run()
        {
            if (s_Waiting.Count == 0) return;
            var now = s_Waiting;
            s_Waiting = new List<Action>();
            foreach (var action in now)
            {
                try { action(); }
                catch (Exception e) { Engine.LogException(e); }
            }
        }
    }
}
