// Part of the stand-in for the Unity engine: WWW and UnityWebRequest over HttpClient (file:// from the disk). A
// request started in frame N is complete when frame N+1 begins (Step waits at most 15 s), never by wall clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class WebResult
    {
        public byte[] data = new byte[0];
        public long code;
        public string reason;
        public string error;           // null on success
        public bool networkError;
    }

    internal static class Web
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<(Task<WebResult> task, Action<WebResult> apply)> pending = new List<(Task<WebResult>, Action<WebResult>)>();

        internal static void Start(string url, string method, byte[] body, Dictionary<string, string> headers, Action<WebResult> apply)
        {
            pending.Add((FetchAsync(url, method, body, headers), apply));
        }

        /// <summary>Waits (at most timeout in all) for every request started so far and delivers the results
        /// in the order the requests were started.</summary>
        internal static void CompleteAll(TimeSpan timeout)
        {
            if (pending.Count == 0) return;
            var jobs = pending.ToArray();
            pending.Clear();
            DateTime deadline = DateTime.UtcNow + timeout;
            foreach (var job in jobs)
            {
                TimeSpan left = deadline - DateTime.UtcNow;
                WebResult r = job.task.Wait(left > TimeSpan.Zero ? left : TimeSpan.Zero)
                    ? job.task.Result
                    : new WebResult { error = "Request timeout", networkError = true };
                try { job.apply(r); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Clear() => pending.Clear();

        static async Task<WebResult> FetchAsync(string url, string method, byte[] body, Dictionary<string, string> headers)
        {
            await Task.Yield();
            try
            {
                if (string.IsNullOrEmpty(url)) return new WebResult { error = "Malformed URL", networkError = true };
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = url.Substring(7);
                    if (!File.Exists(path)) path = Uri.UnescapeDataString(path);
                    if (!File.Exists(path)) return new WebResult { error = "Couldn't open file " + path, networkError = true };
                    return new WebResult { data = File.ReadAllBytes(path), code = 200, reason = "OK" };
                }
                if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    return new WebResult { error = "Malformed URL", networkError = true };

                var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null) request.Content = new ByteArrayContent(body);
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            if (request.Content == null) request.Content = new ByteArrayContent(new byte[0]);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    var r = new WebResult
                    {
                        data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false),
                        code = (long)response.StatusCode,
                        reason = response.ReasonPhrase,
                    };
                    if (r.code >= 400) r.error = r.code + " " + r.reason;
                    return r;
                }
            }
            catch (Exception)
            {
                return new WebResult { error = "Cannot connect to destination host", networkError = true };
            }
        }
    }

    /// <summary>A GET download; yield it in a coroutine. error is null on success; texture has the PNG's size
    /// (8 x 8 for other data).</summary>
    public class WWW : IDisposable
    {
        WebResult result;

        public void Dispose() { }

        public WWW(string url) { Web.Start(url, "GET", null, new Dictionary<string, string>(), r => result = r); }

        public bool isDone => result != null;
        public string error => result?.error;
        public string text
        {
            get
            {
                if (result == null) return "";
                string s = Encoding.UTF8.GetString(result.data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
        /// <summary>A new texture sized from the downloaded PNG (8 x 8 when the data is no PNG).</summary>
        public Texture2D texture => Texture2D.TryPngSize(result?.data, out int w, out int h) ? new Texture2D(w, h) : new Texture2D(8, 8);
    }
}

namespace UnityEngine.Networking
{
    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public abstract class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>What Send returns: done in the frame after the request started.</summary>
    public sealed class UnityWebRequestAsyncOperation
    {
        internal bool done;
    }

    /// <summary>An HTTP request. isHttpError: status 400 and above (error "HTTP/1.1 404 Not Found"); no answer
    /// gives responseCode 0. file:// URLs read the file (status 200).</summary>
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Does nothing in this stub, so a request already sent still completes and fills res and
        /// the download handler. Unity's Dispose aborts a request still in progress and frees it.
        /// </summary>
        public void Dispose() { }

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        WebResult res;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        public UnityWebRequestAsyncOperation Send()
        {
            // In this stub, a second Send returns the first call's operation, and the request goes
            // out only once. Unity throws InvalidOperationException when a request that was
            // already sent is sent again.
            if (operation != null) return operation;
            operation = new UnityWebRequestAsyncOperation();
            Web.Start(url, method ?? "GET", uploadHandler?.data, new Dictionary<string, string>(requestHeaders), r =>
            {
                res = r;
                if (downloadHandler != null) downloadHandler.data = r.data;
                operation.done = true;
            });
            return operation;
        }

        public bool isHttpError => res != null && !res.networkError && res.code >= 400;
        public string error => res == null ? null : res.networkError ? res.error : res.code >= 400 ? "HTTP/1.1 " + res.code + " " + res.reason : null;
        public long responseCode => res != null && !res.networkError ? res.code : 0;
    }
}
