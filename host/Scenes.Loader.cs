// The start-up scene (Loader) and a scene holding a web view.
using UnityEngine;

public static partial class Scenes
{
    static void BuildWebView()
    {
        Place<UniWebView>("WebView", w => w.ShowLoadingOnLoad = true);
    }
}
