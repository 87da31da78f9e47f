// Plain stand-in of the game's server (which can't be had here): sign-up, status check and relation codes
// over HTTP on 127.0.0.1, with the users kept in memory. It prints each request and answer. While a
// maintenance message is set, every request gets an error answer with it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class GameServer
{
    /// <summary>While set, every request is answered with this message as an error.</summary>
    public string maintenance;

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, string> users = new Dictionary<string, string>(); // device id -> user id
    readonly Random random = new Random();

    public GameServer(int port) { listener.Prefixes.Add("http://127.0.0.1:" + port + "/"); }

    public void Start()
    {
        listener.Start();
        Task.Run(Serve);
    }

    public void Stop() { listener.Close(); }

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
                return;
            }
            string path = context.Request.Url.AbsolutePath.Trim('/');
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            Console.WriteLine("request " + path + " " + body);
            int status = 200;
            Dictionary<string, string> answer;
            try
            {
                answer = Answer(path, JsonDocument.Parse(body).RootElement, ref status);
            }
            catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException || e is FormatException)
            {
                status = 400;
                answer = Error("不正なリクエストです。", "400");
            }
            string text = JsonSerializer.Serialize(answer);
            Console.WriteLine("answer " + status + " " + text);
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static Dictionary<string, string> Error(string message, string resultCode)
    {
        return new Dictionary<string, string> { { "message", message }, { "result_code", resultCode } };
    }

    Dictionary<string, string> Answer(string path, JsonElement request, ref int status)
    {
        if (!string.IsNullOrEmpty(maintenance))
        {
            status = 503;
            return Error(maintenance, "9");
        }
        string userId = request.GetProperty("user_id").GetString();
        switch (path)
        {
            case "user/sign_up":
                string device = request.GetProperty("device_id").GetString();
                if (users.TryGetValue(device, out string known))
                {
                    return new Dictionary<string, string> { { "result_code", "1" }, { "user_id", known } };
                }
                string id;
                do id = random.Next(100000000, 1000000000).ToString(); while (users.ContainsValue(id));
                users[device] = id;
                return new Dictionary<string, string> { { "result_code", "0" }, { "user_id", id } };
            case "game/status_check":
            case "relation/save":
                if (!users.ContainsValue(userId))
                {
                    status = 403;
                    return Error("ユーザーが登録されていません。", "2");
                }
                if (path == "game/status_check") return new Dictionary<string, string> { { "result_code", "0" } };
                // the code holds the user and the score (at most 99999)
                int score = int.Parse(request.GetProperty("relation_data").GetProperty("score").GetString());
                string code = (long.Parse(userId) * 100000 + score).ToString("X");
                return new Dictionary<string, string> { { "result_code", "0" }, { "relation_code", code } };
            default:
                status = 404;
                return Error("見つかりません。", "404");
        }
    }

    /// <summary>--port N (8080) and --maintenance MESSAGE; then "maintenance MESSAGE", "maintenance" (off) and "quit" on standard input.</summary>
    public static void Main(string[] args)
    {
        string portOption = Option(args, "--port");
        int port = portOption != null ? int.Parse(portOption) : 8080;
        var server = new GameServer(port);
        server.maintenance = Option(args, "--maintenance");
        server.Start();
        Console.WriteLine("game server stand-in on http://127.0.0.1:" + port + "/" + (server.maintenance != null ? " in maintenance" : ""));
        string line;
        while ((line = Console.ReadLine()) != null && line != "quit")
        {
            if (line.StartsWith("maintenance"))
            {
                server.maintenance = line.Length > 12 ? line.Substring(12) : null;
                Console.WriteLine(server.maintenance != null ? "maintenance: " + server.maintenance : "maintenance off");
            }
        }
        if (line == null) Thread.Sleep(Timeout.Infinite);
        server.Stop();
    }

    static string Option(string[] args, string name)
    {
        int at = Array.IndexOf(args, name);
        return at >= 0 && at + 1 < args.Length ? args[at + 1] : null;
    }
}
