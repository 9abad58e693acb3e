// Stand-in for the ad SDK's servers (Hermes for campaigns, Oracle for session statistics, and the
// speed-test download): not the real servers, one small HttpListener on 127.0.0.1.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class AdServer
{
    readonly HttpListener listener = new HttpListener();
    readonly string folder;

    /// <summary>The speed test's body size, and how long it waits before answering.</summary>
    public int speedTestBytes = 256 * 1024;
    public int speedTestDelayMs;
    /// <summary>Speed tests past this count are answered 404.</summary>
    public int speedTestLimit = int.MaxValue;
    int speedTestsTaken;
    /// <summary>Sessions past this count get an empty answer, which the SDK reads as a failure.</summary>
    public int sessionLimit = int.MaxValue;
    int sessionsTaken;

    /// <summary>Serves the ads under FOLDER/ads/GAME_ID/ and appends sessions to FOLDER/sessions.txt.</summary>
    public AdServer(string folder, int port)
    {
        this.folder = Path.GetFullPath(folder);
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public string SessionsFile { get { return Path.Combine(folder, "sessions.txt"); } }

    public void Start()
    {
        listener.Start();
        Thread thread = new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        });
        thread.IsBackground = true;
        thread.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        string path = request.Url.AbsolutePath;
        Console.WriteLine("Ad server: " + request.HttpMethod + " " + path);
        try
        {
            if (path == "/speedtest" && Interlocked.Increment(ref speedTestsTaken) <= speedTestLimit)
            {
                Thread.Sleep(speedTestDelayMs);
                Reply(context, 200, new byte[speedTestBytes]);
            }
            else if (path == "/api/v4/hermes" && request.HttpMethod == "POST")
                Reply(context, 200, Encoding.UTF8.GetBytes(Campaign(Form(body, "Game_ID"), "http://" + request.Url.Authority)));
            else if (path == "/api/v4/sessions" && request.HttpMethod == "POST")
                Reply(context, 200, Encoding.UTF8.GetBytes(TakeSession(body)));
            else if (path.StartsWith("/ads/") && File.Exists(Local(path)))
                Reply(context, 200, File.ReadAllBytes(Local(path)));
            else
                Reply(context, 404, new byte[0]);
        }
        catch (Exception e)
        {
            Console.WriteLine("Ad server: " + e.Message);
        }
    }

    string Local(string path)
    {
        string[] parts = path.Split('/').Skip(2).Select(Uri.UnescapeDataString).ToArray();
        if (parts.Length != 2 || parts.Any(p => p.Contains("..") || p.Length == 0)) return "";
        return Path.Combine(folder, "ads", parts[0], parts[1]);
    }

    static string Form(string body, string field)
    {
        foreach (string pair in body.Split('&'))
        {
            string[] kv = pair.Split(new[] { '=' }, 2);
            if (kv.Length == 2 && Uri.UnescapeDataString(kv[0].Replace('+', ' ')) == field)
                return Uri.UnescapeDataString(kv[1].Replace('+', ' '));
        }
        return "";
    }

    /// <summary>The campaign of the game's images, or no inventory when it has none.</summary>
    string Campaign(string gameID, string address)
    {
        string directory = Path.Combine(folder, "ads", gameID);
        string[] images = gameID.Length > 0 && !gameID.Contains("..") && Directory.Exists(directory)
            ? Directory.GetFiles(directory, "*.png").Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
        if (images.Length == 0)
            return "{\"success\":false,\"message\":\"No inventory for " + gameID + "\"}";
        return "{\"success\":true,\"message\":\"" + images.Length + " ads for " + gameID + "\",\"total_images\":\"" + images.Length
            + "\",\"images\":[" + string.Join(",", images.Select(n => "{\"image\":\"" + address + "/ads/" + Uri.EscapeDataString(gameID) + "/" + n + "\"}")) + "]}";
    }

    string TakeSession(string body)
    {
        lock (this)
        {
            if (sessionsTaken >= sessionLimit) return "";
            sessionsTaken++;
            File.AppendAllText(SessionsFile, body + "\n");
            return "{\"success\":true,\"stored\":" + sessionsTaken + "}";
        }
    }

    static void Reply(HttpListenerContext context, int status, byte[] body)
    {
        context.Response.StatusCode = status;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    /// <summary>AdServer PORT [FOLDER]: serves the folder (the current one by default) until it is stopped.</summary>
    public static void Main(string[] args)
    {
        string folder = args.Length > 1 ? args[1] : ".";
        AdServer server = new AdServer(folder, int.Parse(args[0]));
        server.Start();
        Console.WriteLine("Ad server on 127.0.0.1:" + args[0] + ", serving " + Path.GetFullPath(folder));
        Thread.Sleep(Timeout.Infinite);
    }
}
