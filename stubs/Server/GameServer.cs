// Stand-in for the game's servers: the config server (test and live hosts), the time server, the
// error-log server, the receipt check, the Facebook login and the word-library file servers. One
// small HTTP program that listens on loopback only and is the proxy that the game's http_proxy
// setting names, so the game's fixed URLs reach it unchanged. It answers from the plain data files
// in serverdata/ and does the simple real work (the time, storing error logs and progress and
// answering a login with it, checking receipts, which it refuses unless a test accepts them).
// A path it does not serve gets 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer : IDisposable
{
    /// <summary>The key of the game's own DESEncrypt: the protocol's DES-ECB fields use it.</summary>
    public const string DesKey = "wGm7#kQ2";

    readonly TcpListener m_Listener;
    readonly string m_DataDir;
    readonly string m_StateDir;
    readonly object m_Lock = new object();
    bool m_Stopped;

    public int Port { get; private set; }
    public string ProxyUrl { get { return "http://127.0.0.1:" + Port; } }

    /// <summary>Every request served, as "METHOD url", for the log and for tests.</summary>
    public readonly List<string> Requests = new List<string>();

    /// <summary>Test switch: only while true does the receipt check accept a receipt.</summary>
    public bool AcceptReceipts;

    public GameServer(int port, string dataDir, string stateDir)
    {
        m_DataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "serverdata");
        m_StateDir = stateDir ?? Path.Combine(AppContext.BaseDirectory, "serverstate");
        Directory.CreateDirectory(m_StateDir);
        m_Listener = new TcpListener(IPAddress.Loopback, port);
        m_Listener.Start();
        Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
        new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer" }.Start();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
        var server = new GameServer(port, null, Environment.GetEnvironmentVariable("GAME_SERVER_STATE"));
        Console.WriteLine("[GameServer] listening on " + server.ProxyUrl + " (set http_proxy to it)");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Dispose()
    {
        m_Stopped = true;
        m_Listener.Stop();
    }

    void AcceptLoop()
    {
        while (!m_Stopped)
        {
            TcpClient client;
            try { client = m_Listener.AcceptTcpClient(); }
            catch (Exception) { return; }
            Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            try
            {
                var head = ReadHead(stream);
                if (head == null) return;
                var lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
                var first = lines[0].Split(' ');
                var headers = lines.Skip(1).Where(l => l.Contains(":"))
                    .ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim().ToLowerInvariant(), l => l.Substring(l.IndexOf(':') + 1).Trim());
                string length;
                var body = new byte[headers.TryGetValue("content-length", out length) ? int.Parse(length) : 0];
                for (int read = 0; read < body.Length;)
                {
                    int n = stream.Read(body, read, body.Length - read);
                    if (n <= 0) break;
                    read += n;
                }
                var target = first[1];
                if (!target.StartsWith("http")) target = "http://" + (headers.ContainsKey("host") ? headers["host"] : "localhost") + target;
                var request = new Request { Method = first[0], Url = new Uri(target), Body = body };
                lock (m_Lock) Requests.Add(request.Method + " " + target);
                Response response;
                try { response = Route(request); }
                catch (Exception e) { response = new Response(500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); }
                Write(stream, response);
            }
            catch (IOException) { }
        }
    }

    static string ReadHead(NetworkStream stream)
    {
        var bytes = new List<byte>();
        while (true)
        {
            int b = stream.ReadByte();
            if (b < 0) return null;
            bytes.Add((byte)b);
            int n = bytes.Count;
            if (n >= 4 && bytes[n - 4] == '\r' && bytes[n - 3] == '\n' && bytes[n - 2] == '\r' && bytes[n - 1] == '\n')
                return Encoding.ASCII.GetString(bytes.ToArray(), 0, n - 4);
        }
    }

    static void Write(NetworkStream stream, Response response)
    {
        var reason = response.Status == 200 ? "OK" : response.Status == 404 ? "Not Found" : "Error";
        var head = "HTTP/1.1 " + response.Status + " " + reason + "\r\nContent-Type: " + response.ContentType
            + "\r\nContent-Length: " + response.Body.Length + "\r\nConnection: close\r\n\r\n";
        var bytes = Encoding.ASCII.GetBytes(head);
        stream.Write(bytes, 0, bytes.Length);
        stream.Write(response.Body, 0, response.Body.Length);
    }

    class Request
    {
        public string Method;
        public Uri Url;
        public byte[] Body;

        public Dictionary<string, string> Form
        {
            get
            {
                var form = new Dictionary<string, string>();
                foreach (var pair in Encoding.UTF8.GetString(Body).Split('&').Where(p => p.Length > 0))
                {
                    var i = pair.IndexOf('=');
                    var key = Uri.UnescapeDataString((i < 0 ? pair : pair.Substring(0, i)).Replace('+', ' '));
                    form[key] = i < 0 ? "" : Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
                }
                return form;
            }
        }
    }

    class Response
    {
        public int Status;
        public string ContentType;
        public byte[] Body;

        public Response(int status, string contentType, byte[] body)
        {
            Status = status;
            ContentType = contentType;
            Body = body;
        }
    }

    static Response Json(string text) { return new Response(200, "application/json", Encoding.UTF8.GetBytes(text)); }
    static Response Text(string text) { return new Response(200, "text/plain", Encoding.UTF8.GetBytes(text)); }
    static readonly Response NotFound = new Response(404, "text/plain", Encoding.UTF8.GetBytes("not found"));

    /// <summary>The word-library file servers (GameSettings): both serve the packed library in serverdata/wordlib/.</summary>
    static readonly string[] WordLibHosts = { "res1.puzzlehost.example", "res2.puzzlehost.example" };

    string DataFile(params string[] parts) { return Path.Combine(new[] { m_DataDir }.Concat(parts).ToArray()); }

    Response Route(Request request)
    {
        var path = request.Url.AbsolutePath;
        var api = "/api/wordMania/";
        if (path.StartsWith(api))
        {
            var name = path.Substring(api.Length);
            switch (name)
            {
                case "initConfig":
                    return FileOr404(DataFile("initConfig", request.Form.GetValueOrDefault("ver", "") + ".json"));
                case "initConfigV4":
                    return BusinessRecords();
                case "parameterInit":
                    var init = JObject.Parse(File.ReadAllText(DataFile("parameterInit.json")));
                    return Json(JsonConvert.SerializeObject(new { code = 0, data = new { initUrl = Encrypt((string)init["initUrl"]) } }));
                case "onlineimg":
                    return FileOr404(DataFile("onlineimg.json"));
                case "validateReceipt":
                    return ValidateReceipt(request.Form);
                case "completeLevel":
                case "useLocalLevel":
                    SaveProgress(request.Form.GetValueOrDefault("level", "0"));
                    return Json("{\"code\":0}");
                case "checkCurTime":
                    return Json(JsonConvert.SerializeObject(new { code = 0, data = new { time = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() } }));
            }
            if (name.StartsWith("encrypted/"))
                return EncryptedConfig(Path.GetFileName(name));
        }
        if (path == "/api/facebook/login")
        {
            var progress = Path.Combine(m_StateDir, "progress.json");
            string archive;
            lock (m_Lock) archive = File.Exists(progress) ? File.ReadAllText(progress) : null;
            return Json(JsonConvert.SerializeObject(new { code = 0, userid = request.Form.GetValueOrDefault("facebook_id", ""), archive }));
        }
        if (path == "/words/insertunitylog")
        {
            var row = request.Form.GetValueOrDefault("row", "");
            lock (m_Lock) File.AppendAllText(Path.Combine(m_StateDir, "errorlog.txt"), row.Replace("\n", " ") + "\n");
            return Json("{\"code\":0}");
        }
        if (path.StartsWith("/img/")) return new Response(200, "image/png", BlankPng);
        var wordLib = "/wordMania/android/";
        if (request.Method == "GET" && WordLibHosts.Contains(request.Url.Host) && path.StartsWith(wordLib))
        {
            var file = DataFile("wordlib", path.Substring(wordLib.Length));
            return File.Exists(file) ? new Response(200, "application/octet-stream", File.ReadAllBytes(file)) : NotFound;
        }
        return NotFound;
    }

    /// <summary>The error-log rows received, oldest first.</summary>
    public string[] ErrorLogs
    {
        get
        {
            var file = Path.Combine(m_StateDir, "errorlog.txt");
            lock (m_Lock) return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }
    }

    /// <summary>Checks a Google Play receipt as the billing stand-in signs it (Base64 SHA-256 of
    /// the purchase json): code 0 genuine, 1 not genuine or not accepted (AcceptReceipts is off),
    /// 2 order already validated.</summary>
    Response ValidateReceipt(Dictionary<string, string> form)
    {
        var json = form.GetValueOrDefault("json", "");
        string signature;
        using (var sha = SHA256.Create()) signature = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(json)));
        string orderId = null;
        try { orderId = (string)JObject.Parse(json)["orderId"]; } catch (JsonException) { }
        if (!AcceptReceipts || orderId == null || signature != form.GetValueOrDefault("signature", ""))
            return Json(JsonConvert.SerializeObject(new { code = 1, order_id = orderId, msg = false }));
        var orders = Path.Combine(m_StateDir, "orders.txt");
        lock (m_Lock)
        {
            if (File.Exists(orders) && File.ReadAllLines(orders).Contains(orderId))
                return Json(JsonConvert.SerializeObject(new { code = 2, order_id = orderId, msg = true }));
            File.AppendAllText(orders, orderId + "\n");
        }
        return Json(JsonConvert.SerializeObject(new { code = 0, order_id = orderId, msg = true }));
    }

    /// <summary>The player's progress that the game reported: the level and when.</summary>
    void SaveProgress(string level)
    {
        var progress = new { level = int.Parse(level), last_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
        var file = Path.Combine(m_StateDir, "progress.json");
        lock (m_Lock)
        {
            // Written whole, then moved in: a reader never sees it half written.
            File.WriteAllText(file + ".tmp", JsonConvert.SerializeObject(progress));
            File.Move(file + ".tmp", file, true);
        }
    }

    Response FileOr404(string file)
    {
        return File.Exists(file) ? Json(File.ReadAllText(file)) : NotFound;
    }

    /// <summary>A DES-encrypted config: the one in serverdata/encrypted/, else the game's shipped
    /// config of that name with its entry of online-overrides.json merged in.</summary>
    Response EncryptedConfig(string name)
    {
        var file = DataFile("encrypted", name + ".json");
        if (File.Exists(file)) return Text(Encrypt(File.ReadAllText(file)));
        var shipped = DataFile("shipped", name + ".json");
        if (!File.Exists(shipped)) return NotFound;
        var config = JObject.Parse(File.ReadAllText(shipped));
        config.Merge(JObject.Parse(File.ReadAllText(DataFile("online-overrides.json")))[name]);
        return Text(Encrypt(config.ToString(Formatting.None)));
    }

    /// <summary>initConfigV4: the per-tag config URLs, each record's URL and tag DES-encrypted.</summary>
    Response BusinessRecords()
    {
        var plain = JObject.Parse(File.ReadAllText(DataFile("initConfigV4.json")));
        var records = ((JArray)plain["records"]).Select(r => new { initUrl = Encrypt((string)r["initUrl"]), userLevel = Encrypt((string)r["userLevel"]) });
        return Json(JsonConvert.SerializeObject(new { code = 0, data = new { groupId = (string)plain["groupId"], records = records } }));
    }

    public static string Encrypt(string plainText)
    {
        using (var des = DES.Create())
        {
            des.Key = Encoding.ASCII.GetBytes(DesKey);
            return Convert.ToBase64String(des.EncryptEcb(Encoding.UTF8.GetBytes(plainText), PaddingMode.PKCS7));
        }
    }

    /// <summary>A 1×1 white PNG: the background pictures are blank placeholders.</summary>
    static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
}
