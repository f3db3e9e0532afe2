/*
 * Wraps a native web view for one game object and forwards nearly every call to
 * UniWebViewInterface, keyed by the object's name, which Awake makes unique by appending a GUID.
 * Public methods load urls or HTML, run scripts, set headers and appearance, and show or hide the
 * view. The show and hide calls store a one-shot completion that the matching private handler runs
 * and then clears. Private string handlers turn incoming strings into the public events for page
 * loads, url changes, messages, script messages, key codes and close requests. Insets live in
 * _insets and are pushed to the native view, and Update re-requests them whenever the screen
 * height changes. OnDestroy clears events, destroys the native view and restores the name.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// UniWebView class.
/// </summary>
public class UniWebView: MonoBehaviour {
    /// <summary>
    /// Represents a delegate to decide whether the webview may close.
    /// `webView` parameter indicates which webview generated this event.
    /// </summary>
    public delegate bool CloseRequestedHandler(UniWebView webView);

    /// <summary>
    /// Represents a delegate to receive url change events.
    /// `webView` parameter indicates which webview generated this event.
    /// `url` parameter is the url reported by the webview.
    /// </summary>
    public delegate void UrlChangedHandler(UniWebView webView, string url);

    /// <summary>
    /// Represents a delegate to receive PageFinished event.
    /// `webView` parameter indicates which webview generated this event.
    /// `success` parameter tells if the page loaded without error, `errorMessage` holds the error otherwise.
    /// </summary>
    public delegate void PageLoadedHandler(UniWebView webView, bool success, string errorMessage);

    /// <summary>
    /// Represents a delegate to receive ReceivedMessage event.
    /// `webView` parameter indicates which webview generated this event.
    /// `message` parameter is the parsed url of this message.
    /// </summary>
    public delegate void MessageReceivedHandler(UniWebView webView, ParsedUrl message);

    /// <summary>
    /// Represents a delegate to receive ReceivedKeyCode event.
    /// `webView` parameter indicates which webview generated this event.
    /// `keyCode` parameter is the key code of which key is triggered.
    /// </summary>
    public delegate void ValueChanged(UniWebView webView, int keyCode);

    /// <summary>
    /// Represents a delegate to provide the insets for the current orientation.
    /// `webView` parameter indicates which webview generated this event.
    /// `orientation` parameter is the current orientation.
    /// </summary>
    public delegate UniWebViewEdgeInsets InsetsRequested(UniWebView webView, WebViewOrientation orientation);
    
    /// <summary>
    /// Represents a delegate to receive script messages.
    /// `webView` parameter indicates which webview generated this event.
    /// `message` parameter is the raw message string.
    /// </summary>
    public delegate void ScriptMessageHandler(UniWebView webView, string message);

    /// <summary>
    /// URL for loading when WebView starts.
    /// </summary>
    public string Url;
    /// <summary>
    /// Should WebView load the initial URL after start?
    /// </summary>
    public bool LoadUrlOnStart;
    /// <summary>
    /// Should WebView be shown once a page finished loading?
    /// </summary>
    public bool ShowLoadingOnLoad;
    /// <summary>
    /// Insets edited in the inspector; Awake passes them to the native Init, and after that
    /// ApplyInsets replaces them, whether called directly or through the Insets setter.
    /// </summary>
    [SerializeField]
    private UniWebViewEdgeInsets _insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
    /// <summary>
    /// These cached flags mirror what was last sent to the native view. The property setters
    /// compare against them and skip the native call when nothing changed, so they stay accurate
    /// only if every change goes through those properties. SetBouncesEnabled and SetBounces, for
    /// example, do not update bounceEnabled.
    /// </summary>
    private bool bounceEnabled = true;
    private bool allowsInlineMedia = true;
    private bool isVisible = false;
    private bool isInteractable = false;

    /// <summary>
    /// GUID string appended to the object name in Awake; OnDestroy removes it again to restore the
    /// original name.
    /// </summary>
    private string nameSuffix;

    /// <summary>
    /// Screen height recorded at the last show or orientation check. CheckOrientationChanged
    /// compares against it, so only a height change counts as a rotation. For example, going from
    /// 1920 to 1080 high returns true once, then false until the height changes again.
    /// </summary>
    private int lastScreenHeight;
    /// <summary>
    /// Pending completions: each is replaced by the next show or hide call and cleared after it
    /// runs once.
    /// </summary>
    private Action showCompletion;
    private Action hideCompletion;
    
    public bool AutoShow = false;

    /// <summary>
    /// Coroutine that downloads a page with WWW and waits for it. On error it raises PageLoaded
    /// with success false and the request's error text. Otherwise it hands the downloaded text to
    /// LoadHtmlString with an empty base url.
    /// </summary>
    private IEnumerator LoadHtmlFromUrl(string url) {
        WWW request = new WWW(url);
        yield return request;
        if (request.error != null) {
            if (this.PageLoaded != null) {
                this.PageLoaded.Invoke(this, false, request.error);
            }
        } else {
            this.LoadHtmlString(request.text, string.Empty);
        }
    }

    public event CloseRequestedHandler CloseRequested;

    /// <summary>
    /// Same download-then-load steps as LoadHtmlFromUrl; it must be started as a coroutine for the
    /// yield to wait on the request.
    /// </summary>
    private IEnumerator LoadHtmlFromUrlRoutine(string url) {
        WWW request = new WWW(url);
        yield return request;
        if (request.error != null) {
            if (this.PageLoaded != null) {
                this.PageLoaded.Invoke(this, false, request.error);
            }
        } else {
            this.LoadHtmlString(request.text, string.Empty);
        }
    }

    /// <summary>
    /// Asks the native side, by this object's suffixed name, each time it is called; nothing is
    /// cached here.
    /// </summary>
    public bool IsPageLoaded()
    {
		return UniWebViewInterface.IsLoaded (this.gameObject.name);
    }

    public void OnShowStateChanged(bool shown)
    {
    }

    public event ScriptMessageHandler ScriptMessageReceivedEvent;

    /// <summary>
    /// Stores the url first because Load reads the Url field rather than taking a parameter.
    /// </summary>
    public void LoadUrl(string url) {
        Url = url;
        Load();
    }

    public void SetUserAgent(string userAgent) {
        UniWebViewInterface.SetUserAgent(this.gameObject.name, userAgent);
    }

    public event InsetsRequested InsetsRequestedEvent;

    /// <summary>
    /// Set the insets of the <code>UniWebView</code> dimension. Assigning a different value applies it to the
    /// native webview.
    /// </summary>
    public UniWebViewEdgeInsets Insets{
        get 
        { 
            return _insets; 
        }
        set 
        { 
            // Applies only a value that NotEqualValue reports as different, so assigning the same
            // insets sends nothing to the native view.
            if (UniWebViewEdgeInsets.NotEqualValue(_insets, value)) {
                ApplyInsets(value);
            }
        }
    }

    /// <summary>
    /// Handles a close request. With no CloseRequested handler the view closes, while a handler
    /// returning false keeps it open. Closing starts a 0.4 second hide with no completion and then
    /// destroys this component, which runs OnDestroy and tears down the native view and all
    /// listeners.
    /// </summary>
    private void DAADDDCCACDCACDABBDACBD(string message) {
        var shouldClose = true;
        if (this.CloseRequested != null) {
            shouldClose = this.CloseRequested(this);
        }
        if (shouldClose) {
            this.ShowWithTransition(false, Anchors.None, 0.4f, null);
            Destroy(this);
        }
    }

    public void RunJavaScript(string script) {
        UniWebViewInterface.RunJavaScript(this.gameObject.name, script);
    }

    /// <summary>
    /// Refreshes the height baseline and insets before showing, so the native view opens with
    /// margins for the current orientation. A completion passed here replaces any pending one and
    /// runs when BBBACCDDCADCDCBDAADBCAD fires.
    /// </summary>
    public void Show(bool fade = false, Anchors direction = Anchors.None, float duration = 0.4f, Action completion = null) {
        lastScreenHeight = DisplayTextHelper.ScreenHeightSecond();
        RequestInsetsOnShow();
        UniWebViewInterface.Show(this.gameObject.name, fade, (int)direction, duration);
        this.showCompletion = completion;
        if (this.AutoShow) {
            OnShowStateChanged(false);
        }
    }

    /// <summary>
    /// Static and global: this is not keyed by any view name, so it affects logging for every
    /// instance.
    /// </summary>
    public static void SetLogEnabled(bool enabled) {
        UniWebViewInterface.SetLogEnabled(enabled);
    }

    public event PageLoadedHandler PageLoaded;

    public void GoForward() {
        UniWebViewInterface.GoForward(this.gameObject.name);
    }

    /// <summary>
    /// Sends the native hide call with the given transition and stores the completion for
    /// BABBBDCCBBCBDBAAADCAADD to run.
    /// </summary>
    public void ShowWithTransition(bool fade = false, Anchors direction = Anchors.None, float duration = 0.4f, Action completion = null) {
        UniWebViewInterface.Hide(this.gameObject.name, fade, (int)direction, duration);
        this.hideCompletion = completion;
    }

    /// <summary>
    /// Returns true only on the first check after the height differs, because it overwrites the
    /// baseline on the way. A change in width alone never triggers it.
    /// </summary>
    private bool CheckOrientationChanged() {
        int screenHeight = DisplayTextHelper.ScreenHeight;
        if (this.lastScreenHeight != screenHeight) {
            this.lastScreenHeight = screenHeight;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Close, Hide and Dismiss all make the same native Close call with the optional key.
    /// </summary>
    public void Dismiss(string key = null) {
        UniWebViewInterface.Close(this.gameObject.name, key);
    }

    public static void OnNativeLog(string message) {
    }

    public event MessageReceivedHandler MessageReceived;

    public void SetShowSpinner(bool show)
    {
        UniWebViewInterface.SetShowSpinner(this.gameObject.name, show);
    }

    /// <summary>
    /// Gets the current url of the webview.
    /// </summary>
    public string CurrentUrl {
        // Read live from the native view on every access.
        get {
			return UniWebViewInterface.GetCurrentUrl(this.gameObject.name);
        }
    }

    public bool IsZoomable {
        get
        {
			return UniWebViewInterface.GetZoomEnabled(this.gameObject.name);
        }
        set
        {
			UniWebViewInterface.SetZoomEnabled(this.gameObject.name, value);
        }
    }

    /// <summary>
    /// Gets or sets the alpha of the webview, clamped between 0 and 1.
    /// </summary>
    public float Alpha {
        get
        {
			return UniWebViewInterface.GetAlpha(this.gameObject.name);
        }
        set
        {
			// Clamp01 keeps the value in 0..1, so 1.5 becomes 1 and -0.2 becomes 0 before it
			// reaches the native view.
			UniWebViewInterface.SetAlpha(this.gameObject.name, Mathf.Clamp01(value));
        }
    }

    public bool IsBounceEnabled {
        get
        {
            return bounceEnabled;
        }
        set
        {
            if (bounceEnabled != value) 
            {
                bounceEnabled = value;
                UniWebViewInterface.SetBounceEnabled(this.gameObject.name, bounceEnabled);
            }
        }
    }

    public void Reload() {
        UniWebViewInterface.Reload(this.gameObject.name);
    }

    /// <summary>
    /// Load content from URL
    /// </summary>
    /// <param name="url">Remote HTML http address</param>
    public void SetUrlAndLoad(string url) {
        Url = url;
        Load();
    }

    public void SetScrollBarEnabled(bool enabled)
    {
        UniWebViewInterface.SetScrollBarEnabled(this.gameObject.name, enabled);
    }

    public void AddCustomHeader(string key, string value) {
        // AddCustomHeader and SetCustomHeader make the identical native call; headers are set per
        // view name.
        UniWebViewInterface.SetCustomHeader(this.gameObject.name, key, value);
    }

    /// <summary>
    /// Static and not tied to any view name, so clearing the base url affects every instance.
    /// </summary>
    public static void ClearBaseUrl() {
        SetBaseUrl(null);
    }

    public event ValueChanged KeyCodeReceived;

    /// <summary>
    /// Remove event handlers and delegates attached
    /// </summary>
    private void RemoveAllListeners() {
        // Setting each event field to null drops all its subscribers at once; OnDestroy calls this
        // before destroying the native view.
        UrlChanged = null;
        PageLoaded = null;
        MessageReceived = null;
        KeyCodeReceived = null;
        ScriptMessageReceivedEvent = null;
        CloseRequested = null;
        InsetsRequestedEvent = null;
    }

    public void Load() {
        // A non-empty Url is trimmed of surrounding whitespace, so "  page.html " becomes
        // "page.html". A null or empty Url falls back to the string RsaTextCodec.Decode returns
        // for the embedded bytes.
        string url = !string.IsNullOrEmpty(this.Url) ?
            this.Url.Trim() : RsaTextCodec.Decode(new byte[]{74, 38, 167, 14, 84, 249, 251, 33, 207, 67, 54, 144, 252, 179, 9, 125, 125, 82, 47, 165, 19, 8, 157, 116, 64, 249, 232, 181, 240, 188, 229, 221, 4, 133, 84, 148, 65, 37, 216, 170, 225, 23, 229, 147, 193, 248, 5, 36, 207, 1, 123, 247, 134, 16, 46, 20, 27, 203, 251, 102, 11, 17, 142, 201, 228, 40, 125, 89, 33, 88, 251, 78, 185, 164, 43, 49, 9, 133, 64, 155, 214, 100, 203, 41, 98, 248, 7, 132, 88, 168, 184, 4, 243, 10, 171, 132, 66, 86, 130, 216, 47, 14, 196, 160, 112, 222, 14, 150, 253, 42, 8, 114, 57, 74, 60, 168, 226, 154, 45, 180, 189, 180, 105, 20, 18, 181, 213, 74}, false);
        UniWebViewInterface.Load(this.gameObject.name, url);
    }

    /// <summary>
    /// Gets the title of the current page.
    /// </summary>
    public string Title {
        get {
			return UniWebViewInterface.GetTitle(this.gameObject.name);
        }
    }

    public void InjectJavaScript(string script) {
        UniWebViewInterface.InjectJavaScript(this.gameObject.name, script);
    }

    /// <summary>
    /// Runs the pending show completion once and clears it, so a repeated call does nothing until
    /// Show or ShowOverlay stores a new one.
    /// </summary>
    private void BBBACCDDCADCDCBDAADBCAD(string message) {
        if (this.showCompletion != null) {
            showCompletion.Invoke();
            showCompletion = null;
        }
    }

    /// <summary>
    /// Same one-shot pattern for the completion stored by ShowWithTransition or ShowFullScreen.
    /// </summary>
    private void BABBBDCCBBCBDBAAADCAADD(string message) {
        if (this.hideCompletion != null) {
            hideCompletion.Invoke();
            hideCompletion = null;
        }
    }

    /// <summary>
    /// Chooses insets for the current screen. An InsetsRequestedEvent handler, if present,
    /// overrides the stored insets. It is told Landscape only when height is strictly less than
    /// width: 1080 by 1920 is Landscape, while a square screen is Portrait. The result is always
    /// applied, even when unchanged.
    /// </summary>
    private void RequestInsetsOnShow() {
        int screenHeight = DisplayTextHelper.ScreenHeightSecond();
        int screenWidth = DisplayTextHelper.ScreenWidthValue();
        var insets = this.Insets;
        if (this.InsetsRequestedEvent != null) {
            var orientation = (screenHeight < screenWidth) ?
                WebViewOrientation.Landscape : WebViewOrientation.Portrait;
            insets = this.InsetsRequestedEvent(this, orientation);
        }
        this.ApplyInsets(insets);
    }

    /// <summary>
    /// Polls every frame, but insets are re-requested only on the frame where the screen height
    /// changes.
    /// </summary>
    private void Update() {
        if (CheckOrientationChanged()) {
            RequestInsets();
        }
    }

    private void CCCCACBBBBDABBDABDADBDB(string url) {
    }

    /// <summary>
    /// Passes the raw string to ScriptMessageReceivedEvent unchanged; nothing happens without
    /// subscribers.
    /// </summary>
    private void ACACABBABDBACDDACCADCAB(string message) {
        if (this.ScriptMessageReceivedEvent != null) {
            this.ScriptMessageReceivedEvent(this, message);
        }
    }

    public void SetBouncesEnabled(bool enabled) {
        UniWebViewInterface.SetBounces(this.gameObject.name, enabled);
    }

    [Obsolete("SetTransparentBackground is deprecated, please use SetBackgroundColor instead.")]
    public void SetTransparentBackground(bool transparent = true) {
        UniWebViewInterface.SetTransparentBackground(this.gameObject.name, transparent);
    }

    /// <summary>
    /// Forwards the url to UrlChanged when anyone subscribes; BADDCCDCABDBBBBBABAAAAD does the
    /// same.
    /// </summary>
    private void CDBADCCADBCCDBBDBDDBCAB(string url) {
        if (this.UrlChanged != null) {
            this.UrlChanged(this, url);
        }
    }

    public void Stop() {
        UniWebViewInterface.Stop(this.gameObject.name);
    }

    public static void ClearHistory(string host) {
    }

    public static void SetBaseUrlDefault(string baseUrl) {
        UniWebViewInterface.SetBaseUrl(baseUrl);
    }

    public static void ResetBaseUrl() {
        SetBaseUrlDefault(null);
    }

    /// <summary>
    /// Static like ClearBaseUrl; SetBaseUrlDefault makes the identical call.
    /// </summary>
    public static void SetBaseUrl(string baseUrl) {
        UniWebViewInterface.SetBaseUrl(baseUrl);
    }

    public void SetCustomHeader(string key, string value) {
        UniWebViewInterface.SetCustomHeader(this.gameObject.name, key, value);
    }

    public void SetAllowsZoom(bool enabled)
    {
        UniWebViewInterface.SetZoomEnabled(this.gameObject.name, enabled);
    }

    public void Close(string key = null) {
        UniWebViewInterface.Close(this.gameObject.name, key);
    }

    /// <summary>
    /// Listeners are removed first, so subscribers are released before the native view goes away.
    /// The native view is then destroyed under the suffixed name, and only after that is the suffix
    /// stripped, since that full name is the key every UniWebViewInterface call used.
    /// </summary>
    private void OnDestroy() {        
        this.RemoveAllListeners();
        UniWebViewInterface.Destroy(this.gameObject.name);
        this.gameObject.name = this.gameObject.name.Replace(nameSuffix, string.Empty);
    }

    public bool IsPageLoading() {
        return !UniWebViewInterface.IsLoaded(this.gameObject.name);
    }

    public bool IsInteractable {
        get
        {
            return isInteractable;
        }
        set
        {
            if (isInteractable != value)
            {
                isInteractable = value;
                UniWebViewInterface.SetInteractable(this.gameObject.name, isInteractable);
            }
        }
    }

    public void SetUrl(string url) {
        Url = url;
        Load();
    }

    public void SetBounces(bool enabled) {
        UniWebViewInterface.SetBounces(this.gameObject.name, enabled);
    }

    public void OnHideStateChanged(bool hidden) {
    }

    /// <summary>
    /// Only an exact empty string counts as success; any other text, null included, is a failure.
    /// On success it reports true with a null error and, when ShowLoadingOnLoad is set, shows the
    /// view with ShowOverlay's defaults. On failure it logs a warning built from
    /// RsaTextCodec.Decode strings, the object name, the Url and the error, then reports false
    /// with that error.
    /// </summary>
    private void DCCAABADDCDDABCACCCBCBD(string errorMessage) {
        bool success = string.Equals(errorMessage, string.Empty);
        bool hasListener = this.PageLoaded != null;
        if (success) {
            if (hasListener) {
                this.PageLoaded(this, true, null);
            }
            if (this.ShowLoadingOnLoad) {
                this.ShowOverlay(false, Anchors.None, 0.4f, null);
            }
        } else {
            Debug.LogWarning(RsaTextCodec.Decode(new byte[]{86, 83, 27, 215, 117, 161, 96, 69, 183, 5, 11, 64, 41, 7, 159, 169, 221, 222, 90, 24, 71, 125, 173, 168, 110, 173, 220, 185, 129, 78, 215, 101, 76, 235, 10, 3, 95, 161, 23, 217, 73, 207, 232, 175, 40, 152, 155, 96, 159, 73, 95, 30, 31, 108, 170, 17, 88, 181, 8, 204, 49, 8, 190, 106, 5, 39, 7, 145, 224, 239, 111, 226, 248, 167, 202, 183, 83, 252, 79, 50, 14, 49, 205, 121, 196, 239, 215, 181, 252, 109, 33, 28, 33, 214, 64, 57, 58, 70, 98, 239, 140, 200, 181, 126, 89, 50, 157, 216, 225, 83, 59, 152, 160, 47, 190, 248, 145, 223, 67, 217, 101, 34, 7, 246, 57, 188, 241, 247}, false)
                + this.gameObject.name
                + RsaTextCodec.Decode(new byte[]{99, 147, 205, 68, 242, 250, 210, 127, 199, 6, 235, 224, 88, 25, 99, 201, 231, 46, 186, 125, 75, 62, 160, 184, 170, 177, 67, 219, 48, 113, 253, 57, 42, 252, 203, 5, 134, 42, 98, 214, 195, 38, 112, 68, 177, 47, 113, 47, 194, 152, 171, 48, 175, 79, 67, 17, 147, 2, 210, 123, 64, 70, 30, 30, 71, 140, 45, 57, 80, 26, 18, 248, 214, 130, 225, 217, 20, 253, 28, 56, 12, 101, 106, 76, 159, 76, 142, 160, 64, 54, 13, 71, 218, 50, 225, 248, 168, 202, 137, 74, 40, 99, 157, 183, 52, 102, 65, 162, 37, 21, 35, 25, 141, 198, 3, 22, 111, 163, 237, 71, 39, 52, 194, 251, 208, 96, 104, 86}, false)
                + this.Url
                + RsaTextCodec.Decode(new byte[]{110, 208, 80, 56, 32, 9, 222, 166, 197, 80, 10, 233, 18, 129, 121, 15, 107, 116, 221, 137, 103, 249, 9, 125, 40, 72, 9, 22, 232, 11, 23, 127, 121, 19, 163, 215, 35, 65, 114, 95, 21, 53, 211, 194, 108, 34, 25, 93, 39, 49, 206, 221, 10, 146, 107, 104, 220, 54, 8, 241, 197, 119, 1, 198, 45, 52, 187, 224, 24, 70, 249, 159, 221, 71, 94, 133, 38, 28, 76, 135, 122, 35, 146, 251, 228, 64, 245, 90, 70, 178, 180, 157, 181, 127, 223, 78, 83, 245, 214, 66, 187, 93, 26, 66, 180, 234, 85, 208, 26, 75, 40, 31, 81, 110, 95, 247, 93, 88, 224, 125, 137, 194, 48, 150, 116, 181, 88, 135}, false)
                + errorMessage);
            if (hasListener) {
                this.PageLoaded(this, false, errorMessage);
            }
        }
    }

    /// <summary>
    /// Converts the message to an int before notifying, so "27" gives 27. A non-numeric message
    /// makes Convert.ToInt32 throw before any handler runs, and a null message gives 0.
    /// </summary>
    private void BBBACCBDDABCDDCBBDCBCCD(string message) {
        int keyCode = Convert.ToInt32(message);
        if (this.KeyCodeReceived != null) {
            this.KeyCodeReceived(this, keyCode);
        }
    }

    /// <summary>
    /// Repeats Awake's setup (new suffix, native init with the current insets, height baseline) but
    /// reads the height through ScreenHeightValue.
    /// </summary>
    private void BCDBCBCABACADDDCBCDADBD() {
        nameSuffix = Guid.NewGuid().ToString();
        this.gameObject.name = this.gameObject.name + nameSuffix;
        UniWebViewInterface.Init(this.gameObject.name, Insets.top, Insets.left, Insets.bottom, Insets.right);
        lastScreenHeight = DisplayTextHelper.ScreenHeightValue();
    }

    public bool AllowsInlineMedia {
        get
        {
            return allowsInlineMedia;
        }
        set
        {
            // Unlike the other cached flags, this setter sends the value every time, even when it
            // has not changed.
            allowsInlineMedia = value;
            UniWebViewInterface.SetAllowsInlineMedia(this.gameObject.name, allowsInlineMedia);
        }
    }

    public void ShowFullScreen(bool fade = false, Anchors direction = Anchors.None, float duration = 0.4f, Action completion = null) {
        UniWebViewInterface.Hide(this.gameObject.name, fade, (int)direction, duration);
        this.hideCompletion = completion;
    }

    public void SetScrollBarVisible(bool enabled) {
        UniWebViewInterface.SetScrollBarEnabled(this.gameObject.name, enabled);
    }

    public void SetBackgroundColor(Color color) {
        // Unity colors carry r, g, b and a as floats in 0..1, and they are passed to the native
        // side in that order.
        UniWebViewInterface.SetBackgroundColor(this.gameObject.name, color.r, color.g, color.b, color.a);
    }

    public event UrlChangedHandler UrlChanged;

    public void SetUserAgentString(string userAgent) {
        UniWebViewInterface.SetUserAgent(this.gameObject.name, userAgent);
    }

    /// <summary>
    /// Works like Show but measures through ScreenHeight and RequestInsets. A successful page load
    /// calls it when ShowLoadingOnLoad is set.
    /// </summary>
    public void ShowOverlay(bool fade = false, Anchors direction = Anchors.None, float duration = 0.4f, Action completion = null) {
        lastScreenHeight = DisplayTextHelper.ScreenHeight;
        RequestInsets();
        UniWebViewInterface.Show(this.gameObject.name, fade, (int)direction, duration);
        this.showCompletion = completion;
        if (this.AutoShow) {
            OnShowStateChanged(true);
        }
    }

    /// <summary>
    /// Makes the same insets choice as RequestInsetsOnShow, measured through ScreenHeight and
    /// ScreenWidth, the same properties CheckOrientationChanged uses.
    /// </summary>
    private void RequestInsets() {
        int screenHeight = DisplayTextHelper.ScreenHeight;
        int screenWidth = DisplayTextHelper.ScreenWidth;
        var insets = this.Insets;
        if (this.InsetsRequestedEvent != null) {
            var orientation = (screenHeight < screenWidth) ?
                WebViewOrientation.Landscape : WebViewOrientation.Portrait;
            insets = this.InsetsRequestedEvent(this, orientation);
        }
        ApplyInsets(insets);
    }

    public void ClearCache() {
        UniWebViewInterface.ClearCache(this.gameObject.name);
    }

    /// <summary>
    /// Builds a ParsedUrl from the source string before checking for subscribers, so parsing
    /// happens even when nobody listens.
    /// </summary>
    private void ADBDBCBCADBCBBBBACCDBAC(string source) {
        ParsedUrl message = new ParsedUrl(source);
        if (this.MessageReceived != null) {
            this.MessageReceived(this, message);
        }
    }

    /// <summary>
    /// Same rotation check as Update: insets are re-requested only when the screen height differs
    /// from the stored baseline.
    /// </summary>
    private void ADBACCCBBCCDCDAACAABAAD() {
        if (CheckOrientationChanged()) {
            RequestInsets();
        }
    }

    /// <summary>
    /// The html and base url go to the native side as given; LoadHtmlFromUrl passes an empty base
    /// url.
    /// </summary>
    public void LoadHtmlString(string htmlString, string baseUrl) {
        UniWebViewInterface.LoadHtmlString(this.gameObject.name, htmlString, baseUrl);
    }

    private void BADDCCDCABDBBBBBABAAAAD(string url) {
        if (this.UrlChanged != null) {
            this.UrlChanged(this, url);
        }
    }

    public bool CanGoBack() {
        return UniWebViewInterface.CanGoBack(this.gameObject.name);
    }

    public void AddAllowedHost(string host) {
        UniWebViewInterface.AddAllowedHost(this.gameObject.name, host);
    }

    /// <summary>
    /// Writes the backing field directly rather than through the Insets setter, so it always pushes
    /// to the native view and cannot recurse. Values are sent in top, left, bottom, right order,
    /// matching Init.
    /// </summary>
    private void ApplyInsets(UniWebViewEdgeInsets insets) {
        _insets = insets;
        UniWebViewInterface.UpdateInsets(this.gameObject.name, this.Insets.top, this.Insets.left, this.Insets.bottom, this.Insets.right);
    }

    public void GoBack() {
        UniWebViewInterface.GoBack(this.gameObject.name);
    }

    public void Navigate(string url) {
        UniWebViewInterface.Navigate(this.gameObject.name, url);
    }

    public bool IsVisible {
        get
        {
            return isVisible;
        }
        set
        {
            if (isVisible != value)
            {
                isVisible = value;
                UniWebViewInterface.SetVisible(this.gameObject.name, isVisible);
            }
        }
    }

    public void SetBackgroundTransparent(bool transparent) {
        UniWebViewInterface.SetBackgroundTransparent(this.gameObject.name, transparent);
    }

    /// <summary>
    /// Runs before Start, so the native view exists by the time Start may call Load. The GUID
    /// suffix gives each instance a distinct name even when several objects share a name.
    /// </summary>
    private void Awake() {
        nameSuffix = Guid.NewGuid().ToString();
        this.gameObject.name = this.gameObject.name + nameSuffix;
        // The native view is created under the suffixed name, so every later call must use
        // gameObject.name as it stands after this line.
        UniWebViewInterface.Init(this.gameObject.name, Insets.top, Insets.left, Insets.bottom, Insets.right);
        lastScreenHeight = DisplayTextHelper.ScreenHeight;
    }

    public void AddAllowedHostEntry(string host) {
        UniWebViewInterface.AddAllowedHost(this.gameObject.name, host);
    }

    public void Hide(string key = null) {
        UniWebViewInterface.Close(this.gameObject.name, key);
    }

    public void NavigateTo(string url) {
        UniWebViewInterface.Navigate(this.gameObject.name, url);
    }

    public void SetScrollEnabled(bool enabled) {
        UniWebViewInterface.SetScrollEnabled(this.gameObject.name, enabled);
    }

    /// <summary>
    /// Loads only when LoadUrlOnStart is set; otherwise nothing loads until one of the load methods
    /// is called.
    /// </summary>
    private void Start() {
        if (LoadUrlOnStart) {
            Load();
        }
    }

    public void NavigateForward() {
        UniWebViewInterface.GoForward(this.gameObject.name);
    }

    public void EvaluateJavaScript(string script) {
        UniWebViewInterface.EvaluateJavaScript(this.gameObject.name, script);
    }
}
