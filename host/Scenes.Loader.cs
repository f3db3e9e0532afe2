// The start-up scene (Loader) and a scene holding a web view.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The first scene: the start-up script, its settings server pointed at this machine.</summary>
    static void BuildLoader()
    {
        Place<Loader>("Loader", l => { l.BaseUrl = "http://127.0.0.1:9/"; l.AppsFlyerKey = "dev-key"; l.SearchKey = "game"; });
    }

    static void BuildWebView()
    {
        Place<UniWebView>("WebView", w => w.ShowLoadingOnLoad = true);
    }
}
