// Plain stand-in of the Unity engine (stubs/UnityEngine): WWW really reads file:// and http:// URLs.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        public string error { get; private set; }
        byte[] bytes;
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>
        /// Blocks until the read ends, unlike Unity's WWW, which downloads in the background.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://")) bytes = File.ReadAllBytes(url.Substring(7));
                else using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                    bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception ex) { error = ex.Message; }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
    }
}
