// Host side of the Unity stand-in, not Unity API: what a web handler registered with
// Host.RegisterWebHandler receives and answers (the web service stand-ins implement it).
namespace UnityEngine
{
    public sealed class WebRequestInfo
    {
        public WebRequestInfo(string method, string url)
        {
            Method = method;
            Url = url;
        }

        /// <summary>"GET" (the only method the game sends).</summary>
        public string Method { get; private set; }

        /// <summary>The full URL, query string included.</summary>
        public string Url { get; private set; }
    }

    public sealed class WebResponse
    {
        public int StatusCode { get; set; } = 200;

        /// <summary>The body as text (used when Bytes is null).</summary>
        public string Text { get; set; }

        /// <summary>The body as bytes (an image, for instance).</summary>
        public byte[] Bytes { get; set; }
    }
}
