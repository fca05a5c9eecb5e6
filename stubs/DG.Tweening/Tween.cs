// Stand-in for DOTween's tween types: Tween, Tweener and Sequence. A tween waits out its delay,
// then moves its value from the start (read when it starts) to the end over its duration, eased by
// its AnimationCurve (DOTween's default OutQuad without one), repeats for its loops (-1 = for
// ever), then sets the end value, runs OnComplete and is killed (OnKill). A Sequence plays its
// appended tweens one after another and rewinds them for each new loop. Tweens advance once a
// frame by Time.deltaTime on Engine.Tick; a tween whose target object was destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal AnimationCurve m_EaseCurve;
        internal TweenCallback m_OnStart, m_OnUpdate, m_OnComplete, m_OnKill;
        internal bool m_Playing;
        internal bool m_Killed;
        internal bool m_Complete;
        internal bool m_StartupDone;
        internal bool m_StartCalled;
        internal Sequence m_Sequence;
        internal float m_Elapsed;
        int m_Loop = -1;

        internal Tween()
        {
            m_Playing = DOTween.defaultAutoPlay == AutoPlay.All;
            TweenManager.Add(this);
        }

        /// <summary>Delay plus every loop; infinite for endless loops.</summary>
        internal float FullDuration { get { return m_Loops < 0 ? float.PositiveInfinity : m_Delay + m_Duration * m_Loops; } }

        /// <summary>Reads the start value(s) the first time the tween starts.</summary>
        internal abstract void Startup();

        /// <summary>Sets the value for a position within one loop; atEnd sets the end value.</summary>
        internal abstract void ApplyAt(float position, bool atEnd);

        /// <summary>Puts the value back to the start (a sequence does this for each new loop).</summary>
        internal abstract void SetToStart();

        internal virtual void OnNewLoop() { }

        internal virtual bool TargetGone()
        {
            var o = m_Target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && !o;
        }

        internal float Ease(float position)
        {
            if (m_Duration <= 0) return 1f;
            float t = position / m_Duration;
            if (m_EaseCurve == null) return 1f - (1f - t) * (1f - t);
            var keys = m_EaseCurve.keys;
            float length = keys != null && keys.Length > 0 ? keys[keys.Length - 1].time : 1f;
            return m_EaseCurve.Evaluate(t * length);
        }

        /// <summary>One frame of a tween that plays on its own.</summary>
        internal void Step(float deltaTime)
        {
            if (TargetGone())
            {
                DoKill(false);
                return;
            }
            Goto(m_Elapsed + deltaTime);
        }

        /// <summary>Moves the tween to the given time since it began (its delay included).</summary>
        internal void Goto(float time)
        {
            if (m_Killed) return;
            m_Elapsed = time;
            if (time < m_Delay) return;
            if (!m_StartupDone)
            {
                m_StartupDone = true;
                Startup();
            }
            if (!m_StartCalled)
            {
                m_StartCalled = true;
                Call(m_OnStart);
                if (m_Killed) return;
            }
            float inner = time - m_Delay;
            int loop;
            float position;
            bool done = false;
            if (m_Duration <= 0)
            {
                loop = 0;
                position = 0;
                done = m_Loops >= 0;
            }
            else
            {
                loop = (int)Math.Floor(inner / m_Duration);
                position = inner - loop * m_Duration;
                if (m_Loops >= 0 && loop >= m_Loops)
                {
                    loop = m_Loops - 1;
                    position = m_Duration;
                    done = true;
                }
            }
            if (loop != m_Loop)
            {
                if (m_Loop >= 0) OnNewLoop();
                m_Loop = loop;
            }
            ApplyAt(position, done || m_Duration <= 0);
            if (m_Killed) return;
            Call(m_OnUpdate);
            if (m_Killed || !done || m_Complete) return;
            m_Complete = true;
            Call(m_OnComplete);
            if (m_Sequence == null) DoKill(false);
        }

        /// <summary>Back to the state before it started (a part of a looping sequence).</summary>
        internal void Rewind()
        {
            if (m_StartupDone) SetToStart();
            m_Complete = false;
            m_Loop = -1;
            m_Elapsed = 0;
        }

        internal void DoKill(bool complete)
        {
            if (m_Killed) return;
            if (complete && !m_Complete)
            {
                if (m_Loops >= 0) Goto(FullDuration);
                else
                {
                    Goto(Math.Max(m_Elapsed, m_Delay));
                    if (m_Killed) return;
                    ApplyAt(m_Duration, true);
                    m_Complete = true;
                    Call(m_OnComplete);
                }
                if (m_Killed) return;
            }
            m_Killed = true;
            m_Playing = false;
            TweenManager.Remove(this);
            OnKilled();
            Call(m_OnKill);
        }

        internal virtual void OnKilled() { }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Engine.LogException(e); }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    public sealed class Sequence : Tween
    {
        struct Part
        {
            public float At;
            public Tween Tween;
        }

        readonly List<Part> m_Parts = new List<Part>();

        internal Sequence() { }

        internal void AddPart(Tween t)
        {
            if (t == null || t.m_Killed || t.m_Sequence != null) return;
            t.m_Sequence = this;
            t.m_Playing = false;
            TweenManager.Remove(t);
            m_Parts.Add(new Part { At = m_Duration, Tween = t });
            m_Duration += Length(t);
        }

        /// <summary>A part that loops for ever counts one loop here.</summary>
        static float Length(Tween t)
        {
            var length = t.FullDuration;
            return float.IsInfinity(length) ? t.m_Delay + t.m_Duration : length;
        }

        internal override void Startup() { }

        internal override void ApplyAt(float position, bool atEnd)
        {
            foreach (var part in m_Parts.ToArray())
            {
                var t = part.Tween;
                if (t.m_Killed || t.m_Complete) continue;
                float local = position - part.At;
                if (local < 0 && !atEnd) continue;
                t.Goto(atEnd ? Length(t) : Math.Min(local, Length(t)));
                if (m_Killed) return;
            }
        }

        internal override void SetToStart()
        {
            for (int i = m_Parts.Count - 1; i >= 0; i--) m_Parts[i].Tween.Rewind();
        }

        internal override void OnNewLoop() { SetToStart(); }

        internal override bool TargetGone()
        {
            if (base.TargetGone()) return true;
            foreach (var part in m_Parts)
                if (!part.Tween.m_Killed && part.Tween.TargetGone()) return true;
            return false;
        }

        internal override void OnKilled()
        {
            foreach (var part in m_Parts) part.Tween.m_Killed = true;
        }
    }
}
