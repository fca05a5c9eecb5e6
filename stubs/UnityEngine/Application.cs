// Stand-in for UnityEngine.Application, Debug, Time, Input, Screen and PlayerPrefs.
// Folders come from settings: UNITY_PERSISTENT_DATA_PATH and UNITY_STREAMING_ASSETS_PATH
// (environment variables), with plain defaults beside the program. PlayerPrefs live in a JSON
// file in the persistent data folder. Debug writes to standard output.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate = -1;

        public static string identifier = "com.games.wordswitch.android.en";
        public static string version = "1.0.0";
        /// <summary>
        /// Always reports Android in this stub, whatever system runs the program; Unity reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>Set by tests or the host to play an offline device.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>URLs that the game opened in the browser, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static string persistentDataPath { get { return Folder("UNITY_PERSISTENT_DATA_PATH", "persistent"); } }
        public static string streamingAssetsPath { get { return Folder("UNITY_STREAMING_ASSETS_PATH", "StreamingAssets"); } }

        static string Folder(string setting, string fallback)
        {
            var path = Environment.GetEnvironmentVariable(setting);
            if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "gamedata", fallback);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Only records the URL and logs it; unlike Unity, no browser or other app is opened.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("[Application] OpenURL " + url);
        }

        /// <summary>
        /// Only sets Engine.QuitRequested; unlike Unity, the program keeps running and no
        /// OnApplicationQuit message is sent to behaviours.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            Engine.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }

        internal static void ResetState()
        {
            logMessageReceived = null;
            targetFrameRate = -1;
            OpenedUrls.Clear();
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public static class Debug
    {
        [ThreadStatic] static bool s_InHandler;

        /// <summary>
        /// Always true in this stub; in Unity it is false in a player built without the development
        /// option.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }

        public static void LogException(Exception exception)
        {
            var text = exception.GetType().Name + ": " + exception.Message;
            Console.WriteLine("[Exception] " + text + Environment.NewLine + exception.StackTrace);
            Raise(text, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(LogType type, object message)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
            Raise(text, type == LogType.Log ? "" : new StackTrace(2, false).ToString(), type);
        }

        static void Raise(string text, string stack, LogType type)
        {
            if (s_InHandler) return;
            s_InHandler = true;
            try { Application.RaiseLog(text, stack, type); }
            catch (Exception e) { Console.WriteLine("[Exception] in log handler: " + e); }
            finally { s_InHandler = false; }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Moves only when the host calls Engine.Frame, by the deltaTime it passes, and not by a
        /// clock as in Unity.
        /// </summary>
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
            frameCount++;
        }

        internal static void ResetClock()
        {
            time = 0;
            deltaTime = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>Input as the host or a test feeds it: PressKey makes GetKeyDown true for the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static int s_DownFrame = -1;

        public static void PressKey(KeyCode key)
        {
            if (s_DownFrame != Time.frameCount + 1) s_Down.Clear();
            s_Down.Add(key);
            s_DownFrame = Time.frameCount + 1;
        }

        /// <summary>
        /// True only for keys given to PressKey for this frame; unlike Unity, no keyboard or other
        /// device is read.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return s_DownFrame == Time.frameCount && s_Down.Contains(key); }
        public static bool anyKeyDown { get { return s_DownFrame == Time.frameCount && s_Down.Count > 0; } }

        internal static void ResetState()
        {
            s_Down.Clear();
            s_DownFrame = -1;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values in this stub that never change; Unity reports the real screen size and
        /// density.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 420f;
    }

    /// <summary>Key/value store saved to persistent/playerprefs.json on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;

        static Dictionary<string, object> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = new Dictionary<string, object>();
                    if (File.Exists(file))
                    {
                        var stored = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file));
                        if (stored != null)
                            foreach (var pair in stored)
                                s_Values[pair.Key] = pair.Value is long ? (object)(int)(long)pair.Value : pair.Value is double ? (object)(float)(double)pair.Value : pair.Value;
                    }
                }
                return s_Values;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            if (!Values.TryGetValue(key, out v)) return defaultValue;
            if (v is float) return (float)v;
            return defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        /// <summary>
        /// Writes the whole file on every change, unlike Unity, which keeps changes in memory until
        /// Save or quitting.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            var values = Values;
            File.WriteAllText(s_File, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        /// <summary>Stand-in only: drop the values in memory so they are read from the file again.</summary>
        internal static void Reload() { s_Values = null; }
    }
}
