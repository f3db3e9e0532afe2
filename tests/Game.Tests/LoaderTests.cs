/*
 * Tests Loader's startup: app settings and SDK setup in Start, its notification launch state, and
 * the fallback after a settings error. PlaceLoader sets a local base URL and keys before Awake.
 * Call invokes private methods by reflection. StoppedIn tells whether a logged exception came from
 * RsaTextCodec.Decode inside a named method, which is where these runs end.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class LoaderTests : EngineTest
    {
        static Loader PlaceLoader() =>
            Place<Loader>("Loader", l => { l.BaseUrl = "http://127.0.0.1:9/"; l.AppsFlyerKey = "dev-key"; l.SearchKey = "game"; });

        static void Call(Loader loader, string method, params object[] args) =>
            typeof(Loader).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(loader, args);

        static bool StoppedIn(Exception e, string method) =>
            e.StackTrace.Contains("RsaTextCodec.Decode") && e.StackTrace.Contains(method);

        [Fact]
        public void StartSetsUpTheAppAndSdksUntilAHiddenStringAndTheSdkCallbacksStillRun()
        {
            // These preset values must be overwritten by Start, to 60 frames per second and
            // running in the background.
            Application.targetFrameRate = -1;
            Application.runInBackground = false;
            // FB.Activations is static, so it is read first and the test expects exactly one more
            // activation.
            int activations = Facebook.Unity.FB.Activations;
            var loader = PlaceLoader();
            Frames(1);
            Assert.Equal(60, Application.targetFrameRate);
            Assert.True(Application.runInBackground);
            Assert.Equal("dev-key", AppsFlyer.DevKey);
            Assert.Equal(Application.identifier, AppsFlyer.AppId);
            Assert.NotEqual("", AppsFlyer.getAppsFlyerId());
            // So far exactly one entry has been logged, from Start.
            Assert.True(StoppedIn(Assert.Single(Debug.Logged), "Loader.Start"));
            Assert.False(Field<bool>(loader, "AppsFlyerIdPending"));

            Frames(3); // Init's answer asks for the app links; each link answer asks the server for settings
            Assert.Equal(activations + 1, Facebook.Unity.FB.Activations);
            // The SDK callbacks add two more entries, both from ResponseCallbacks, for three in
            // all.
            Assert.Equal(3, Debug.Logged.Count);
            Assert.All(Debug.Logged.Skip(1), e => Assert.True(StoppedIn(e, "ResponseCallbacks")));
            SceneManager.Register("LoaderTestStart", () => { });
            // Loader still exists after another scene loads.
            SceneManager.LoadScene("LoaderTestStart");
            Assert.NotNull(GameObject.Find("Loader"));
        }

        [Fact]
        public void LaunchFromANotificationClearsTheShownOnesAndIsRemembered()
        {
            var loader = PlaceLoader();
            AndroidNotificationCenter.Displayed.Add(new AndroidNotification());
            AndroidNotificationCenter.LastIntent = null;
            // With no launch intent the flag stays false and shown notifications are kept;
            // GetInstance returns this loader.
            loader.SendMessage("InitializeNotificationState");
            Assert.Same(loader, Loader.GetInstance());
            Assert.False(Field<bool>(loader, "LaunchedFromNotification"));
            Assert.Single(AndroidNotificationCenter.Displayed);

            AndroidNotificationCenter.LastIntent = new AndroidNotificationIntentData();
            // With an intent present the flag is set and the shown notifications are cleared.
            loader.SendMessage("InitializeNotificationState");
            Assert.True(Field<bool>(loader, "LaunchedFromNotification"));
            Assert.Empty(AndroidNotificationCenter.Displayed);
            // LastIntent is cleared so the tests that follow start without an intent.
            AndroidNotificationCenter.LastIntent = null;
        }

        [Fact]
        public void AnErrorOnTheSettingsPathIsLoggedAndFallsBackToTheGameInPortrait()
        {
            SceneManager.Register("LoaderTestStart", () => { });
            SceneManager.Register("LoaderTestGame", () => new GameObject("GameRoot"));
            var loader = PlaceLoader();
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToPortrait = false;
            var log = new StringWriter();
            var console = Console.Out;
            // Console output is captured so the printed error can be checked, and the original
            // writer is restored in finally.
            Console.SetOut(log);
            try { Call(loader, "HandleFetchError", new Exception("connection refused")); }
            finally { Console.SetOut(console); }
            Assert.Contains("connection refused", log.ToString());
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
            Assert.True(Screen.autorotateToPortrait);
            // The error path locks the screen to portrait, allows portrait autorotation again, and
            // ends at build index 1.
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }
    }
}
