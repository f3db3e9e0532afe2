/*
 * The static sender the game calls (Loader: RequestSender.Get(request)). Each Get starts the send
 * coroutine for a WebRequestWrapper on the runner object and returns a promise: the reply itself,
 * the reply's JSON read into T, or a JSON array of T. A failed request rejects the promise with
 * its RecordException. DefaultHeaders go on every request before the request's own headers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Proyecto26
{
    public static class RequestSender
    {
        private static Dictionary<string, string> defaultHeaders;

        public static Dictionary<string, string> DefaultHeaders
        {
            get
            {
                if (defaultHeaders == null)
                {
                    defaultHeaders = new Dictionary<string, string>();
                }
                return defaultHeaders;
            }
        }

        public static void Request(WebRequestWrapper options, string method, Action<RecordException, ResponseHelper> callback)
        {
            RequestRunner.Instance.StartCoroutine(ResponseCallbacks.SendRequest(options, method, callback));
        }

        public static PromiseBase<ResponseHelper> Get(WebRequestWrapper options) => Send(options, UnityWebRequest.kHttpVerbGET);

        public static PromiseBase<T> Get<T>(WebRequestWrapper options) => Send<T>(options, UnityWebRequest.kHttpVerbGET);

        public static PromiseBase<T[]> GetArray<T>(WebRequestWrapper options)
        {
            Promise<T[]> promise = new Promise<T[]>();
            Request(options, UnityWebRequest.kHttpVerbGET, ResponseCallbacks.ParseArrayInto<T>(options, (error, response, items) => Settle(promise, error, items)));
            return promise;
        }

        private static PromiseBase<ResponseHelper> Send(WebRequestWrapper options, string method)
        {
            Promise<ResponseHelper> promise = new Promise<ResponseHelper>();
            Request(options, method, (error, response) => Settle(promise, error, response));
            return promise;
        }

        private static PromiseBase<T> Send<T>(WebRequestWrapper options, string method)
        {
            Promise<T> promise = new Promise<T>();
            Request(options, method, ResponseCallbacks.ParseInto<T>(options, (error, response, data) => Settle(promise, error, data)));
            return promise;
        }

        private static void Settle<T>(Promise<T> promise, RecordException error, T value)
        {
            if (error != null)
            {
                promise.Reject(error);
            }
            else
            {
                promise.Resolve(value);
            }
        }
    }

    /// <summary>
    /// The object the send coroutines run on, made on first use and kept across scene loads.
    /// </summary>
    public class RequestRunner : MonoBehaviour
    {
        private static RequestRunner instance;

        internal static RequestRunner Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject runner = new GameObject("RequestRunner");
                    DontDestroyOnLoad(runner);
                    instance = runner.AddComponent<RequestRunner>();
                }
                return instance;
            }
        }
    }
}
