// Stand-in for the Facebook SDK (Facebook.Unity): Init, ActivateApp and the app-link queries. As the SDK
// does, it answers through an object of its own ("FacebookSdk", kept across scenes) on a later frame:
// Init's callback, then each app-link query with a result that holds no link.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult { }
    public interface IAppLinkResult : IResult { }

    /// <summary>An app-link answer with no link in it.</summary>
    public class AppLinkResult : IAppLinkResult { }

    public static class FB
    {
        /// <summary>Events sent by ActivateApp, counted.</summary>
        public static int Activations { get; private set; }

        public static void Init(InitDelegate onInitComplete) => Later(() => onInitComplete?.Invoke());
        public static void ActivateApp() => Activations++;
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback) => Later(() => callback(new AppLinkResult()));

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback) => Later(() => callback(new AppLinkResult()));
        }

        static void Later(Action answer)
        {
            var sdk = GameObject.Find("FacebookSdk")?.GetComponent<FacebookAnswers>();
            if (sdk == null)
            {
                sdk = new GameObject("FacebookSdk").AddComponent<FacebookAnswers>();
                UnityEngine.Object.DontDestroyOnLoad(sdk.gameObject);
            }
            sdk.pending.Add(answer);
        }
    }

    /// <summary>The SDK's own object: runs the answers queued before this frame.</summary>
    public class FacebookAnswers : MonoBehaviour
    {
        internal readonly List<Action> pending = new List<Action>();

        void Update()
        {
            var now = new List<Action>(pending);
            pending.Clear();
            foreach (var answer in now)
            {
                try { answer(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
