using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Proyecto26;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Loader : MonoBehaviour
{
    public string BaseUrl;
    public string AppsFlyerKey;
    public string SearchKey;

    private ArticleRecord Config;
    private string ResponseMarker;
    private bool AppsFlyerIdPending;
    private bool LaunchedFromNotification;
    private static Loader Instance;

    private void OnDeferredLinkReceived(IAppLinkResult result)
    {
        WebRequestWrapper request = new WebRequestWrapper();
        request.RequestUrl = BaseUrl;
        request.Timeout = 8;
        RequestSender.Get(request).Then(SendTrackingRequest).Catch(HandleLinkError);
    }

    private void OnAppLinkResolved(IAppLinkResult result)
    {
        OnDeferredLinkReceived(result);
    }

    private void TrackAndLoadScene()
    {
        AppsFlyer.trackRichEvent(Config.Subtitle, new Dictionary<string, string>());
        ApplyPortraitLayout();
    }

    private void ApplyPortraitLayout()
    {
        UnityEngine.Screen.orientation = ScreenOrientation.Portrait;
        UnityEngine.Screen.autorotateToPortrait = true;
        SceneManager.LoadScene(1);
    }

    private IEnumerator WaitSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
    }
}
