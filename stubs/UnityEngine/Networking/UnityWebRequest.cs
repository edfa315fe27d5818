// Stand-in for Unity's engine (UnityEngine.Networking), written from its callers: a sent request
// completes on a later frame with the answer of the handler the host registered for the URL's base
// (Host.RegisterWebHandler); a URL with no handler ends in a network error.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        private readonly string _url;
        private readonly string _method;
        private UnityWebRequestAsyncOperation _operation;

        internal UnityWebRequest(string url, string method)
        {
            _url = url;
            _method = method;
            downloadHandler = new DownloadHandler();
        }

        public DownloadHandler downloadHandler { get; internal set; }

        public bool isDone { get; private set; }

        public bool isNetworkError { get; private set; }

        public string error { get; private set; }

        public Result result { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET");
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second send returns the same operation here, where Unity throws an
            // InvalidOperationException for a request already sent.
            if (_operation == null)
            {
                _operation = new UnityWebRequestAsyncOperation();
                _operation.Step = op => Complete();
                Engine.AddOperation(_operation);
            }
            return _operation;
        }

        [Obsolete("Use SendWebRequest")]
        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose frees the request's native resources and its
        /// handlers.
        /// </summary>
        public void Dispose()
        {
        }

        private void Complete()
        {
            WebResponse response = Engine.HandleWeb(new WebRequestInfo(_method, _url));
            if (response == null)
            {
                isNetworkError = true;
                result = Result.ConnectionError;
                error = "Cannot resolve destination host";
            }
            else
            {
                byte[] data = response.Bytes ?? Encoding.UTF8.GetBytes(response.Text ?? string.Empty);
                downloadHandler.Receive(data);
                if (response.StatusCode >= 400)
                {
                    result = Result.ProtocolError;
                    error = "HTTP/1.1 " + response.StatusCode;
                }
                else
                {
                    result = Result.Success;
                }
            }
            isDone = true;
            _operation.progress = 1f;
            _operation.isDone = true;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
        private byte[] _data = new byte[0];

        internal virtual void Receive(byte[] data)
        {
            _data = data;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(_data); }
        }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D _texture;

        internal override void Receive(byte[] data)
        {
            base.Receive(data);
            _texture = new Texture2D(2, 2);
            _texture.LoadImage(data);
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            DownloadHandlerTexture handler = www.downloadHandler as DownloadHandlerTexture;
            return handler != null ? handler._texture : null;
        }
    }

    public static class UnityWebRequestTexture
    {
        /// <summary>
        /// nonReadable is ignored here; in Unity true keeps the texture's pixels unreadable from
        /// script.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            UnityWebRequest request = new UnityWebRequest(uri, "GET");
            request.downloadHandler = new DownloadHandlerTexture();
            return request;
        }
    }
}
