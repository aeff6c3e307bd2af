// Stand-in for the Unity engine: UnityEngine.WWW, a download through HttpClient (file:// read from
// disk). It finishes in the background; isDone tells when.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Runs the fetch as a background task from the constructor; isDone, error, bytes and texture
    /// read that task's outcome.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        readonly Task<byte[]> task;
        Texture2D tex;

        public WWW(string url)
        {
            task = Fetch(url);
        }

        static async Task<byte[]> Fetch(string url)
        {
            var uri = new Uri(url);
            if (uri.IsFile) return await File.ReadAllBytesAsync(uri.LocalPath);
            using (HttpResponseMessage r = await client.GetAsync(uri))
            {
                if (!r.IsSuccessStatusCode) throw new HttpRequestException((int)r.StatusCode + " " + r.ReasonPhrase);
                return await r.Content.ReadAsByteArrayAsync();
            }
        }

        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }

        public string error
        {
            get
            {
                if (!task.IsCompleted || task.IsCompletedSuccessfully) return null;
                return task.Exception?.GetBaseException().Message ?? "canceled";
            }
        }

        public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }


        /// <summary>The downloaded image, or a blank 8x8 texture when the data is not one.</summary>
        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    if (!tex.LoadImage(bytes)) tex = new Texture2D(8, 8);
                }
                return tex;
            }
        }

        /// <summary>
        /// Empty here: a pending download keeps running, whereas Unity's Dispose aborts it.
        /// </summary>
        public void Dispose() { }
    }
}
