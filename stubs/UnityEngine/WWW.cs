// Stand-in for UnityEngine.WWW (Unity engine): a real request made in the background (http, https
// and file URLs); a coroutine that yields it resumes once it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private static int inFlight;

        private volatile bool done;
        private byte[] data;
        private string failure;

        public string url { get; private set; }

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            System.Threading.Interlocked.Increment(ref inFlight);
            Task.Run(() => Fetch(postData, headers));
        }

        /// <summary>Requests not done yet; the start waits for them between frames, so that runs repeat.</summary>
        public static int InFlight { get { return inFlight; } }

        public bool isDone { get { return done; } }

        public string error { get { return done ? failure : null; } }

        public byte[] bytes { get { return done ? data ?? new byte[0] : new byte[0]; } }

        public string text { get { return done && data != null ? Encoding.UTF8.GetString(data) : string.Empty; } }

        /// <summary>
        /// No bundle format is stood in for: like Unity with data that is not a bundle, this is null
        /// (the callers read it only after a request without error; their bundle hosts do not resolve).
        /// </summary>
        public AssetBundle assetBundle { get { return null; } }

        public void Dispose()
        {
        }

        private void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        else
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (var response = client.SendAsync(request).GetAwaiter().GetResult())
                {
                    data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception exception)
            {
                failure = exception.GetBaseException().Message;
            }
            finally
            {
                done = true;
                System.Threading.Interlocked.Decrement(ref inFlight);
            }
        }
    }
}
