// Stand-in only (not DOTween's own classes): the tweeners behind DOTween.To and the shortcuts —
// a value moved between a start and an end through a getter and a setter, a transform moved along
// a path, and a relative (blendable) local move.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class Lerps
    {
        internal static float Float(float a, float b, float t) { return a + (b - a) * t; }

        internal static int Int(int a, int b, float t) { return (int)Math.Round(a + (b - a) * (double)t); }

        internal static Vector3 Vector3(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        internal static Color Color(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> m_Getter;
        readonly DOSetter<T> m_Setter;
        readonly T m_End;
        readonly Func<T, T, float, T> m_Lerp;
        T m_Start;

        internal ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            m_Target = target;
            m_Getter = getter;
            m_Setter = setter;
            m_End = endValue;
            m_Duration = duration;
            m_Lerp = lerp;
        }

        internal override void Startup() { m_Start = m_Getter(); }

        internal override void ApplyAt(float position, bool atEnd)
        {
            m_Setter(atEnd ? m_End : m_Lerp(m_Start, m_End, Ease(position)));
        }

        internal override void SetToStart() { m_Setter(m_Start); }
    }

    /// <summary>Moves a transform's position along the line through its position at the start and
    /// the waypoints, at an even speed.</summary>
    internal sealed class PathTweener : Tweener
    {
        readonly Transform m_Transform;
        readonly Vector3[] m_Waypoints;
        Vector3[] m_Points;
        float[] m_Distances;

        internal PathTweener(Transform target, Vector3[] waypoints, float duration)
        {
            m_Target = target;
            m_Transform = target;
            m_Waypoints = waypoints ?? new Vector3[0];
            m_Duration = duration;
        }

        internal override void Startup()
        {
            m_Points = new Vector3[m_Waypoints.Length + 1];
            m_Points[0] = m_Transform.position;
            Array.Copy(m_Waypoints, 0, m_Points, 1, m_Waypoints.Length);
            m_Distances = new float[m_Points.Length];
            for (int i = 1; i < m_Points.Length; i++)
                m_Distances[i] = m_Distances[i - 1] + UnityEngine.Vector3.Distance(m_Points[i - 1], m_Points[i]);
        }

        internal override void ApplyAt(float position, bool atEnd)
        {
            float f = atEnd ? 1f : Mathf.Clamp01(Ease(position));
            m_Transform.position = PointAt(f);
        }

        Vector3 PointAt(float fraction)
        {
            int last = m_Points.Length - 1;
            float total = m_Distances[last];
            if (last == 0 || total <= 0) return m_Points[last];
            float d = fraction * total;
            for (int i = 1; i <= last; i++)
            {
                if (d > m_Distances[i] && i < last) continue;
                float span = m_Distances[i] - m_Distances[i - 1];
                float t = span <= 0 ? 1f : Mathf.Clamp01((d - m_Distances[i - 1]) / span);
                return Lerps.Vector3(m_Points[i - 1], m_Points[i], t);
            }
            return m_Points[last];
        }

        internal override void SetToStart() { m_Transform.position = m_Points[0]; }
    }

    /// <summary>Adds its share of a local offset each frame, so several such moves add up.</summary>
    internal sealed class BlendableMoveTweener : Tweener
    {
        readonly Transform m_Transform;
        readonly Vector3 m_By;
        Vector3 m_Applied;

        internal BlendableMoveTweener(Transform target, Vector3 by, float duration)
        {
            m_Target = target;
            m_Transform = target;
            m_By = by;
            m_Duration = duration;
        }

        internal override void Startup() { m_Applied = Vector3.zero; }

        internal override void ApplyAt(float position, bool atEnd)
        {
            var want = atEnd ? m_By : m_By * Ease(position);
            m_Transform.localPosition = m_Transform.localPosition + (want - m_Applied);
            m_Applied = want;
        }

        internal override void SetToStart()
        {
            m_Transform.localPosition = m_Transform.localPosition - m_Applied;
            m_Applied = Vector3.zero;
        }
    }
}
