// Stand-in for UnityEngine.Object: Unity's base object with its null rule (a destroyed object
// equals null and is false), Instantiate that clones a GameObject with its components and
// children, Destroy at the end of the frame, DontDestroyOnLoad and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId = 1;
        readonly int m_InstanceId = s_NextId++;
        internal bool m_Destroyed;
        string m_Name;

        /// <summary>
        /// Reading the name of a destroyed object still returns the old value here; Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        public static implicit operator bool(Object o) { return IsAlive(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !IsAlive(a), bNull = !IsAlive(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (ReferenceEquals(other, null)) return !IsAlive(this);
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode() { return m_InstanceId; }

        /// <summary>
        /// Only the short type name is used; Unity prints the full name, e.g. "Main Camera
        /// (UnityEngine.Camera)", where this gives "Main Camera (Camera)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays); }

        /// <summary>
        /// rotation is ignored: the clone keeps the rotation copied from the original, where Unity
        /// applies the one given.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)Clone(original, null, false);
            TransformOf(clone).position = position;
            return clone;
        }

        /// <summary>
        /// rotation is ignored here as well.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var clone = (T)Clone(original, parent, false);
            TransformOf(clone).position = position;
            return clone;
        }

        public static Object Instantiate(Object original) { return Clone(original, null, false); }

        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false); }

        static Transform TransformOf(Object o)
        {
            var go = o as GameObject;
            if (go != null) return go.transform;
            return ((Component)o).transform;
        }

        static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Cloner.CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var cloneGo = Cloner.CloneHierarchy(sourceGo, map);
            cloneGo.name = sourceGo.name + "(Clone)";
            if (parent != null) cloneGo.transform.SetParent(parent, worldPositionStays);
            else cloneGo.transform.localPosition = sourceGo.transform.position;
            cloneGo.AfterCreated();
            if (original is GameObject) return cloneGo;
            return (Object)map[original];
        }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyNow(obj); }

        /// <summary>
        /// allowDestroyingAssets is ignored, so prefab assets built through Prefab are destroyed
        /// without it; Unity refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyNow(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (!IsAlive(obj)) return;
            var go = obj as GameObject;
            if (go != null) { go.DestroyGameObject(); return; }
            var comp = obj as Component;
            if (comp != null) { comp.gameObject.RemoveComponent(comp); return; }
            obj.m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            var root = go.transform.root.gameObject;
            root.SetSceneRecursive(SceneManagement.SceneManager.DontDestroyOnLoadScene);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in FindAll(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindAll(typeof(T)).Cast<T>().ToArray(); }

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in GameObject.s_Live.ToArray())
            {
                if (!IsAlive(go) || go.IsAsset || !go.activeInHierarchy) continue;
                // For typeof(Object) only GameObjects are returned, never their components;
                // Unity's FindObjectsOfType(typeof(Object)) also returns components.
                if (type.IsAssignableFrom(typeof(GameObject))) { yield return go; continue; }
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!type.IsInstanceOfType(c)) continue;
                    var b = c as Behaviour;
                    if (b != null && !b.enabled) continue;
                    yield return c;
                }
            }
        }
    }

    /// <summary>Deep copy of a GameObject hierarchy as Unity's Instantiate does it: serialized fields are
    /// copied, references into the copied hierarchy are pointed at the copies.</summary>
    internal static class Cloner
    {
        static readonly Assembly s_StubAssembly = typeof(Object).Assembly;

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            var clone = CreateShells(source, null, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            return clone;
        }

        static GameObject CreateShells(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name, true);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localRotation = source.transform.localRotation;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, go.transform));
            if (parent != null) go.transform.AttachTo(parent);
            foreach (var c in source.m_Components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in source.transform.m_Children)
                CreateShells(child.gameObject, go.transform, map, pairs);
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsCopied(f)) continue;
                    object value;
                    if (TryCopyValue(f.GetValue(from), f.FieldType, map, out value)) f.SetValue(to, value);
                }
            }
        }

        static bool IsCopied(FieldInfo f)
        {
            var declaring = f.DeclaringType;
            if (declaring == typeof(Object) || declaring == typeof(Component) || declaring == typeof(Behaviour)
                || declaring == typeof(MonoBehaviour) || declaring == typeof(Transform)) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (declaring.Assembly == s_StubAssembly) return true;
            if (f.IsInitOnly || f.IsLiteral) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // Nested containers such as List<List<int>> or List<int>[] pass here and get copied,
            // though Unity's serializer skips them.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsValueType) return t.Assembly == s_StubAssembly || Attribute.IsDefined(t, typeof(SerializableAttribute));
            return Attribute.IsDefined(t, typeof(SerializableAttribute)) && !t.IsGenericType && !typeof(IEnumerable).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t);
        }

        static bool TryCopyValue(object value, Type type, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (!IsSerializable(type)) return false;
            if (value == null) return true;
            var o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            var vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string || vt.IsValueType) return true;
            // A UnityEvent is replaced by a new empty one, so listeners set in the original are
            // not carried to the clone, unlike Unity, which copies the persistent listeners.
            if (value is Events.UnityEventBase)
            {
                result = Activator.CreateInstance(vt, true);
                return true;
            }
            if (vt.IsArray)
            {
                var src = (Array)value;
                var arr = Array.CreateInstance(vt.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    object item;
                    TryCopyValue(src.GetValue(i), vt.GetElementType(), map, out item);
                    arr.SetValue(item, i);
                }
                result = arr;
                return true;
            }
            if (value is IList list && vt.IsGenericType)
            {
                var elem = vt.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(vt);
                foreach (var item in list)
                {
                    object mapped;
                    TryCopyValue(item, elem, map, out mapped);
                    copy.Add(mapped);
                }
                result = copy;
                return true;
            }
            var instance = Activator.CreateInstance(vt, true);
            CopyFields(value, instance, map);
            result = instance;
            return true;
        }

        /// <summary>Unity's serializer creates the serialized fields that have no initialiser
        /// (strings, lists, arrays, serializable classes) when a component is created.</summary>
        internal static void FillSerializedDefaults(object target)
        {
            for (var t = target.GetType(); t != null && t.Assembly != s_StubAssembly; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(target) != null) continue;
                    var ft = f.FieldType;
                    if (!IsSerializable(ft) || typeof(Object).IsAssignableFrom(ft)) continue;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsClass && !ft.IsAbstract && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                        f.SetValue(target, Activator.CreateInstance(ft, true));
                }
            }
        }
    }
}
