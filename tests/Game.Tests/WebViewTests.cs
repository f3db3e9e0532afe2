/*
 * Runs UniWebView against UniWebViewInterface, whose Views map, keyed by the object's name,
 * records what the native side received. Answers such as page loaded, shown or message come back
 * through frames, so the tests step Frames before checking handlers. The second test also sends
 * named messages straight to the object. It expects some paths to stop with an exception logged
 * from RsaTextCodec.Decode.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WebViewTests : EngineTest
    {
        /// <summary>
        /// True when any logged exception's stack trace passes through RsaTextCodec.Decode.
        /// </summary>
        static bool StoppedAtHiddenString() => Debug.Logged.Any(e => e.StackTrace.Contains("RsaTextCodec.Decode"));

        [Fact]
        public void PublicCallsReachTheNativeViewAndItsAnswersReachTheHandlers()
        {
            var web = Place<UniWebView>("Web");
            // The component renames its object to a distinct name starting with "Web"; that name
            // keys Views, and destroying the component restores "Web".
            string name = web.gameObject.name;
            Assert.StartsWith("Web", name);
            Assert.NotEqual("Web", name);
            bool? loaded = null; string message = null; int shown = 0, hidden = 0;
            web.PageLoaded += (v, ok, error) => loaded = ok && error == null && v == web;
            web.MessageReceived += (v, m) => message = m.RawMessage;

            web.LoadUrl("http://127.0.0.1/page");
            web.SetCustomHeader("X-Key", "v");
            web.RunJavaScript("go()");
            web.Alpha = 1.5f;
            web.IsZoomable = true;
            web.Show(true, Anchors.None, 0.2f, () => shown++);
            Assert.Null(loaded); // the native side answers on the next frame
            Frames(1);
            var view = UniWebViewInterface.Views[name];
            Assert.True(loaded);
            Assert.Equal(1, shown);
            Assert.True(view.Loaded && view.Visible && web.IsPageLoaded() && web.IsZoomable);
            Assert.Equal("http://127.0.0.1/page", web.CurrentUrl);
            // Alpha set to 1.5 reads back as 1.
            Assert.Equal(1f, web.Alpha);
            Assert.Equal("v", view.Headers["X-Key"]);
            Assert.Equal(new[] { "go()" }, view.Scripts);
            Assert.False(web.IsPageLoading());

            // Zoom and the user agent reach their own native settings (no scroll change, no script).
            web.SetAllowsZoom(false);
            web.SetUserAgentString("Agent/1");
            Assert.False(web.IsZoomable);
            Assert.Equal(new[] { "go()" }, view.Scripts);

            web.Navigate("uniwebview://close?from=page");
            // With these arguments the call leaves the view hidden and runs its own callback once.
            web.ShowWithTransition(true, Anchors.None, 0.2f, () => hidden++);
            Frames(2);
            Assert.Equal("uniwebview://close?from=page", message);
            Assert.Equal(1, hidden);
            Assert.Equal(1, shown); // one-shot: not run again
            Assert.False(view.Visible);

            // Close unloads the page but keeps the Views entry; only destroying the component
            // removes it.
            web.Close();
            Assert.False(view.Loaded);
            UnityEngine.Object.Destroy(web);
            Assert.False(UniWebViewInterface.Views.ContainsKey(name));
            Assert.Equal("Web", web.gameObject.name);
        }

        [Fact]
        public void CloseRequestAndLoadRules()
        {
            var web = Place<UniWebView>("Web", w => w.ShowLoadingOnLoad = true);
            string name = web.gameObject.name;
            bool allow = false;
            web.CloseRequested += v => allow;
            // With CloseRequested answering false the component survives this message; once it
            // answers true, the same message removes the component and its Views entry.
            web.gameObject.SendMessage("DAADDDCCACDCACDABBDACBD", "");
            Assert.NotNull(web.GetComponent<UniWebView>());
            allow = true;
            web.gameObject.SendMessage("DAADDDCCACDCACDABBDACBD", "");
            Assert.Null(web.GetComponent<UniWebView>());
            Assert.False(UniWebViewInterface.Views.ContainsKey(name));

            // A page loaded with ShowLoadingOnLoad shows the view; a trimmed Url is what loads.
            web = Place<UniWebView>("Web2", w => { w.ShowLoadingOnLoad = true; w.LoadUrlOnStart = true; w.Url = "  http://127.0.0.1/a "; });
            Frames(2);
            var view = UniWebViewInterface.Views[web.gameObject.name];
            Assert.Equal("http://127.0.0.1/a", view.Url);
            Assert.True(view.Visible);

            // An empty Url falls back to a hidden string (UniWebView.cs:394); a failed page's warning
            // is built from hidden strings (UniWebView.cs:587) before any handler is told.
            web.Url = "";
            Assert.ThrowsAny<Exception>(() => web.Load());
            bool told = false;
            web.PageLoaded += (v, ok, e) => told = true;
            web.gameObject.SendMessage("DCCAABADDCDDABCACCCBCBD", "net error");
            Assert.False(told);
            Assert.True(StoppedAtHiddenString());
        }
    }
}
