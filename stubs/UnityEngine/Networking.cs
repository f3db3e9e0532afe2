// Stand-in for the Unity engine's web requests (UnityEngine.Networking): UnityWebRequest with its
// upload, download and certificate handlers, the form serializers, IMultipartFormSection and
// WWWForm. A request is sent over System.Net.Http; its async operation is done when the reply (or
// the failure) has arrived, so a coroutine that yields it resumes on the next frame after that.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWWForm { }
}

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public partial class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
        internal bool Validate(byte[] certificateData) => ValidateCertificate(certificateData);
        public void Dispose() { }
    }

    public abstract partial class UploadHandler : IDisposable
    {
        public string contentType { get; set; }
        public byte[] data { get; protected set; }
        public void Dispose() { }
    }

    public sealed partial class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public partial class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        public void Dispose() { }
    }

    public sealed partial class DownloadHandlerBuffer : DownloadHandler { }

    public sealed partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal void Finish() { isDone = true; }
    }

    public partial class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        readonly CancellationTokenSource abort = new CancellationTokenSource();
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds; 0 waits for ever.</summary>
        public int timeout { get; set; }
        public int redirectLimit { get; set; } = 32;
        public bool useHttpContinue { get; set; } = true;
        public bool chunkedTransfer { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone => operation != null && operation.isDone;
        /// <summary>
        /// Progress in this stub is only 0 before the reply has arrived and 1 after, unlike Unity,
        /// which reports fractional progress while the body transfers.
        /// </summary>
        public float uploadProgress => isDone ? 1f : 0f;
        public float downloadProgress => isDone ? 1f : 0f;
        public ulong uploadedBytes => isDone && uploadHandler?.data != null ? (ulong)uploadHandler.data.Length : 0ul;
        public ulong downloadedBytes => (ulong)(downloadHandler?.data?.Length ?? 0);

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;
        public string GetRequestHeader(string name) => requestHeaders.TryGetValue(name, out var value) ? value : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second SendWebRequest here silently starts a new send with a fresh operation,
            // unlike Unity, which throws InvalidOperationException when a request is sent twice.
            operation = new UnityWebRequestAsyncOperation();
            Task.Run(Send);
            return operation;
        }

        async Task Send()
        {
            var handler = new HttpClientHandler { AllowAutoRedirect = redirectLimit > 0, MaxAutomaticRedirections = Math.Max(redirectLimit, 1) };
            if (certificateHandler != null)
                handler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => certificateHandler.Validate(cert.GetRawCertData());
            try
            {
                using var client = new HttpClient(handler) { Timeout = timeout > 0 ? TimeSpan.FromSeconds(timeout) : Timeout.InfiniteTimeSpan };
                using var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler?.data != null)
                {
                    request.Content = new ByteArrayContent(uploadHandler.data);
                    if (!string.IsNullOrEmpty(uploadHandler.contentType))
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                }
                foreach (var header in requestHeaders)
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                request.Headers.ExpectContinue = useHttpContinue && request.Content != null;
                if (chunkedTransfer) request.Headers.TransferEncodingChunked = true;
                using var response = await client.SendAsync(request, abort.Token);
                responseCode = (long)response.StatusCode;
                byte[] body = await response.Content.ReadAsByteArrayAsync(abort.Token);
                if (downloadHandler != null) downloadHandler.data = body;
                if (responseCode >= 400) { isHttpError = true; error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase; }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = abort.IsCancellationRequested ? "Request aborted" : e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
            }
            operation.Finish();
        }

        public void Abort() => abort.Cancel();

        public void Dispose()
        {
            abort.Cancel();
            certificateHandler?.Dispose(); uploadHandler?.Dispose(); downloadHandler?.Dispose();
        }

        public static byte[] SerializeSimpleForm(Dictionary<string, string> formFields) =>
            Encoding.UTF8.GetBytes(string.Join("&", formFields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));

        public static byte[] GenerateBoundary()
        {
            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            var random = new System.Random();
            return Encoding.ASCII.GetBytes(Enumerable.Range(0, 40).Select(_ => chars[random.Next(chars.Length)]).ToArray());
        }

        public static byte[] SerializeFormSections(List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            var body = new List<byte>();
            foreach (var section in multipartFormSections)
            {
                string head = "\r\n--" + Encoding.ASCII.GetString(boundary) + "\r\nContent-Disposition: form-data; name=\"" + section.sectionName + "\""
                    + (section.fileName != null ? "; filename=\"" + section.fileName + "\"" : "")
                    + (section.contentType != null ? "\r\nContent-Type: " + section.contentType : "") + "\r\n\r\n";
                body.AddRange(Encoding.UTF8.GetBytes(head));
                body.AddRange(section.sectionData);
            }
            return body.ToArray();
        }
    }
}
