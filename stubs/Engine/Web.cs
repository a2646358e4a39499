// Stand-in for the Unity engine's web requests (WWW, UnityWebRequest) over HttpClient. A request is answered when it is made; the
// coroutine that yields it resumes the next frame. The setting GAME_SERVER (the servers' stand-in, e.g.
// http://127.0.0.1:5080) is used as the HTTP proxy, so the hosts the scripts name reach it and nothing outside.
using System;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    internal static class Http
    {
        internal static (long code, string text, byte[] bytes, string error) Send(string method, string url, string body = null)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            using HttpClient client = new HttpClient(new HttpClientHandler { Proxy = server == null ? null : new WebProxy(server), UseProxy = server != null });
            try
            {
                HttpResponseMessage r = client.Send(new HttpRequestMessage(new HttpMethod(method), url) { Content = body == null ? null : new StringContent(body) });
                byte[] bytes = r.Content.ReadAsByteArrayAsync().Result;
                return ((long)r.StatusCode, Encoding.UTF8.GetString(bytes), bytes, r.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase);
            }
            catch (HttpRequestException e) { return (0, "", new byte[0], e.Message); }
        }
    }

    public class WWW : YieldInstruction
    {
        public string text, error;
        public byte[] bytes;
        public WWW(string url) { (_, text, bytes, error) = Http.Send("GET", url); }
        public Texture2D texture => new Texture2D(bytes);
    }

    /// <summary>Holds the image's bytes as they came: no decoding, the renderer isn't rebuilt.</summary>
    public class Texture2D : Texture
    {
        readonly byte[] data;
        internal Texture2D(byte[] data) { this.data = data; }
        public byte[] GetRawTextureData() => data;
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        string method, url, body;
        public DownloadHandler downloadHandler = new DownloadHandler();
        public string error;
        public long responseCode;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { method = "GET", url = uri };
        public static UnityWebRequest Put(string uri, string bodyData) => new UnityWebRequest { method = "PUT", url = uri, body = bodyData };
        public static UnityWebRequest Post(string uri, string postData) => new UnityWebRequest { method = "POST", url = uri, body = postData };
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest { method = "DELETE", url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            (responseCode, downloadHandler.text, _, error) = Http.Send(method, url, body);
            return new UnityWebRequestAsyncOperation();
        }
    }

    public class DownloadHandler
    {
        public string text;
    }

    public class UnityWebRequestAsyncOperation : YieldInstruction { }
}

// Namespaces RoomView imports; nothing of theirs is used.
namespace Facebook.Unity { internal class Unused { } }
namespace Facebook.MiniJSON { internal class Unused { } }
namespace Win { internal class Unused { } }
