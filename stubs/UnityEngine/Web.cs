// Stand-in for the Unity engine's web access: UnityWebRequest (the old Send/isError API), WWW and WWWForm, on System.Net.Http.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public class WWW
    {
        public static string EscapeURL(string s) => HttpUtility.UrlEncode(s);
    }

    public class WWWForm { }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
    }

    // The request runs on a worker thread; its outcome is copied into the request when the main thread asks isDone.
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest request;
        internal Task<byte[]> task;
        public override bool isDone
        {
            get
            {
                if (!done && task.IsCompleted)
                {
                    done = true;
                    if (task.IsCompletedSuccessfully) request.downloadHandler.data = task.Result;
                    else { request.isError = true; request.error = task.Exception?.GetBaseException().Message ?? "Request aborted"; }
                }
                return done;
            }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly string url, method;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; internal set; }
        public bool isError { get; internal set; }
        public long responseCode { get; private set; }

        UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");
        /// <summary>
        /// The form is ignored: every POST is sent with an empty url-encoded body, while Unity's
        /// Post sends the form's fields.
        /// </summary>
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, "POST");

        public AsyncOperation Send() => new UnityWebRequestAsyncOperation { request = this, task = Fetch() };

        async Task<byte[]> Fetch()
        {
            using HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), url);
            if (method == "POST") msg.Content = new FormUrlEncodedContent(Array.Empty<System.Collections.Generic.KeyValuePair<string, string>>());
            using HttpResponseMessage res = await client.SendAsync(msg, cancel.Token).ConfigureAwait(false);
            responseCode = (long)res.StatusCode;
            return await res.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
        }

        public void Dispose() => cancel.Cancel();
    }
}
