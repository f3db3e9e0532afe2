/*
 * The small types UniWebView names: the transition edge, the insets it pushes to the native view, the
 * orientation it reports with an insets request, the message parsed from a url, and the screen size it
 * measures through.
 */
using System;
using UnityEngine;

/// <summary>
/// Edge a show or hide transition slides from; None for no slide.
/// </summary>
public enum Anchors {
    None = 0
}

/// <summary>
/// Orientation passed to an InsetsRequested handler: Landscape when the screen is wider than high.
/// </summary>
public enum WebViewOrientation {
    Portrait,
    Landscape
}

/// <summary>
/// Margins of the web view, in points, in the top, left, bottom, right order the native side takes.
/// </summary>
[Serializable]
public class UniWebViewEdgeInsets {
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }

    public static bool NotEqualValue(UniWebViewEdgeInsets lhs, UniWebViewEdgeInsets rhs) {
        return lhs.top != rhs.top || lhs.left != rhs.left || lhs.bottom != rhs.bottom || lhs.right != rhs.right;
    }
}

/// <summary>
/// A message the page sent by opening a url; the raw url is kept as it came.
/// </summary>
public class ParsedUrl {
    public string RawMessage;

    public ParsedUrl(string rawMessage) {
        RawMessage = rawMessage;
    }
}

/// <summary>
/// The screen size UniWebView measures through; each name reads the same screen.
/// </summary>
public static class DisplayTextHelper {
    public static int ScreenHeight {
        get { return Screen.height; }
    }

    public static int ScreenWidth {
        get { return Screen.width; }
    }

    public static int ScreenHeightSecond() {
        return ScreenHeight;
    }

    public static int ScreenHeightValue() {
        return ScreenHeight;
    }

    public static int ScreenWidthValue() {
        return ScreenWidth;
    }
}
