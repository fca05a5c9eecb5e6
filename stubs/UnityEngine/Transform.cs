// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy (parent, children, Find,
// sibling index) and positions kept as values (world = parent world + parent scale * local;
// rotations are kept, not applied). Every GameObject of the stand-in carries a RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalScale = Vector3.one;
        Quaternion m_LocalRotation = Quaternion.identity;

        public Transform parent
        {
            get { return IsAlive(m_Parent) ? m_Parent : null; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parent != null) t = t.parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (var t = p; t != null; t = t.parent)
                if (t == this) throw new InvalidOperationException("Cannot make a transform its own ancestor");
            var world = position;
            var before = gameObject.SelfAndDescendants().Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
                if (!gameObject.IsAsset) gameObject.SetSceneRecursive(p.root.gameObject.m_Scene);
            }
            else if (gameObject.m_Scene == null && !gameObject.IsAsset)
                gameObject.SetSceneRecursive(SceneManagement.SceneManager.ActiveSceneName);
            if (worldPositionStays) position = world;
            Engine.ActivityChanged(before);
        }

        /// <summary>Parent link used while cloning: no messages, no position change.</summary>
        internal void AttachTo(Transform p)
        {
            m_Parent = p;
            p.m_Children.Add(this);
        }

        public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        // ---- values ----

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Vector3 position
        {
            get
            {
                if (parent == null) return m_LocalPosition;
                return parent.position + Vector3.Scale(parent.lossyScale, m_LocalPosition);
            }
            set
            {
                if (parent == null) { m_LocalPosition = value; return; }
                var s = parent.lossyScale;
                var d = value - parent.position;
                m_LocalPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 lossyScale { get { return parent == null ? m_LocalScale : Vector3.Scale(parent.lossyScale, m_LocalScale); } }

        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

        public Quaternion rotation
        {
            get { return parent == null ? m_LocalRotation : parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public void Rotate(Vector3 eulers, float angle, Space relativeTo) { localEulerAngles = localEulerAngles + eulers * angle; }    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }

        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            var p = position;
            var s = lossyScale;
            corners[0] = p + new Vector3(r.xMin * s.x, r.yMin * s.y, 0);
            corners[1] = p + new Vector3(r.xMin * s.x, r.yMax * s.y, 0);
            corners[2] = p + new Vector3(r.xMax * s.x, r.yMax * s.y, 0);
            corners[3] = p + new Vector3(r.xMax * s.x, r.yMin * s.y, 0);
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            if (rect == null) return false;
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            return screenPoint.x >= corners[0].x && screenPoint.x <= corners[2].x && screenPoint.y >= corners[0].y && screenPoint.y <= corners[2].y;
        }
    }
}
