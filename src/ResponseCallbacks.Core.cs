/*
 * The outer members of ResponseCallbacks that its nested classes and the sender call: the debug
 * reporter, the builders of the send coroutine and of the typed callbacks, and the state and
 * IEnumerator members of the two iterators. RequestEnumerator is the send coroutine: it makes the
 * UnityWebRequest, yields a SendRequestIterator that sets it up and sends it, then hands the
 * reply (and a RecordException when the request failed) to the callback and disposes the request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Proyecto26;
using UnityEngine;
using UnityEngine.Networking;

public static partial class ResponseCallbacks
{
    /// <summary>
    /// Logs a message when the request's flag asks for it, as an error when isError is set.
    /// </summary>
    internal static void DebugLog(bool enabled, string message, bool isError)
    {
        if (enabled)
        {
            if (isError)
                Debug.LogError(message);
            else
                Debug.Log(message);
        }
    }

    internal static void ReportParseError(bool enabled, string message, bool isError) => DebugLog(enabled, message, isError);
    internal static void LogParseError(bool enabled, string message, bool isError) => DebugLog(enabled, message, isError);

    internal static IEnumerator SendRequest(WebRequestWrapper options, string method, Action<RecordException, ResponseHelper> callback)
    {
        return new RequestEnumerator { Options = options, Method = method, Callback = callback };
    }

    public static Action<RecordException, ResponseHelper> ParseInto<TResponse>(WebRequestWrapper options, Action<RecordException, ResponseHelper, TResponse> callback)
    {
        return new CallbackWrapper<TResponse> { options = options, Callback = callback }.ParseJsonTextPlain;
    }

    public static Action<RecordException, ResponseHelper> ParseArrayInto<TResponse>(WebRequestWrapper options, Action<RecordException, ResponseHelper, TResponse[]> callback)
    {
        return new ResponseHandler<TResponse> { Options = options, Completed = callback }.InvokeTextGuardTextParseLogged;
    }

    private sealed partial class RequestEnumerator
    {
        internal WebRequestWrapper Options;
        internal string Method;
        internal Action<RecordException, ResponseHelper> Callback;
        internal UnityWebRequest Request;
        internal object CurrentValue;
        /// <summary>0 before the first step, 1 while the request is open, 2 while its send runs, -1 done.</summary>
        internal int State;
        internal bool Started;

        public bool MoveNext()
        {
            switch (State)
            {
                case 0:
                    State = -1;
                    Request = new UnityWebRequest(Options.RequestUrl, Method);
                    State = 1;
                    Started = true;
                    CurrentValue = new SendRequestIterator { Source = Options, Request = Request };
                    State = 2;
                    return true;
                case 2:
                    State = 1;
                    ResponseHelper response = new ResponseHelper(Request);
                    RecordException error = null;
                    if (Request.isNetworkError || Request.isHttpError)
                    {
                        error = new RecordException(Request.error, Request.isNetworkError, Request.isHttpError, Request.responseCode, response.Text);
                    }
                    Callback(error, response);
                    ReleaseRequest();
                    return false;
            }
            return false;
        }

        object IEnumerator.Current => GetCurrentObject();

        void IDisposable.Dispose() => ReleaseRequest();

        private void DisposeOnRelease() => DisposeRequest();
        private void DisposeOnCancel() => DisposeRequest();
        private void DisposeOnAbort() => DisposeRequest();
    }

    private sealed partial class SendRequestIterator
    {
        internal WebRequestWrapper Source;
        internal UnityWebRequest Request;
        internal byte[] BodyBytes;
        internal string ContentType;
        internal object CurrentValue;
        internal int State;
        internal bool IsDisposing;
        internal Dictionary<string, string>.Enumerator DefaultHeaderEnumerator;
        internal Dictionary<string, string>.Enumerator CustomHeaderEnumerator;

        bool IEnumerator.MoveNext() => MoveNext();

        object IEnumerator.Current => GetCurrent();

        object IEnumerator<object>.Current => GetCurrent();

        void IDisposable.Dispose() => Dispose();
    }
}
