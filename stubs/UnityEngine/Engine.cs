// Stand-in only (not a Unity API): the player loop that Unity runs. The host calls Frame() once
// per frame; it runs Start, Update, coroutines, LateUpdate and the end-of-frame Destroy,
// and delivers the messages of the component model. Reset() empties the world (a new process).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static List<Component> s_Deferred;

        /// <summary>Every exception that the loop caught and logged, as Unity logs them.</summary>
        public static readonly List<Exception> LoggedExceptions = new List<Exception>();

        /// <summary>Web requests (WWW, UnityWebRequest) that have not been answered yet: a host that runs
        /// frames faster than real time lets game time follow real time while there are some.</summary>
        public static int PendingRequests { get { return HttpTransfer.Pending; } }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        // ---- the frame ----

        public static void Frame(float deltaTime)
        {
            // Unlike Unity's loop, no FixedUpdate or physics step runs and nothing is rendered; a
            // frame is only the steps below.
            Time.Advance(deltaTime);
            SceneManagement.SceneManager.ProcessLoads();
            RunStarts();
            foreach (var b in s_Behaviours.ToArray())
                if (b.m_Started && b.isActiveAndEnabled) Call(b, "Update");
            RunCoroutines();
            if (Tick != null) Tick();
            foreach (var b in s_Behaviours.ToArray())
                if (b.m_Started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            RunDestroys();
        }

        /// <summary>Runs frames of the given length until the condition holds or the limit passes.</summary>
        public static bool RunUntil(Func<bool> condition, float deltaTime = 1f / 30f, int maxFrames = 3000, int sleepMs = 0)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame(deltaTime);
                if (sleepMs > 0) System.Threading.Thread.Sleep(sleepMs);
            }
            return condition();
        }

        /// <summary>
        /// Sent only when the host calls this; Unity sends it when the application really pauses or
        /// resumes.
        /// </summary>
        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        static void Broadcast(string message, object arg)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b.isActiveAndEnabled) InvokeMessage(b, message, arg);
        }

        /// <summary>Destroys every object and clears the loop, time, scenes and the stand-ins' events;
        /// PlayerPrefs are read again from their file, as in a new process.</summary>
        public static void Reset()
        {
            Application.ResetState();
            foreach (var go in GameObject.s_Live.AsEnumerable().Reverse().Where(g => g.transform.parent == null).ToArray()) go.DestroyGameObject();
            GameObject.s_Live.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_Deferred = null;
            LoggedExceptions.Clear();
            QuitRequested = false;
            Time.ResetClock();
            SceneManagement.SceneManager.ResetState();
            PlayerPrefs.Reload();
            Input.ResetState();
            ResetHooks?.Invoke();
        }

        /// <summary>Other stand-ins that run on the player loop (tweens) step here, once a frame after the coroutines.</summary>
        public static event Action Tick;

        /// <summary>Other stand-ins clear their state here on Reset.</summary>
        public static event Action ResetHooks;

        // ---- component messages ----

        internal static void BeginDeferred() { s_Deferred = new List<Component>(); }

        internal static void EndDeferred()
        {
            var list = s_Deferred;
            s_Deferred = null;
            foreach (var c in list) OnComponentCreated(c);
        }

        internal static void OnComponentCreated(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            if (s_Deferred != null) { s_Deferred.Add(c); return; }
            if (!s_Behaviours.Contains(mb)) s_Behaviours.Add(mb);
            if (!IsAliveObj(mb) || !mb.gameObject.activeInHierarchy) return;
            Activate(mb);
        }

        static bool IsAliveObj(Object o) { return Object.IsAlive(o); }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && IsAliveObj(mb) && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
                if (!mb.m_Started && !s_PendingStart.Contains(mb)) s_PendingStart.Add(mb);
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void ActivityChanged(List<KeyValuePair<GameObject, bool>> before)
        {
            if (s_Deferred != null) return;
            foreach (var pair in before)
            {
                var go = pair.Key;
                if (go.IsAsset) continue;
                bool now = go.activeInHierarchy;
                if (now == pair.Value) continue;
                foreach (var mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!s_Behaviours.Contains(mb)) continue;
                    if (now) Activate(mb);
                    else
                    {
                        Deactivate(mb);
                        StopAllCoroutines(mb);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool wasOn)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || s_Deferred != null || !s_Behaviours.Contains(mb)) return;
            if (mb.isActiveAndEnabled && !wasOn) Activate(mb);
            else if (!mb.isActiveAndEnabled && wasOn) Deactivate(mb);
        }

        internal static void DestroyComponent(Component c, bool now = true)
        {
            if (!IsAliveObj(c)) return;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Deactivate(mb);
                if (mb.m_Awoken) Call(mb, "OnDestroy");
                StopAllCoroutines(mb);
                s_Behaviours.Remove(mb);
                s_PendingStart.Remove(mb);
            }
            if (now) c.m_Destroyed = true;
        }

        static void RunStarts()
        {
            while (true)
            {
                var ready = s_PendingStart.Where(b => !IsAliveObj(b) || b.m_Started || b.isActiveAndEnabled).ToList();
                if (ready.Count == 0) return;
                foreach (var b in ready)
                {
                    s_PendingStart.Remove(b);
                    if (!IsAliveObj(b) || b.m_Started) continue;
                    b.m_Started = true;
                    CallRoutine(b, "Start");
                }
            }
        }

        // ---- reflection ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            if (!s_Methods.TryGetValue(type, out cache)) s_Methods[type] = cache = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (cache.TryGetValue(name, out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            cache[name] = m;
            return m;
        }

        static object Call(MonoBehaviour target, string name, object arg = null)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            return Invoke(target, m, arg);
        }

        static object Invoke(object target, MethodInfo m, object arg)
        {
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(m.IsStatic ? null : target, ps.Length == 0 ? null : new[] { arg ?? DefaultOf(ps[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        /// <summary>Start and messages may be coroutines: an IEnumerator result is run as one.</summary>
        static void CallRoutine(MonoBehaviour target, string name)
        {
            var result = Call(target, name, null);
            var routine = result as IEnumerator;
            if (routine != null && IsAliveObj(target) && target.gameObject.activeInHierarchy) StartCoroutine(target, routine);
        }

        internal static bool InvokeMessage(MonoBehaviour target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            var routine = Invoke(target, m, arg) as IEnumerator;
            if (routine != null && target.gameObject.activeInHierarchy) StartCoroutine(target, routine);
            return true;
        }

        internal static void LogException(Exception e)
        {
            LoggedExceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            Step(co);
            if (!co.m_Done) s_Coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_LastFrame = Time.frameCount;
            while (true)
            {
                if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                var top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    co.m_Done = true;
                    LogException(e);
                    return;
                }
                if (!moved) { co.m_Stack.Pop(); continue; }
                var current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = current;
                var seconds = current as WaitForSeconds;
                if (seconds != null) co.m_ResumeAt = Time.time + seconds.m_Seconds;
                return;
            }
        }

        static bool IsReady(Coroutine co)
        {
            var w = co.m_Wait;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= co.m_ResumeAt;
            var c = w as Coroutine;
            if (c != null) return c.m_Done;
            var custom = w as CustomYieldInstruction;
            if (custom != null) return !custom.keepWaiting;
            var op = w as AsyncOperation;
            if (op != null) return op.isDone;
            // Any other yield, WaitForFixedUpdate included, resumes on the next frame.
            return true;
        }

        static void RunCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (!IsAliveObj(co.m_Owner) || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (co.m_LastFrame == Time.frameCount) continue;
                if (IsReady(co)) Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            foreach (var co in s_Coroutines)
                if (ReferenceEquals(co, routine) && co.m_Owner == owner) co.m_Done = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (var pair in s_DestroyQueue.ToArray())
            {
                if (pair.Value > Time.time) continue;
                s_DestroyQueue.Remove(pair);
                Object.DestroyNow(pair.Key);
            }
        }
    }
}
