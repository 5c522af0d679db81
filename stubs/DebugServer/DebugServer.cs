// Stands in for the game's own debug server (the page at GAMEDATA.DebugURL), which is not here: a small HTTP server on
// loopback only (127.0.0.1, a free port) that answers the two requests of the developer tools, in CML text:
//   ?action=SaveState&uname=..&data=..&token=..&device=..&os=..  form field inv (the Base64 save)  -> success=1, id=<n>
//   ?action=Fetch&id=<n>&data=..&token=..                                                          -> success=1, inv=<save n>
// data must be MD5("action=<action>") and token MD5(security key) + data; otherwise, and for an unknown id, the
// answer is success=0 with a message. Saves are kept in memory (the newest MaxSaves, each at most MaxBytes).
// It stops when disposed, or by itself after ten minutes without a request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public sealed class DebugServer : IDisposable
{
    public const int MaxSaves = 64, MaxBytes = 1 << 20;

    readonly HttpListener listener;
    readonly string key;
    readonly SortedDictionary<int, string> saves = new SortedDictionary<int, string>();
    readonly Timer idle;
    static readonly TimeSpan idleTime = TimeSpan.FromMinutes(10);
    int next_id = 1;

    // The address to put in GAMEDATA.DebugURL.
    public string Url { get; }

    public DebugServer(string securityKey)
    {
        key = securityKey;
        for (int tries = 0; ; tries++)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try { listener.Start(); Url = "http://127.0.0.1:" + port + "/gks/debug.php"; break; }
            catch (HttpListenerException) when (tries < 5) { listener.Close(); }
        }
        idle = new Timer(_ => Dispose(), null, idleTime, Timeout.InfiniteTimeSpan);
        Task.Run(Serve);
    }

    public bool IsRunning => listener.IsListening;

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext c;
            try { c = await listener.GetContextAsync(); } catch (Exception) { return; }
            try { idle.Change(idleTime, Timeout.InfiniteTimeSpan); } catch (ObjectDisposedException) { }
            try
            {
                byte[] reply = Encoding.UTF8.GetBytes(Answer(c.Request));
                c.Response.ContentType = "text/plain; charset=utf-8";
                c.Response.OutputStream.Write(reply, 0, reply.Length);
            }
            catch (Exception) { c.Response.StatusCode = 500; }
            try { c.Response.Close(); } catch (Exception) { }
        }
    }

    string Answer(HttpListenerRequest rq)
    {
        var q = rq.QueryString;
        string action = q["action"] ?? string.Empty;
        string data = MBS.Encoder.MD5("action=" + action);
        if (q["data"] != data || q["token"] != MBS.Encoder.MD5(key) + data) return Reply(false, "message", "Invalid token");
        lock (saves)
        {
            switch (action)
            {
                case "SaveState":
                    string inv = Form(rq)["inv"];
                    if (string.IsNullOrEmpty(inv)) return Reply(false, "message", "No inventory sent");
                    while (saves.Count >= MaxSaves) saves.Remove(saves.Keys.First());
                    int id = next_id++;
                    saves[id] = inv;
                    return Reply(true, "id", id.ToString());
                case "Fetch":
                    return int.TryParse(q["id"], out int n) && saves.TryGetValue(n, out string found)
                        ? Reply(true, "inv", found) : Reply(false, "message", "No save with id " + q["id"]);
            }
        }
        return Reply(false, "message", "Unknown action " + action);
    }

    static System.Collections.Specialized.NameValueCollection Form(HttpListenerRequest rq)
    {
        if (!rq.HasEntityBody || rq.ContentLength64 > MaxBytes) return new System.Collections.Specialized.NameValueCollection();
        using var r = new StreamReader(rq.InputStream, Encoding.UTF8);
        char[] buf = new char[MaxBytes];
        int len = r.ReadBlock(buf, 0, buf.Length);
        return System.Web.HttpUtility.ParseQueryString(new string(buf, 0, len));
    }

    static string Reply(bool success, string field, string value)
    {
        var res = new MBS.CML(string.Empty);
        res.AddNode("Result", string.Empty);
        res.Node.Set("success", success ? "1" : "0");
        res.Node.Set(field, value);
        return res.ToString(true);
    }

    public void Dispose()
    {
        idle.Dispose();
        try { listener.Close(); } catch (ObjectDisposedException) { }
    }
}
