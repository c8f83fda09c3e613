// Stand-in for the engine's WWW (UnityEngine): a real HTTP POST of the body to the address, run in
// the background; isDone, error and bytes tell how it went.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;

        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public bool isDone => done;

        public WWW(string url, byte[] postData)
        {
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage response = await client.PostAsync(url, new ByteArrayContent(postData), cancel.Token);
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
                done = true;
            });
        }

        public void Dispose() => cancel.Cancel();
    }
}
