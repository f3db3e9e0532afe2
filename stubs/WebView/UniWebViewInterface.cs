// Stand-in for the web view's native side (the platform plugin behind UniWebView): one state per view,
// keyed by the view's game object name (URL, loaded flag, visibility, alpha, zoom, headers, scripts
// run). It answers as the native side does, by a message to the view's object on the next frame: a
// page finished loading (an empty error), a show or hide transition finished, and a page's message
// (a url with the "uniwebview" scheme is passed on as a message instead of being loaded).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class UniWebViewInterface
{
    public class View
    {
        public string Url;
        public bool Loaded;
        public bool Visible;
        public float Alpha = 1f;
        public bool Zoom;
        public readonly Dictionary<string, string> Headers = new Dictionary<string, string>();
        public readonly List<string> Scripts = new List<string>();
    }

    /// <summary>The native views by name, as the plugin holds them.</summary>
    public static readonly Dictionary<string, View> Views = new Dictionary<string, View>();

    // The front end's receivers of the native messages (its handlers' names).
    const string PageFinished = "DCCAABADDCDDABCACCCBCBD";
    const string MessageReceived = "ADBDBCBCADBCBBBBACCDBAC";
    const string ShowTransitionFinished = "BBBACCDDCADCDCBDAADBCAD";
    const string HideTransitionFinished = "BABBBDCCBBCBDBAAADCAADD";

    static View Of(string name)
    {
        if (!Views.TryGetValue(name, out var view)) Views[name] = view = new View();
        return view;
    }

    /// <summary>The native side's UnitySendMessage: delivered to the view's object on the next frame.</summary>
    static void Answer(string name, string method, string value)
    {
        var go = GameObject.Find(name);
        go?.GetComponent<MonoBehaviour>()?.StartCoroutine(Deliver(go, method, value));
    }

    static IEnumerator Deliver(GameObject go, string method, string value)
    {
        yield return null;
        go.SendMessage(method, value);
    }

    public static void Init(string name, int top, int left, int bottom, int right) => Views[name] = new View();
    public static void Destroy(string name) => Views.Remove(name);

    public static void Load(string name, string url)
    {
        if (url.StartsWith("uniwebview://")) { Answer(name, MessageReceived, url); return; }
        var view = Of(name);
        view.Url = url;
        view.Loaded = true;
        Answer(name, PageFinished, "");
    }
    public static void Navigate(string name, string url) => Load(name, url);
    public static void LoadHtmlString(string name, string html, string baseUrl) => Load(name, baseUrl ?? "");
    public static void Reload(string name) => Load(name, Of(name).Url ?? "");
    public static void Stop(string name) { }
    public static bool IsLoaded(string name) => Of(name).Loaded;
    public static string GetCurrentUrl(string name) => Of(name).Url;
    public static string GetTitle(string name) => Of(name).Url;
    public static bool CanGoBack(string name) => false;
    public static void GoBack(string name) { }
    public static void GoForward(string name) { }

    public static void Show(string name, bool fade, int direction, float duration)
    {
        Of(name).Visible = true;
        Answer(name, ShowTransitionFinished, "");
    }
    public static void Hide(string name, bool fade, int direction, float duration)
    {
        Of(name).Visible = false;
        Answer(name, HideTransitionFinished, "");
    }
    public static void SetVisible(string name, bool visible) => Of(name).Visible = visible;
    public static void Close(string name, string key)
    {
        var view = Of(name);
        view.Visible = view.Loaded = false;
    }

    public static void RunJavaScript(string name, string script) => Of(name).Scripts.Add(script);
    public static void EvaluateJavaScript(string name, string script) => Of(name).Scripts.Add(script);
    public static void InjectJavaScript(string name, string script) => Of(name).Scripts.Add(script);

    public static void SetCustomHeader(string name, string key, string value) => Of(name).Headers[key] = value;
    public static float GetAlpha(string name) => Of(name).Alpha;
    public static void SetAlpha(string name, float alpha) => Of(name).Alpha = alpha;
    public static bool GetZoomEnabled(string name) => Of(name).Zoom;
    public static void SetZoomEnabled(string name, bool enabled) => Of(name).Zoom = enabled;

    // Settings the stand-in accepts and does not show.
    public static void UpdateInsets(string name, int top, int left, int bottom, int right) { }
    public static void SetUserAgent(string name, string userAgent) { }
    public static void SetShowSpinner(string name, bool show) { }
    public static void SetBounceEnabled(string name, bool enabled) { }
    public static void SetBounces(string name, bool enabled) { }
    public static void SetInteractable(string name, bool interactable) { }
    public static void SetAllowsInlineMedia(string name, bool allowed) { }
    public static void SetScrollEnabled(string name, bool enabled) { }
    public static void SetScrollBarEnabled(string name, bool enabled) { }
    public static void SetBackgroundColor(string name, float r, float g, float b, float a) { }
    public static void SetBackgroundTransparent(string name, bool transparent) { }
    public static void SetTransparentBackground(string name, bool transparent) { }
    public static void AddAllowedHost(string name, string host) { }
    public static void ClearCache(string name) { }
    public static void SetBaseUrl(string baseUrl) { }
    public static void SetLogEnabled(bool enabled) { }
}
