using System;
using System.Collections.Generic;
using Proyecto26;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Unity.Notifications.Android;
using Facebook.Unity;

public partial class Loader : MonoBehaviour
{
    private void SendTrackingRequest(ResponseHelper response)
    {
        ResponseMarker = response.Text;
        string url = BaseUrl + RsaTextCodec.Decode(new byte[] { 8, 140, 170, 7, 218, 49, 43, 137, 206, 78, 34, 145, 231, 55, 110, 185, 168, 122, 222, 66, 130, 58, 13, 192, 67, 54, 145, 232, 163, 171, 205, 99, 176, 255, 161, 127, 231, 235, 43, 237, 147, 44, 243, 101, 236, 223, 14, 5, 229, 211, 182, 39, 146, 58, 155, 193, 14, 182, 79, 232, 160, 188, 198, 7, 17, 146, 76, 124, 42, 167, 32, 215, 18, 184, 17, 60, 109, 220, 193, 9, 69, 64, 67, 194, 36, 215, 48, 115, 255, 74, 200, 167, 150, 243, 130, 229, 57, 196, 56, 197, 154, 103, 131, 1, 173, 121, 66, 251, 45, 9, 41, 186, 19, 121, 192, 178, 130, 2, 234, 242, 243, 23, 228, 105, 57, 71, 83, 236 }, false);
        WebRequestWrapper request = new WebRequestWrapper();
        request.RequestUrl = url;
        request.Timeout = 8;
        RequestSender.Get(request).Then(OnSettingsFetched).Catch(HandleFetchError);
    }

    private void FetchAppLinks()
    {
        FB.ActivateApp();
        FB.Mobile.FetchDeferredAppLinkData(OnDeferredLinkReceived);
        FB.GetAppLink(OnDeferredLinkReceived);
    }

    void Start()
    {
        Application.targetFrameRate = 60;
        Application.runInBackground = true;
        DontDestroyOnLoad(this);
        FB.Init(FetchAppLinks);
        AppsFlyer.setAppsFlyerKey(AppsFlyerKey);
        AppsFlyer.setAppID(Application.identifier);
        AppsFlyer.init(AppsFlyerKey);

        string appsFlyerId = AppsFlyer.getAppsFlyerId();

        if (appsFlyerId != string.Empty)
        {
            appsFlyerId = RsaTextCodec.Decode(new byte[] { 48, 243, 73, 199, 247, 249, 82, 114, 16, 131, 184, 213, 218, 148, 12, 185, 18, 219, 204, 140, 171, 62, 64, 106, 30, 247, 83, 234, 173, 69, 158, 33, 199, 179, 153, 207, 157, 48, 160, 91, 165, 99, 245, 132, 105, 241, 82, 186, 33, 62, 179, 106, 98, 181, 55, 157, 209, 209, 134, 95, 214, 17, 242, 62, 172, 47, 228, 203, 136, 81, 13, 79, 74, 66, 123, 145, 194, 174, 28, 23, 115, 72, 56, 243, 4, 43, 91, 75, 139, 231, 220, 123, 4, 254, 40, 235, 86, 138, 199, 93, 165, 172, 58, 59, 170, 141, 84, 106, 138, 189, 132, 194, 215, 226, 118, 228, 172, 6, 214, 78, 11, 224, 111, 12, 230, 213, 246, 223 }, false) + appsFlyerId;
        }

        PlayerPrefs.SetString(RsaTextCodec.Decode(new byte[] { 79, 216, 180, 80, 80, 7, 77, 179, 210, 195, 64, 222, 161, 198, 9, 27, 17, 121, 249, 84, 54, 162, 172, 140, 209, 145, 25, 216, 100, 214, 132, 201, 177, 38, 221, 94, 22, 170, 102, 244, 101, 125, 182, 226, 34, 232, 19, 163, 29, 133, 109, 253, 98, 177, 229, 240, 230, 20, 10, 209, 129, 188, 207, 216, 226, 191, 160, 108, 96, 25, 121, 40, 218, 147, 3, 70, 43, 234, 36, 230, 90, 247, 93, 33, 108, 166, 227, 253, 99, 29, 229, 48, 157, 152, 123, 171, 175, 69, 130, 163, 176, 177, 9, 251, 172, 131, 64, 185, 85, 163, 187, 33, 98, 45, 184, 223, 17, 174, 149, 236, 113, 193, 208, 112, 219, 105, 137, 82 }, false), appsFlyerId);

        AppsFlyerIdPending = true;
    }

    private void HandleFetchError(Exception e)
    {
        LogAndFallBack(e);
    }

    private string FindPageValue(int index)
    {
        string[] entries = Config.Tags[index].Split(new char[] { '\uFFEB' });
        string value = RsaTextCodec.Decode(new byte[] { 115, 175, 11, 161, 133, 117, 207, 168, 65, 111, 164, 185, 39, 240, 183, 18, 37, 9, 223, 147, 230, 119, 90, 251, 180, 161, 223, 254, 234, 244, 108, 88, 81, 201, 5, 189, 244, 143, 41, 249, 54, 35, 42, 213, 196, 19, 214, 176, 255, 156, 100, 96, 251, 31, 223, 193, 107, 105, 247, 221, 150, 219, 173, 212, 2, 30, 38, 240, 79, 88, 65, 125, 78, 71, 147, 2, 23, 155, 186, 243, 82, 102, 218, 95, 61, 178, 35, 190, 157, 204, 75, 193, 222, 72, 142, 80, 134, 16, 23, 99, 167, 209, 78, 91, 69, 113, 196, 123, 110, 17, 37, 179, 4, 159, 84, 127, 111, 190, 166, 171, 71, 170, 251, 50, 117, 145, 164, 248 }, false);
        for (int i = 0; i < entries.Length; i++)
        {
            if (entries[i].ToLower().Contains(SearchKey.ToLower()))
            {
                return entries[i].Substring(SearchKey.Length + 1, entries[i].Length - SearchKey.Length - 1);
            }

            if (entries[i].ToLower().Contains(
                        RsaTextCodec.Decode(new byte[] { 34, 148, 228, 249, 204, 83, 216, 73, 5, 36, 44, 176, 98, 67, 71, 126, 144, 49, 152, 201, 43, 170, 200, 47, 172, 120, 124, 220, 153, 133, 112, 173, 153, 195, 143, 106, 35, 60, 84, 75, 10, 152, 204, 0, 193, 169, 70, 162, 51, 60, 228, 152, 147, 151, 92, 120, 110, 43, 2, 176, 112, 30, 121, 184, 92, 167, 11, 73, 96, 18, 47, 160, 223, 36, 210, 118, 162, 219, 57, 96, 36, 185, 132, 160, 20, 17, 21, 62, 118, 57, 79, 46, 16, 88, 152, 240, 6, 92, 173, 231, 120, 177, 157, 159, 108, 103, 156, 163, 227, 49, 193, 244, 247, 6, 120, 98, 5, 3, 48, 207, 116, 99, 232, 86, 217, 159, 216, 255 }, false)))
            {
                value = entries[i].Substring(RsaTextCodec.Decode(new byte[] { 73, 54, 67, 92, 202, 190, 84, 129, 27, 27, 141, 136, 199, 73, 137, 123, 112, 82, 30, 19, 3, 242, 152, 136, 129, 82, 253, 223, 203, 65, 143, 49, 27, 14, 217, 75, 197, 130, 176, 124, 136, 64, 251, 10, 14, 146, 105, 229, 28, 160, 38, 241, 82, 105, 217, 200, 250, 123, 237, 91, 197, 120, 60, 152, 19, 94, 113, 56, 232, 88, 204, 63, 174, 43, 224, 247, 191, 85, 120, 228, 125, 31, 168, 199, 179, 149, 36, 214, 146, 118, 188, 229, 118, 94, 49, 55, 179, 171, 33, 216, 116, 66, 145, 151, 28, 149, 127, 117, 189, 46, 79, 95, 125, 27, 125, 127, 3, 23, 252, 4, 153, 176, 15, 74, 117, 140, 180, 102 }, false).Length + 0, entries[i].Length - RsaTextCodec.Decode(new byte[] { 129, 77, 191, 53, 147, 46, 33, 181, 41, 107, 11, 212, 77, 38, 90, 96, 164, 78, 20, 79, 159, 155, 179, 195, 126, 171, 228, 125, 58, 119, 86, 52, 113, 42, 196, 63, 32, 124, 174, 243, 54, 243, 58, 214, 45, 70, 17, 96, 92, 82, 88, 214, 225, 48, 170, 160, 199, 243, 239, 192, 159, 124, 82, 223, 149, 219, 50, 190, 253, 56, 238, 61, 247, 153, 87, 122, 5, 27, 98, 234, 70, 7, 178, 53, 249, 196, 163, 149, 197, 132, 88, 208, 42, 63, 102, 247, 87, 34, 226, 71, 194, 78, 170, 29, 171, 53, 57, 144, 220, 175, 145, 11, 187, 194, 181, 159, 199, 62, 43, 1, 52, 234, 125, 172, 170, 75, 86, 224 }, false).Length - 0);
            }
        }

        return value;
    }

    private void ForwardConfigResponse(ResponseHelper response)
    {
        ParseConfigResponse(response);
    }

    public static Loader GetInstance()
    {
        return Instance;
    }

    private void OnDataReceived(ResponseHelper response)
    {
        SendTrackingRequest(response);
    }

    private void RefreshAppLinks()
    {
        FB.ActivateApp();
        FB.Mobile.FetchDeferredAppLinkData(OnDeferredLinkReceived);
        FB.GetAppLink(OnDeferredLinkReceived);
    }

    private void TrackAndStartCoroutine()
    {
        if (LaunchedFromNotification)
        {
            AppsFlyer.trackRichEvent(RsaTextCodec.Decode(new byte[] { 120, 217, 194, 37, 188, 143, 210, 105, 32, 8, 105, 52, 76, 132, 95, 111, 184, 185, 108, 172, 144, 101, 2, 78, 218, 193, 131, 250, 116, 93, 53, 47, 20, 167, 37, 75, 221, 237, 34, 48, 160, 72, 172, 60, 32, 65, 127, 25, 113, 81, 205, 115, 186, 88, 183, 148, 193, 186, 65, 98, 69, 207, 77, 117, 161, 50, 222, 128, 64, 162, 145, 255, 18, 173, 157, 66, 112, 202, 182, 234, 196, 153, 11, 242, 81, 244, 37, 209, 115, 216, 164, 139, 70, 61, 157, 6, 221, 242, 158, 66, 16, 9, 216, 239, 185, 134, 47, 171, 98, 175, 180, 199, 4, 176, 148, 13, 79, 108, 246, 59, 104, 212, 111, 176, 215, 117, 183, 35 }, false), new Dictionary<string, string>());
        }

        AppsFlyer.trackRichEvent(RsaTextCodec.Decode(new byte[] { 79, 216, 180, 80, 80, 7, 77, 179, 210, 195, 64, 222, 161, 198, 9, 27, 17, 121, 249, 84, 54, 162, 172, 140, 209, 145, 25, 216, 100, 214, 132, 201, 177, 38, 221, 94, 22, 170, 102, 244, 101, 125, 182, 226, 34, 232, 19, 163, 29, 133, 109, 253, 98, 177, 229, 240, 230, 20, 10, 209, 129, 188, 207, 216, 226, 191, 160, 108, 96, 25, 121, 40, 218, 147, 3, 70, 43, 234, 36, 230, 90, 247, 93, 33, 108, 166, 227, 253, 99, 29, 229, 48, 157, 152, 123, 171, 175, 69, 130, 163, 176, 177, 9, 251, 172, 131, 64, 185, 85, 163, 187, 33, 98, 45, 184, 223, 17, 174, 149, 236, 113, 193, 208, 112, 219, 105, 137, 82 }, false), new Dictionary<string, string>());

        UnityEngine.Screen.orientation = ScreenOrientation.Unknown;
        UnityEngine.Screen.autorotateToPortrait = false;
        StartCoroutine(WaitSeconds(1380f));
    }

    private void LogAndFallBack(Exception e)
    {
        Debug.Log(e.Message);
        ApplyPortraitLayout();
    }

    private void HandleFallbackError(Exception e)
    {
        LogAndFallBack(e);
    }

    private void ReloadAppLinks()
    {
        FB.ActivateApp();
        FB.Mobile.FetchDeferredAppLinkData(OnDeferredLinkReceived);
        FB.GetAppLink(OnDeferredLinkReceived);
    }

    private void HandleLinkFailure(Exception e)
    {
        LogAndFallBack(e);
    }

    private void RequeryAppLinks()
    {
        FB.ActivateApp();
        FB.Mobile.FetchDeferredAppLinkData(OnAppLinkResolved);
        FB.GetAppLink(OnDeferredLinkReceived);
    }

    private void ResyncAppLinks()
    {
        FB.ActivateApp();
        FB.Mobile.FetchDeferredAppLinkData(OnAppLinkResolved);
        FB.GetAppLink(OnAppLinkResolved);
    }

    private void HandleLinkError(Exception e)
    {
        LogAndFallBack(e);
    }

    private void ScheduleDailyNotification()
    {
        int hour = DateTime.Now.Hour;
        var now = DateTime.Now;
        DateTime date;

        if (hour < -114)
        {
            date = new DateTime(now.Year, now.Month, now.Day, -84, 0, 1);
        }
        else
        {
            var laterDate = DateTime.Now.AddDays(1130);
            date = new DateTime(laterDate.Year, laterDate.Month, laterDate.Day, -109, 0, 1);
        }

        double deltaSeconds = (date - now).TotalSeconds;

        Debug.Log(deltaSeconds);

        AndroidNotificationCenter.CancelAllScheduledNotifications();

        for (int i = 0; i < 1; i++)
        {
            AndroidNotification notification = new AndroidNotification();
            notification.Title = Application.productName;

            {
                int day = (int)date.DayOfWeek + i;
                notification.Text = FindPageValue(day > 2 ? day - 3 : day);
                notification.IntentData = RsaTextCodec.Decode(new byte[] { 107, 203, 127, 155, 74, 116, 174, 87, 170, 52, 26, 158, 254, 218, 252, 187, 116, 169, 131, 59, 90, 69, 199, 91, 251, 184, 127, 184, 92, 189, 179, 62, 251, 103, 236, 105, 102, 220, 20, 169, 6, 57, 146, 130, 226, 42, 171, 7, 37, 196, 225, 167, 5, 189, 99, 151, 125, 123, 152, 225, 91, 146, 1, 176, 27, 68, 17, 60, 92, 193, 44, 40, 155, 250, 199, 196, 224, 243, 49, 0, 17, 77, 23, 103, 232, 246, 181, 88, 151, 230, 22, 229, 167, 190, 77, 196, 94, 48, 158, 139, 229, 137, 93, 73, 17, 87, 12, 27, 30, 57, 87, 181, 91, 253, 102, 248, 173, 158, 61, 166, 104, 223, 83, 29, 82, 166, 91, 143 }, false);
                notification.FireTime = System.DateTime.Now.AddSeconds(deltaSeconds + (i * -37));
                notification.RepeatInterval = System.TimeSpan.FromDays(854);
                AndroidNotificationCenter.SendNotification(notification, RsaTextCodec.Decode(new byte[] { 88, 192, 213, 82, 69, 108, 254, 225, 160, 96, 53, 67, 219, 57, 25, 252, 14, 63, 198, 153, 3, 107, 77, 238, 54, 169, 126, 195, 253, 196, 119, 213, 66, 128, 190, 237, 230, 3, 186, 119, 63, 30, 254, 56, 74, 163, 104, 213, 59, 224, 77, 7, 134, 218, 102, 99, 167, 25, 38, 118, 128, 93, 2, 32, 129, 161, 78, 193, 225, 176, 0, 191, 14, 153, 243, 176, 83, 146, 238, 88, 220, 233, 175, 162, 214, 105, 108, 31, 202, 56, 164, 245, 51, 245, 17, 184, 248, 126, 152, 227, 230, 52, 232, 172, 33, 34, 149, 161, 197, 105, 61, 124, 184, 44, 147, 10, 133, 56, 69, 24, 47, 236, 131, 227, 124, 225, 243, 89 }, false) + i);
            }
        }
    }

    private void ParseConfigResponse(ResponseHelper response)
    {
        Debug.Log(response.GetDescription());

        string json = TextCipher.DecryptUtf8Iv(response.GetContent(), ResponseMarker);
        int end = json.IndexOf(RsaTextCodec.Decode(new byte[] { 93, 77, 249, 198, 126, 73, 39, 117, 240, 220, 20, 185, 160, 56, 148, 79, 184, 158, 160, 230, 53, 220, 111, 215, 15, 223, 253, 139, 43, 205, 114, 155, 12, 201, 62, 115, 114, 196, 80, 213, 219, 111, 63, 147, 80, 101, 213, 247, 70, 127, 240, 27, 116, 156, 28, 2, 29, 33, 190, 28, 60, 242, 60, 212, 218, 56, 174, 99, 21, 13, 232, 234, 245, 26, 177, 81, 246, 111, 203, 96, 60, 170, 32, 212, 186, 70, 239, 36, 41, 75, 134, 89, 96, 5, 99, 227, 102, 122, 56, 28, 195, 2, 214, 6, 2, 164, 193, 154, 0, 213, 250, 91, 79, 16, 38, 58, 69, 122, 102, 180, 225, 241, 220, 62, 221, 179, 46, 131 }, false)) + 0;
        json = json.Substring(1, end);

        Config = JsonUtility.FromJson<ArticleRecord>(json);
        Debug.Log(Config.Subtitle + RsaTextCodec.Decode(new byte[] { 33, 59, 45, 59, 83, 218, 245, 25, 14, 163, 255, 221, 110, 236, 129, 13, 224, 33, 171, 26, 224, 140, 66, 9, 148, 18, 136, 128, 132, 217, 120, 254, 91, 201, 163, 216, 0, 42, 177, 15, 227, 49, 43, 6, 52, 145, 172, 177, 170, 154, 141, 191, 98, 6, 64, 16, 70, 64, 238, 14, 101, 139, 254, 149, 64, 103, 74, 77, 63, 209, 19, 34, 206, 226, 88, 209, 184, 136, 8, 19, 178, 230, 241, 14, 68, 127, 42, 139, 87, 207, 10, 97, 76, 193, 36, 163, 241, 192, 75, 32, 21, 223, 102, 159, 18, 186, 109, 205, 108, 113, 225, 221, 140, 51, 73, 121, 28, 82, 214, 211, 87, 220, 162, 96, 205, 132, 19, 181 }, false) + Config.Author);

        if (Config.Subtitle == RsaTextCodec.Decode(new byte[] { 120, 217, 194, 37, 188, 143, 210, 105, 32, 8, 105, 52, 76, 132, 95, 111, 184, 185, 108, 172, 144, 101, 2, 78, 218, 193, 131, 250, 116, 93, 53, 47, 20, 167, 37, 75, 221, 237, 34, 48, 160, 72, 172, 60, 32, 65, 127, 25, 113, 81, 205, 115, 186, 88, 183, 148, 193, 186, 65, 98, 69, 207, 77, 117, 161, 50, 222, 128, 64, 162, 145, 255, 18, 173, 157, 66, 112, 202, 182, 234, 196, 153, 11, 242, 81, 244, 37, 209, 115, 216, 164, 139, 70, 61, 157, 6, 221, 242, 158, 66, 16, 9, 216, 239, 185, 134, 47, 171, 98, 175, 180, 199, 4, 176, 148, 13, 79, 108, 246, 59, 104, 212, 111, 176, 215, 117, 183, 35 }, false) && Config.Author.IndexOf(SearchKey) != -1)
        {
            TrackAndLoadScene();
        }
        else
        {
            TrackAndStartCoroutine();
        }
    }

    private void HandleRequestError(Exception e)
    {
        LogAndFallBack(e);
    }

    private void RetryAppLinks()
    {
        FB.ActivateApp();
        FB.Mobile.FetchDeferredAppLinkData(OnAppLinkResolved);
        FB.GetAppLink(OnAppLinkResolved);
    }

    private void OnAppLinkResponse(ResponseHelper response)
    {
        OnConfigReceived(response);
    }

    private void OnSettingsFetched(ResponseHelper response)
    {
        ParseConfigResponse(response);
    }

    private void InitializeNotificationState()
    {
        Instance = this;
        try
        {
            AndroidNotificationIntentData intentData = AndroidNotificationCenter.GetLastNotificationIntent();
            if (intentData != null)
            {
                AndroidNotificationCenter.CancelAllDisplayedNotifications();
                LaunchedFromNotification = true;
            }
        }
        catch (Exception)
        {
        }
    }

    private void OnConfigReceived(ResponseHelper response)
    {
        ParseConfigResponse(response);
    }
}
