// Stands in for UnityEngine.Networking.UnityWebRequest: real HTTP (HttpClient), done when sent; every http(s) request goes to UNITY_WEB_BASE on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public string url, method;
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public bool isDone { get; private set; }
        public string error { get; private set; }
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public UnityWebRequest(string url, string method = "GET") { this.url = url; this.method = method; }

        public void SetRequestHeader(string name, string value) { if (value != null) headers[name] = value; }

        /// <summary>
        /// The request runs to completion inside this call, so error, downloadHandler and isDone
        /// are already set when it returns, unlike Unity, where the request continues in the
        /// background and isDone turns true on a later frame.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var r = Web.Send(url, method, headers, uploadHandler?.data);
            downloadHandler?.Receive(r.Body);
            error = r.Error;
            isDone = true;
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        /// <summary>Lets go of the handlers and the response they hold.</summary>
        public void Dispose() { uploadHandler = null; downloadHandler = null; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone => true;
    }

    public class UploadHandler { public byte[] data { get; internal set; } }

    public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }

    public abstract class DownloadHandler
    {
        public byte[] data { get; private set; }
        public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
        internal virtual void Receive(byte[] body) { data = body; }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        // Images are not decoded here: any received body gives a blank texture.
        internal override void Receive(byte[] body) { base.Receive(body); texture = body != null && body.Length > 0 ? new Texture2D(2, 2) : null; }
    }

    public class CertificateHandler
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
    }

    /// <summary>The shared transport of UnityWebRequest and WWW.</summary>
    internal static class Web
    {
        internal class Result { public string Error; public byte[] Body = new byte[0]; public Dictionary<string, string> Headers = new Dictionary<string, string>(); }

        /// <summary>
        /// Redirects are not followed and the timeout is fixed at 10 seconds, unlike Unity, which
        /// follows redirects by default and has no timeout unless one is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = false, UseCookies = false }) { Timeout = TimeSpan.FromSeconds(10) };

        internal static Result Send(string url, string method, Dictionary<string, string> headers, byte[] body)
        {
            var r = new Result();
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
                if (File.Exists(path)) r.Body = File.ReadAllBytes(path);
                else r.Error = "Cannot connect to destination host";
                return r;
            }
            try
            {
                var uri = new Uri(url);
                var req = new HttpRequestMessage(new HttpMethod(method), uri);
                // Every request goes to this machine (UNITY_WEB_BASE, else the server stand-in's port), never to the host the code names.
                string b = Environment.GetEnvironmentVariable("UNITY_WEB_BASE");
                req.RequestUri = new Uri((string.IsNullOrEmpty(b) ? "http://127.0.0.1:5217" : b).TrimEnd('/') + uri.PathAndQuery);
                req.Headers.Host = uri.Authority;
                if (body != null) req.Content = new ByteArrayContent(body);
                foreach (var h in headers)
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                        req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var resp = client.Send(req);
                r.Body = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                foreach (var h in resp.Headers) r.Headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                foreach (var h in resp.Content.Headers) r.Headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                if ((int)resp.StatusCode >= 400) r.Error = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e)
            {
                r.Error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            return r;
        }
    }
}
