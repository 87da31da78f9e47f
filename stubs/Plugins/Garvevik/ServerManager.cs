// Replacement for the Garvevik plug-in's ServerManager: posts JSON to the game's server over HTTP and
// answers on the main thread, in a later frame, from its Update.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace Garvevik
{
    public class ServerManager : SingletonMonoBehaviour<ServerManager>
    {
        public delegate void Response(IDictionary json);

        public delegate void ResponseOnError(GarvevikWWWERROR err);

        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly ConcurrentQueue<Action> answers = new ConcurrentQueue<Action>();

        /// <summary>The server's base URL, from GAME_SERVER_URL, plus the path.</summary>
        public static string GetApiURL(string path)
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(url)) url = "http://127.0.0.1:8080/";
            return url.TrimEnd('/') + "/" + path;
        }

        /// <summary>The fields every request carries.</summary>
        public static IDictionary<string, object> GetCommonJsonDictionary()
        {
            string deviceId = SaveDataManager.GetString("device_id", string.Empty);
            if (deviceId == string.Empty)
            {
                deviceId = Guid.NewGuid().ToString("N");
                SaveDataManager.SetString("device_id", deviceId);
                SaveDataManager.Save();
            }
            return new Dictionary<string, object>
            {
                { "version", Application.version },
                { "platform", Application.platform.ToString() },
                { "device_id", deviceId },
            };
        }

        public void Request(string url, string userId, IDictionary<string, object> json, Response response, ResponseOnError onError)
        {
            var body = new Dictionary<string, object>(json) { { "user_id", userId ?? string.Empty } };
            string text = JsonSerializer.Serialize(body);
            Debug.Log("[server] POST " + url + " " + text);
            Task.Run(async () => answers.Enqueue(await Send(url, text, response, onError)));
        }

        static async Task<Action> Send(string url, string text, Response response, ResponseOnError onError)
        {
            var err = new GarvevikWWWERROR();
            try
            {
                using (HttpResponseMessage answer = await client.PostAsync(url, new StringContent(text, Encoding.UTF8, "application/json")))
                {
                    string body = await answer.Content.ReadAsStringAsync();
                    var parsed = (IDictionary)Parse(JsonDocument.Parse(body).RootElement);
                    if (answer.StatusCode == HttpStatusCode.OK)
                    {
                        return () =>
                        {
                            Debug.Log("[server] answer " + body);
                            response?.Invoke(parsed);
                        };
                    }
                    err.message = (parsed["message"] ?? string.Empty).ToString();
                    err.result_code = (parsed["result_code"] ?? string.Empty).ToString();
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is JsonException)
            {
                err.url_flg = true;
            }
            return () =>
            {
                Debug.Log("[server] error " + (err.url_flg ? "(no answer)" : err.result_code + " " + err.message));
                onError?.Invoke(err);
            };
        }

        static object Parse(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var map = new Hashtable();
                    foreach (JsonProperty p in e.EnumerateObject()) map[p.Name] = Parse(p.Value);
                    return map;
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(Parse).ToList();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return e.GetBoolean();
                default:
                    return null;
            }
        }

        void Update()
        {
            while (answers.TryDequeue(out Action answer)) answer();
        }
    }
}
