/*
 * Holds everything needed to describe one outgoing Unity web request, and reports on the live
 * UnityWebRequest once one is attached. Callers fill in the address, body or form data, headers,
 * timing and redirect options, and the upload, download and certificate handlers. After that,
 * outside code hands in the running request through ActiveRequest. The progress, byte-count and
 * header members read from that live request while it is attached and fall back to stored or zero
 * values when it is not. Cancel aborts the live request once, marks it aborted and detaches it, so
 * later reads behave as if nothing was ever sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Each setting is a plain field behind a get/set property, and many also have getter methods that
/// return that same field. None of them check values or touch the live request.
/// </summary>
public class WebRequestWrapper
{
    private string requestUrl;
    private string contentType;
    private object userData;
    private string bodyText;
    private byte[] bodyBytes;
    /// <summary>
    /// The nullable fields, this one and the redirect and continue options below, can tell a value
    /// that was never set apart from an explicit zero or false. No code here gives them a default.
    /// </summary>
    private int? timeout;
    private string charset;
    private int retryCount;
    private float delaySeconds;
    private Action<RecordException, int> completedCallback;
    /// <summary>
    /// Only the property setter changes this flag. Nothing here reads it to block later changes to
    /// the settings.
    /// </summary>
    private bool isSent;
    private bool? chunkedTransfer;
    private bool? useHttpContinue;
    private int? maxRedirects;
    private bool isStreaming;
    private WWWForm form;
    private Dictionary<string, string> formFields;
    private List<IMultipartFormSection> multipartSections;
    private CertificateHandler certificatePolicy;
    private UploadHandler uploader;
    private DownloadHandler downloader;
    private Dictionary<string, string> headers;
    /// <summary>
    /// This is the only link to the running request. It is null before outside code sets it and
    /// again after Cancel, and every live-reading member checks it first.
    /// </summary>
    private UnityWebRequest activeRequest;
    private bool isAborted;

    public WebRequestWrapper()
    {
    }

    public string RequestUrl
    {
        get { return requestUrl; }
        set { requestUrl = value; }
    }

    public string ContentType
    {
        get { return contentType; }
        set { contentType = value; }
    }

    public object UserData
    {
        get { return userData; }
        set { userData = value; }
    }

    public string BodyText
    {
        get { return bodyText; }
        set { bodyText = value; }
    }

    public byte[] BodyBytes
    {
        get { return bodyBytes; }
        set { bodyBytes = value; }
    }

    public int? Timeout
    {
        get { return timeout; }
        set { timeout = value; }
    }

    public string Charset
    {
        get { return charset; }
        set { charset = value; }
    }

    public int RetryCount
    {
        get { return retryCount; }
        set { retryCount = value; }
    }

    public float DelaySeconds
    {
        get { return delaySeconds; }
        set { delaySeconds = value; }
    }

    public Action<RecordException, int> CompletedCallback
    {
        get { return completedCallback; }
        set { completedCallback = value; }
    }

    public bool IsSent
    {
        get { return isSent; }
        set { isSent = value; }
    }

    public bool? ChunkedTransfer
    {
        get { return chunkedTransfer; }
        set { chunkedTransfer = value; }
    }

    public bool? UseHttpContinue
    {
        get { return useHttpContinue; }
        set { useHttpContinue = value; }
    }

    public int? MaxRedirects
    {
        get { return maxRedirects; }
        set { maxRedirects = value; }
    }

    public bool IsStreaming
    {
        get { return isStreaming; }
        set { isStreaming = value; }
    }

    public WWWForm Form
    {
        get { return form; }
        set { form = value; }
    }

    public Dictionary<string, string> FormFields
    {
        get { return formFields; }
        set { formFields = value; }
    }

    public List<IMultipartFormSection> MultipartSections
    {
        get { return multipartSections; }
        set { multipartSections = value; }
    }

    public CertificateHandler CertificatePolicy
    {
        get { return certificatePolicy; }
        set { certificatePolicy = value; }
    }

    public UploadHandler Uploader
    {
        get { return uploader; }
        set { uploader = value; }
    }

    public DownloadHandler Downloader
    {
        get { return downloader; }
        set { downloader = value; }
    }

    /// <summary>
    /// The getter creates an empty dictionary on first read. Assigning null is allowed, and the
    /// next read replaces it with a fresh empty dictionary, so this getter never returns null.
    /// </summary>
    public Dictionary<string, string> Headers
    {
        get
        {
            if (headers == null)
            {
                headers = new Dictionary<string, string>();
            }
            return headers;
        }
        set { headers = value; }
    }

    /// <summary>
    /// Outside code can attach a request but cannot read it back. Only members of this class reach
    /// the live request.
    /// </summary>
    public UnityWebRequest ActiveRequest
    {
        private get { return activeRequest; }
        set { activeRequest = value; }
    }

    public bool IsAborted
    {
        get { return isAborted; }
        set { isAborted = value; }
    }

    /// <summary>
    /// This returns 0 when no request is attached, which includes the time after Cancel has cleared
    /// it. Otherwise it passes on Unity's own value unchanged.
    /// </summary>
    public float DownloadProgress
    {
        get
        {
            float progress = 0f;
            if (ActiveRequest != null)
            {
                progress = ActiveRequest.downloadProgress;
            }
            return progress;
        }
    }

    public float UploadProgress
    {
        get
        {
            float progress = 0f;
            if (ActiveRequest != null)
            {
                progress = ActiveRequest.uploadProgress;
            }
            return progress;
        }
    }

    /// <summary>
    /// Like the progress getters, this reports 0 when no request is attached, so a cancelled
    /// request reads as zero bytes rather than the count reached before the abort.
    /// </summary>
    public ulong DownloadedByteCount
    {
        get
        {
            ulong bytes = 0ul;
            if (ActiveRequest != null)
            {
                bytes = ActiveRequest.downloadedBytes;
            }
            return bytes;
        }
    }

    public ulong UploadedByteCount
    {
        get
        {
            ulong bytes = 0ul;
            if (ActiveRequest != null)
            {
                bytes = ActiveRequest.uploadedBytes;
            }
            return bytes;
        }
    }

    /// <summary>
    /// This has the same live value as DownloadProgress, and the same 0 with no request attached.
    /// </summary>
    public float GetDownloadProgressOrDefault()
    {
        float progress = 0f;
        if (ActiveRequest != null)
        {
            progress = ActiveRequest.downloadProgress;
        }
        return progress;
    }

    /// <summary>
    /// This returns the same result as DownloadedByteCount and GetDownloadedByteCount: the live
    /// count, or 0 with no request.
    /// </summary>
    public ulong GetDownloadedBytes()
    {
        ulong bytes = 0ul;
        if (ActiveRequest != null)
        {
            bytes = ActiveRequest.downloadedBytes;
        }
        return bytes;
    }

    public ulong GetDownloadedByteCount()
    {
        ulong bytes = 0ul;
        if (ActiveRequest != null)
        {
            bytes = ActiveRequest.downloadedBytes;
        }
        return bytes;
    }

    /// <summary>
    /// The live request wins when it is attached, so headers added to the dictionary after sending
    /// are not seen here. With no request, the lookup falls back to the stored headers.
    /// </summary>
    public string GetRequestHeader(string name)
    {
        string value;
        if (ActiveRequest != null)
        {
            value = ActiveRequest.GetRequestHeader(name);
        }
        else
        {
            // Reading Headers creates the dictionary if needed. For a name that is not present,
            // TryGetValue leaves value null, so the method returns null instead of throwing.
            Headers.TryGetValue(name, out value);
        }
        return value;
    }

    /// <summary>
    /// The guard makes repeat calls do nothing once the request is aborted. It also does nothing
    /// when no request was ever attached, and in that case IsAborted stays false.
    /// </summary>
    public void Cancel()
    {
        if (ActiveRequest != null && !IsAborted)
        {
            try
            {
                // The flag is set before Abort, so it is already true even if Abort throws.
                IsAborted = true;
                ActiveRequest.Abort();
            }
            finally
            {
                // The request is detached whether or not Abort succeeded. After this point,
                // progress and byte counts read 0 and GetRequestHeader reads the stored headers.
                ActiveRequest = null;
            }
        }
    }

    public string GetRequestUrl()
    {
        return requestUrl;
    }

    public string GetUrl()
    {
        return requestUrl;
    }

    public string GetContentType()
    {
        return contentType;
    }

    public string ReadContentType()
    {
        return contentType;
    }

    public object GetUserData()
    {
        return userData;
    }

    public byte[] GetBodyBytes()
    {
        return bodyBytes;
    }

    public byte[] GetBodyBytesCopy()
    {
        return bodyBytes;
    }

    public int GetRetryCount()
    {
        return retryCount;
    }

    public float GetDelaySeconds()
    {
        return delaySeconds;
    }

    public float ReadDelaySeconds()
    {
        return delaySeconds;
    }

    public bool GetIsSent()
    {
        return isSent;
    }

    public bool ReadIsSent()
    {
        return isSent;
    }

    public bool? GetChunkedTransfer()
    {
        return chunkedTransfer;
    }

    public bool GetIsStreaming()
    {
        return isStreaming;
    }

    public bool IsStreamingEnabled()
    {
        return isStreaming;
    }

    public WWWForm GetForm()
    {
        return form;
    }

    public Dictionary<string, string> GetFormFields()
    {
        return formFields;
    }

    public List<IMultipartFormSection> GetMultipartSections()
    {
        return multipartSections;
    }

    public List<IMultipartFormSection> GetMultipartSectionList()
    {
        return multipartSections;
    }

    public CertificateHandler GetCertificatePolicy()
    {
        return certificatePolicy;
    }

    public CertificateHandler ReadCertificatePolicy()
    {
        return certificatePolicy;
    }

    public CertificateHandler PeekCertificatePolicy()
    {
        return certificatePolicy;
    }

    public CertificateHandler GetCertificatePolicyCopy()
    {
        return certificatePolicy;
    }

    public UploadHandler GetUploader()
    {
        return uploader;
    }

    /// <summary>
    /// This creates the dictionary on first use, the same way the Headers getter does, and returns
    /// the stored instance itself. Entries a caller adds to it become part of this object's
    /// headers.
    /// </summary>
    public Dictionary<string, string> GetHeaders()
    {
        if (headers == null)
        {
            headers = new Dictionary<string, string>();
        }
        return headers;
    }

    public Dictionary<string, string> EnsureHeaders()
    {
        if (headers == null)
        {
            headers = new Dictionary<string, string>();
        }
        return headers;
    }

    public Dictionary<string, string> GetHeadersCopy()
    {
        if (headers == null)
        {
            headers = new Dictionary<string, string>();
        }
        return headers;
    }

    public Dictionary<string, string> GetHeadersOrCreate()
    {
        if (headers == null)
        {
            headers = new Dictionary<string, string>();
        }
        return headers;
    }

    /// <summary>
    /// Only Cancel and the property setter change this flag, and Cancel never clears it. A
    /// cancelled wrapper reports aborted until outside code resets it.
    /// </summary>
    public bool GetIsAborted()
    {
        return isAborted;
    }

    public bool IsAbortRequested()
    {
        return isAborted;
    }
}
