// Plain stand-in for the Unity engine (UnityEngine): WWW and WWWForm doing real HTTP with HttpClient (HTTP_PROXY honoured, 10 s timeout).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        byte[] data = new byte[0];

        public WWW(string url) : this(url, null) { }

        // A form makes it a POST of the fields, url-encoded.
        public WWW(string url, WWWForm form)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url))
                    {
                        if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                        using (var response = await client.SendAsync(request, cancel.Token))
                        {
                            data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                            if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                done = true;
            });
        }

        public bool isDone => done;
        /// <summary>
        /// Jumps straight from 0 to 1 when the request ends; Unity's WWW reports the download's
        /// progress in between.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public string error { get; private set; }
        public byte[] bytes => done ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture => done && error == null ? Texture2D.FromImage(data, "") : null;
        public override bool keepWaiting => !done;

        public void Dispose() => cancel.Cancel();

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
