// Stand-in for the Unity engine (UnityEngine): WWW, a download run on a background task while frames go on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false });
        private static readonly List<WWW> running = new List<WWW>();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private readonly Task task;
        private volatile bool done;
        private byte[] data = new byte[0];
        private string failure;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            lock (running) running.Add(this);
            task = Task.Run(() => Fetch(postData, headers));
        }

        public string url { get; }
        public bool isDone => done;
        public string error => done ? failure : null;
        public byte[] bytes => done ? data : new byte[0];
        public string text => Decode(bytes);

        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
        /// <summary>
        /// threeD and stream are ignored and the downloaded bytes are kept undecoded, while Unity
        /// decodes them into audio.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) =>
            new AudioClip { name = Path.GetFileNameWithoutExtension(url), data = done ? data : null, type = audioType };

        public void Dispose()
        {
            cancel.Cancel();
            lock (running) running.Remove(this);
        }

        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);

        private async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                // Only file URLs and loopback hosts are fetched, and any other host fails with an
                // error, where Unity's WWW reaches the network.
                if (uri.IsFile)
                {
                    if (!File.Exists(uri.LocalPath)) throw new IOException("Couldn't open file " + uri.LocalPath);
                    data = await File.ReadAllBytesAsync(uri.LocalPath, cancel.Token);
                }
                else if (!uri.IsLoopback)
                    failure = "Couldn't resolve host '" + uri.Host + "' (only loopback is reachable here)";
                else
                {
                    var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                    if (postData != null) request.Content = new ByteArrayContent(postData);
                    if (headers != null)
                        foreach (var h in headers)
                            if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using HttpResponseMessage response = await http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                    using Stream body = await response.Content.ReadAsStreamAsync(cancel.Token);
                    var buffer = new MemoryStream();
                    await body.CopyToAsync(buffer, cancel.Token);
                    data = buffer.ToArray();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (OperationCanceledException) when (cancel.IsCancellationRequested) { failure = "Aborted"; }
            catch (Exception e) { failure = e.InnerException?.Message ?? e.Message; }
            done = true;
            lock (running) running.Remove(this);
        }

        // Text as the engine gives it: UTF-8 without a byte order mark.
        internal static string Decode(byte[] data)
        {
            string s = Encoding.UTF8.GetString(data);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }

        internal static void WaitForAny(int milliseconds)
        {
            Task[] tasks;
            lock (running) tasks = running.Where(w => !w.done).Select(w => w.task).ToArray();
            if (tasks.Length > 0) Task.WaitAny(tasks, milliseconds);
        }

        internal static void DisposeAll()
        {
            WWW[] all;
            lock (running) all = running.ToArray();
            foreach (WWW w in all) w.Dispose();
        }
    }
}
