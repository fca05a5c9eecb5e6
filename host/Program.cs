// The example that plays Unity's part: it starts the game-server stand-in (unless --no-server),
// loads the first scene "Init", and runs frames at the game's frame rate until the game quits or
// the limit given on the command line passes. Each scene's objects come from the scene table
// (Scenes.cs). The log goes to standard output.
// A --tap Type.Method plays one tap of the player: once an active object with the game's
// component Type exists, its button handler Method runs (e.g. PrivacyPolicyDialog.OnClickContinue).
//   dotnet run --project host -- [--seconds N] [--frames N] [--no-server] [--data DIR] [--tap Type.Method]
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        double seconds = double.MaxValue;
        long frames = long.MaxValue;
        bool server = true;
        var taps = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seconds") seconds = double.Parse(args[++i]);
            else if (args[i] == "--frames") frames = long.Parse(args[++i]);
            else if (args[i] == "--no-server") server = false;
            else if (args[i] == "--tap") taps.Add(args[++i]);
            else if (args[i] == "--data") Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.GetFullPath(args[++i]));
        }
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.GetFullPath(Path.Combine("gamedata", "persistent")));
        Console.WriteLine("[Host] data folder " + Application.persistentDataPath);

        GameServer gameServer = null;
        if (server)
        {
            gameServer = new GameServer(0, null, Path.Combine(Application.persistentDataPath, "..", "serverstate"));
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")))
                Environment.SetEnvironmentVariable("http_proxy", gameServer.ProxyUrl);
            Console.WriteLine("[Host] game-server stand-in on " + gameServer.ProxyUrl);
        }
        else
        {
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
            Console.WriteLine("[Host] no game server: every request fails");
        }

        // The billing stand-in sells each product at its Play Console price (the price list's).
        var priceList = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "playconsole", "iap_android.json")));
        foreach (var product in priceList["listProduct"])
            UnityEngine.Purchasing.StandInStore.Prices[(string)product["id"]] = (string)product["productLocalizedPrice"];

        SceneManager.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("Init");
        var clock = Stopwatch.StartNew();
        for (long frame = 0; frame < frames && clock.Elapsed.TotalSeconds < seconds && !Engine.QuitRequested; frame++)
        {
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            var next = TimeSpan.FromSeconds((frame + 1.0) / fps);
            Engine.Frame(1f / fps);
            foreach (var tap in taps.ToArray())
            {
                var parts = tap.Split('.');
                var target = UnityEngine.Object.FindObjectOfType(typeof(AppStart).Assembly.GetType(parts[0])) as Component;
                if (target == null) continue;
                Console.WriteLine("[Host] tap " + tap);
                target.SendMessage(parts[1]);
                taps.Remove(tap);
            }
            var wait = next - clock.Elapsed;
            if (wait > TimeSpan.Zero) Thread.Sleep(wait);
        }
        Console.WriteLine("[Host] stopped in scene " + SceneManager.GetActiveScene().name + " after " + Time.frameCount + " frames");
        if (gameServer != null) gameServer.Dispose();
        return Engine.LoggedExceptions.Count == 0 ? 0 : 1;
    }
}
