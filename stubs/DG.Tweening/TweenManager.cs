// Stand-in only (not a DOTween API): the list of live tweens, stepped once a frame on
// Engine.Tick with Time.deltaTime and emptied on Engine.ResetHooks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.Tick += Update;
            Engine.ResetHooks += Reset;
        }

        internal static void Add(Tween t) { s_Tweens.Add(t); }

        internal static void Remove(Tween t) { s_Tweens.Remove(t); }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in s_Tweens.ToArray())
            {
                if (t.m_Killed || !t.m_Playing || t.m_Sequence != null) continue;
                try { t.Step(dt); }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    t.m_Killed = true;
                    s_Tweens.Remove(t);
                }
            }
        }

        internal static int KillByTarget(object target, bool complete)
        {
            int count = 0;
            foreach (var t in s_Tweens.ToArray())
            {
                if (t.m_Killed || !ReferenceEquals(t.m_Target, target)) continue;
                t.DoKill(complete);
                count++;
            }
            return count;
        }

        static void Reset()
        {
            foreach (var t in s_Tweens) t.m_Killed = true;
            s_Tweens.Clear();
            DOTween.defaultAutoPlay = AutoPlay.All;
        }
    }
}
