// Part of the stand-in for the Unity engine: WWW, WWWForm and UnityWebRequest. http(s) goes through one shared
// HttpClient, file:// through the file system. A request started in frame N is complete when frame N+1 begins
// (EngineHost.Step waits for it, at most 15 s), so results never depend on the wall clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    internal sealed class WebResult
    {
        public byte[] data = new byte[0];
        public long code;
        public string reason;
        public string error;           // null on success
        public bool networkError;
        public Dictionary<string, string> headers = new Dictionary<string, string>();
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
                    foreach (var h in response.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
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

    /// <summary>
    /// A download (GET, or POST with post data). Yield it in a coroutine; it is done in the next frame.
    /// error is null on success ("404 Not Found" for an HTTP error, a message when the file or host is
    /// missing); texture has the PNG's size (8 x 8 for other data).
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        WebResult result;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var h = new Dictionary<string, string>();
            if (postData != null) h["Content-Type"] = "application/x-www-form-urlencoded";
            if (headers != null) foreach (var kv in headers) h[kv.Key] = kv.Value;
            Web.Start(url, postData != null ? "POST" : "GET", postData, h, r => result = r);
        }

        public string url { get; }
        public bool isDone => result != null;
        public float progress => isDone ? 1f : 0f;
        public override bool keepWaiting => !isDone;
        public string error => result?.error;
        public byte[] bytes => result != null ? result.data : new byte[0];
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
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }
        public Dictionary<string, string> responseHeaders => result != null ? result.headers : new Dictionary<string, string>();
        public void Dispose() { }
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
    }

    /// <summary>Form fields sent url-encoded.</summary>
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public byte[] data
        {
            get
            {
                var parts = new List<string>();
                foreach (var f in fields) parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
                return Encoding.UTF8.GetBytes(string.Join("&", parts));
            }
        }
        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
    }
}

namespace UnityEngine.Networking
{
    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public abstract class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    /// <summary>
    /// An HTTP request. Send()/SendWebRequest() start it and return an operation that is done in the next
    /// frame. isHttpError: status 400 and above (error "HTTP/1.1 404 Not Found"); isNetworkError: no answer
    /// (responseCode 0). file:// URLs read the file (status 200).
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE";

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        WebResult res;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest() : this(null, kHttpVerbGET) { }
        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);
        /// <summary>POST of the string's UTF-8 bytes as application/x-www-form-urlencoded.</summary>
        public static UnityWebRequest Post(string uri, string postData) => Post(uri, postData, "application/x-www-form-urlencoded");
        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")));
            r.uploadHandler.contentType = contentType;
            return r;
        }
        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data));
            r.uploadHandler.contentType = "application/x-www-form-urlencoded";
            return r;
        }
        public static UnityWebRequest Put(string uri, string bodyData) => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(bodyData ?? "")));

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }
        public bool chunkedTransfer { get; set; }

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;
        public string GetRequestHeader(string name) => requestHeaders.TryGetValue(name, out string v) ? v : null;
        public string GetResponseHeader(string name)
        {
            if (res == null) return null;
            foreach (var kv in res.headers) if (kv.Key.Equals(name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return null;
        }
        public Dictionary<string, string> GetResponseHeaders() => res?.headers;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) return operation;
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            var headers = new Dictionary<string, string>(requestHeaders);
            if (uploadHandler != null && uploadHandler.contentType != null && !headers.ContainsKey("Content-Type")) headers["Content-Type"] = uploadHandler.contentType;
            Web.Start(url, method ?? kHttpVerbGET, uploadHandler?.data, headers, r =>
            {
                res = r;
                if (downloadHandler != null) { downloadHandler.data = r.data; downloadHandler.isDone = true; }
                operation.Complete();
            });
            return operation;
        }
        public UnityWebRequestAsyncOperation Send() => SendWebRequest();

        public bool isDone => res != null;
        public bool isNetworkError => res != null && res.networkError;
        public bool isHttpError => res != null && !res.networkError && res.code >= 400;
        public Result result => res == null ? Result.InProgress : res.networkError ? Result.ConnectionError : res.code >= 400 ? Result.ProtocolError : Result.Success;
        public string error => res == null ? null : res.networkError ? res.error : res.code >= 400 ? "HTTP/1.1 " + res.code + " " + res.reason : null;
        public long responseCode => res != null && !res.networkError ? res.code : 0;
        public float downloadProgress => isDone ? 1f : 0f;
        public float uploadProgress => isDone ? 1f : 0f;
        public ulong downloadedBytes => res != null ? (ulong)res.data.Length : 0;
        public void Abort() { }
        public void Dispose() { }
    }
}
