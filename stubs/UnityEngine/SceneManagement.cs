// Stand-in for UnityEngine.SceneManagement. A scene is a name: loading one destroys the objects of
// the scene that is open (not those moved to DontDestroyOnLoad), asks the host's scene table
// (SceneManager.SceneBuilder) to create the new scene's objects, then raises sceneLoaded.
// LoadScene takes effect at the start of the next frame; LoadSceneAsync stops at progress 0.9
// while allowSceneActivation is false.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string m_Name;

        internal Scene(string name) { m_Name = name; }

        public string name { get { return m_Name; } }

        public GameObject[] GetRootGameObjects()
        {
            var n = m_Name;
            return GameObject.s_Live.Where(g => !g.IsAsset && g.transform.parent == null && g.m_Scene == n).ToArray();
        }
    }

    public static class SceneManager
    {
        internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";

        /// <summary>The host's scene table: creates the objects of the named scene.</summary>
        public static Action<string> SceneBuilder;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static string ActiveSceneName;

        class PendingLoad
        {
            public string Name;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
            public bool Done;
            public int RequestedFrame;
        }

        static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();

        public static Scene GetActiveScene() { return new Scene(ActiveSceneName); }

        public static Scene GetSceneByName(string name)
        {
            if (name == DontDestroyOnLoadScene || name == ActiveSceneName) return new Scene(name);
            return new Scene(null);
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Pending.Add(new PendingLoad { Name = sceneName, Mode = mode, RequestedFrame = -1 });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var load = new PendingLoad { Name = sceneName, Mode = mode, RequestedFrame = Time.frameCount };
            var op = new AsyncOperation();
            op.m_IsDone = () => load.Done;
            op.m_Progress = () => load.Done ? 1f : 0.9f;
            load.Operation = op;
            s_Pending.Add(load);
            return op;
        }

        /// <summary>Called by the player loop at the start of each frame.</summary>
        internal static void ProcessLoads()
        {
            foreach (var load in s_Pending.ToArray())
            {
                if (load.Operation != null && (!load.Operation.allowSceneActivation || load.RequestedFrame >= Time.frameCount)) continue;
                s_Pending.Remove(load);
                Open(load.Name, load.Mode);
                load.Done = true;
            }
        }

        static void Open(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single && ActiveSceneName != null)
            {
                var old = ActiveSceneName;
                foreach (var go in GameObject.s_Live.ToArray())
                    if (!go.IsAsset && go.transform.parent == null && go.m_Scene == old) Object.DestroyNow(go);
            }
            ActiveSceneName = name;
            Debug.Log("[SceneManager] scene " + name + " loaded");
            Engine.BeginDeferred();
            try
            {
                if (SceneBuilder != null) SceneBuilder(name);
            }
            finally { Engine.EndDeferred(); }
            if (sceneLoaded != null) sceneLoaded(new Scene(name), mode);
        }

        internal static void ResetState()
        {
            s_Pending.Clear();
            ActiveSceneName = null;
            sceneLoaded = null;
        }
    }
}
