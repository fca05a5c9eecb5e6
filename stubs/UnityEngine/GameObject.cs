// Stand-in for UnityEngine.GameObject: components, activity (activeSelf/activeInHierarchy with
// OnEnable/OnDisable), the scene it belongs to, SendMessage that reaches private methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_Live = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal string m_Scene;
        /// <summary>True for prefab assets that the host builds: not in a scene, no messages run.</summary>
        internal bool IsAsset;
        readonly RectTransform m_Transform;

        /// <summary>
        /// Any string is accepted here; Unity throws when a tag that is not defined in the project
        /// is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false)
        {
            AfterCreated();
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponentInternal(t, false);
            AfterCreated();
        }

        internal GameObject(string name, bool shell)
        {
            this.name = name;
            // Every object here carries a RectTransform, whereas a plain Unity GameObject gets a
            // Transform, so GetComponent<RectTransform>() finds one here where Unity gives null.
            m_Transform = new RectTransform();
            AttachComponent(m_Transform);
            m_Scene = SceneManager.ActiveSceneName;
            if (Prefab.Building) { IsAsset = true; m_Scene = null; }
            s_Live.Add(this);
        }

        /// <summary>Runs Awake/OnEnable of every component of the hierarchy once it is in place.</summary>
        internal void AfterCreated()
        {
            if (IsAsset) return;
            foreach (var go in SelfAndDescendants())
                foreach (var c in go.m_Components.ToArray())
                    Engine.OnComponentCreated(c);
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in m_Transform.m_Children.ToArray())
                foreach (var go in child.gameObject.SelfAndDescendants())
                    yield return go;
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        internal void SetSceneRecursive(string scene)
        {
            foreach (var go in SelfAndDescendants()) go.m_Scene = scene;
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                var p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            var before = SelfAndDescendants().Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
            m_ActiveSelf = value;
            Engine.ActivityChanged(before);
        }

        /// <summary>
        /// A tag that is not defined simply compares unequal here; Unity reports it as an error.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        // ---- components ----

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponentInternal(typeof(T), true); }

        public Component AddComponent(Type type) { return AddComponentInternal(type, true); }

        Component AddComponentInternal(Type type, bool notify)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return m_Transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponentInternal(t, notify);
            var c = (Component)Activator.CreateInstance(type, true);
            Cloner.FillSerializedDefaults(c);
            AttachComponent(c);
            if (notify && !IsAsset) Engine.OnComponentCreated(c);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            // A Transform is left in place without a word here, where Unity logs an error for an
            // attempt to destroy it.
            if (c is Transform) return;
            Engine.DestroyComponent(c);
            m_Components.Remove(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && IsAlive(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return m_Components.Where(c => c is T && IsAlive(c)).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var c in GetComponentsInChildren<T>(includeInactive)) return c;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_Components)
                if (c is T && IsAlive(c)) result.Add((T)(object)c);
            foreach (var child in go.m_Transform.m_Children)
                Collect(child.gameObject, includeInactive, result);
        }

        /// <summary>
        /// Inactive ancestors are searched too, unlike Unity, whose GetComponentInParent returns
        /// components only from active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (var c in m_Components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.InvokeMessage(c, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            foreach (var go in s_Live.ToArray())
            {
                if (!IsAlive(go) || go.IsAsset || !go.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    var path = name.TrimStart('/');
                    var root = path.Split('/')[0];
                    if (go.transform.parent == null && go.name == root)
                    {
                        var rest = path.Substring(root.Length).TrimStart('/');
                        var t = rest.Length == 0 ? go.transform : go.transform.Find(rest);
                        if (t != null) return t.gameObject;
                    }
                }
                else if (go.name == name) return go;
            }
            return null;
        }

        // ---- destroy ----

        internal void DestroyGameObject()
        {
            if (m_Destroyed) return;
            var parent = m_Transform.parent;
            if (activeInHierarchy)
            {
                var before = SelfAndDescendants().Select(g => new KeyValuePair<GameObject, bool>(g, true)).ToList();
                m_ActiveSelf = false;
                Engine.ActivityChanged(before);
            }
            // Every OnDestroy runs, parent first, while the whole hierarchy can still be reached;
            // then everything is gone at once.
            var all = SelfAndDescendants().ToList();
            foreach (var go in all)
                foreach (var c in go.m_Components.ToArray()) Engine.DestroyComponent(c, false);
            foreach (var go in all)
            {
                foreach (var c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
                s_Live.Remove(go);
            }
            if (parent != null) parent.m_Children.Remove(m_Transform);
        }
    }

    /// <summary>Stand-in only: lets the host build prefab assets (objects that are not in a scene and
    /// receive no messages until they are instantiated).</summary>
    public static class Prefab
    {
        [ThreadStatic] internal static bool Building;

        public static GameObject Create(string name, Action<GameObject> build = null)
        {
            bool was = Building;
            Building = true;
            try
            {
                var go = new GameObject(name);
                if (build != null) build(go);
                return go;
            }
            finally { Building = was; }
        }
    }
}
