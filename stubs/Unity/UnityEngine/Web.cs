// Stand-in for Unity's legacy UnityEngine.WWW and WWWForm: real HTTP through System.Net.Http.HttpClient.
// The request starts when the WWW is made (GET, or POST of the form as application/x-www-form-urlencoded) and runs
// in the background, one at a time a server in the order they were made; a coroutine that does `yield return www`
// waits until it is done (WWW is a CustomYieldInstruction). An address starting with https://games.example/ (the
// game's own web service) goes to the setting GAME_WEB_URL (default http://127.0.0.1:8080/) followed by the rest of
// the address, read at each request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        const string GameHost = "https://games.example/";
        // One connection a server: the uploads of one frame (a purchase's stats, then those of the first drone's sale)
        // reach the service in the order the game made them.
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { MaxConnectionsPerServer = 1 }) { Timeout = TimeSpan.FromSeconds(60) };

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        volatile float received;
        byte[] data = Array.Empty<byte>();
        string failure;
        readonly int madeInFrame = Time.frameCount;

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            string target = Resolve(url);
            byte[] body = form?.data;
            _ = Fetch(target, body); // started here, in order; it goes on on its own
        }

        public string url { get; }
        public bool isDone => done;
        /// <summary>Download progress 0..1 (1 once done).</summary>
        public float progress => done ? 1f : received;
        /// <summary>null on success; otherwise the failure (e.g. "404 Not Found" or the connection error).</summary>
        public string error => done ? failure : null;
        public byte[] bytes => done ? data : Array.Empty<byte>();
        public string text => done ? Decode(data) : "";

        /// <summary>A new texture loaded from the downloaded image on each read (Texture2D.LoadImage: PNG/JPEG size,
        /// 8x8 for other data), null while loading or after an error.</summary>
        public Texture2D texture
        {
            get
            {
                if (!done || failure != null) return null;
                var t = new Texture2D(2, 2);
                t.LoadImage(data);
                return t;
            }
        }

        // As in Unity, a coroutine that yields the request goes on no sooner than the frame after it was made.
        public override bool keepWaiting => !done || Time.frameCount == madeInFrame;

        public void Dispose() => cancel.Cancel();

        static string Resolve(string url)
        {
            if (url == null || !url.StartsWith(GameHost, StringComparison.OrdinalIgnoreCase)) return url;
            string root = Environment.GetEnvironmentVariable("GAME_WEB_URL");
            if (string.IsNullOrEmpty(root)) root = "http://127.0.0.1:8080/";
            return root.TrimEnd('/') + "/" + url.Substring(GameHost.Length);
        }

        async Task Fetch(string target, byte[] body)
        {
            try
            {
                HttpResponseMessage response;
                if (body == null)
                    response = await client.GetAsync(target, HttpCompletionOption.ResponseHeadersRead, cancel.Token).ConfigureAwait(false);
                else
                {
                    var content = new ByteArrayContent(body);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    response = await client.PostAsync(target, content, cancel.Token).ConfigureAwait(false);
                }
                using (response)
                {
                    long? length = response.Content.Headers.ContentLength;
                    using var stream = await response.Content.ReadAsStreamAsync(cancel.Token).ConfigureAwait(false);
                    var buffer = new MemoryStream();
                    var chunk = new byte[16384];
                    int n;
                    while ((n = await stream.ReadAsync(chunk, cancel.Token).ConfigureAwait(false)) > 0)
                    {
                        buffer.Write(chunk, 0, n);
                        if (length > 0) received = Math.Min(0.99f, (float)buffer.Length / length.Value);
                    }
                    data = buffer.ToArray();
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e is OperationCanceledException && cancel.IsCancellationRequested ? "Request aborted" : e.Message;
            }
            finally
            {
                done = true;
            }
        }

        static string Decode(byte[] b)
        {
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        /// <summary>The fields as application/x-www-form-urlencoded bytes (UTF-8).</summary>
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
