global using Object = UnityEngine.Object;
// Runs the game in-process as the host does: a fresh data folder, the game-server stand-in on
// loopback (or none), the host's scene table, and frames on demand.
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameWorld : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "wordgame-tests", Guid.NewGuid().ToString("N"));
    public GameServer Server { get; private set; }

    public GameWorld(bool server = true)
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Folder, "persistent"));
        SceneManager.SceneBuilder = Scenes.Build;
        Reset();
        if (server) StartServer();
        else StopServer();
    }

    public void StartServer()
    {
        Server = new GameServer(0, null, Path.Combine(Folder, "serverstate"));
        Environment.SetEnvironmentVariable("http_proxy", Server.ProxyUrl);
    }

    public void StopServer()
    {
        Server?.Dispose();
        Server = null;
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
    }

    /// <summary>As a new process: the engine and the event bus are emptied, and the store connection
    /// that PurchaserManager keeps in static fields is gone.</summary>
    static void Reset()
    {
        Engine.Reset();
        EventUtil.EventDispatcher.Clear();
        foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(PurchaserManager).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>Opens the first scene, as the host does.</summary>
    public void Start() => SceneManager.LoadScene("Init");

    /// <summary>A new process on the same data folder.</summary>
    public void Restart()
    {
        Reset();
        Start();
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame(1f / 30);
    }

    /// <summary>Runs frames until the condition holds; false after the time limit. Game time runs
    /// faster than real time, except while web requests are waiting for their answer (so the game's
    /// request time-outs keep their real length).</summary>
    public bool RunUntil(Func<bool> condition, double seconds = 30)
    {
        var clock = Stopwatch.StartNew();
        var frame = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            if (Engine.PendingRequests > 0) Thread.Sleep(2);
            float dt = Engine.PendingRequests > 0 ? Math.Min(1f / 30, (float)frame.Elapsed.TotalSeconds) : 1f / 30;
            frame.Restart();
            Engine.Frame(dt);
            Thread.Sleep(1);
        }
        return true;
    }

    public void Dispose()
    {
        Reset();
        Server?.Dispose();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
