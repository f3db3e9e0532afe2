// Host commands for the start-up script and the web view: what the system and the user do outside the
// engine (tapping a notification), and the web view's native state.
using System;
using System.Linq;
using Unity.Notifications.Android;
using UnityEngine;

public static partial class Host
{
    /// <summary>The system shows a notification and the user opens the app from it.</summary>
    static void NotificationTapped()
    {
        var shown = new AndroidNotification { Title = Application.productName, Text = "tapped" };
        AndroidNotificationCenter.Displayed.Add(shown);
        AndroidNotificationCenter.LastIntent = new AndroidNotificationIntentData { Notification = shown };
        Console.WriteLine($"notification tapped ({AndroidNotificationCenter.Displayed.Count} shown)");
    }

    /// <summary>`webview NAME [ARG...]` calls a public method of the first web view (its object's name has a
    /// suffix), missing optional arguments taking their defaults, or sets a property; `webview` alone prints
    /// the native views.</summary>
    static void WebView(string[] a)
    {
        if (a.Length == 1)
        {
            foreach (var v in UniWebViewInterface.Views)
                Console.WriteLine($"{v.Key}: url={v.Value.Url ?? "null"}, loaded={v.Value.Loaded}, visible={v.Value.Visible}, alpha={v.Value.Alpha}, zoom={v.Value.Zoom}, headers=[{string.Join(", ", v.Value.Headers.Select(h => h.Key + ": " + h.Value))}], scripts=[{string.Join(", ", v.Value.Scripts)}]");
            return;
        }
        var view = Engine.Objects.Select(g => g.GetComponent<UniWebView>()).FirstOrDefault(v => v != null);
        if (view == null) { Console.Error.WriteLine("no web view in the scene"); return; }
        var given = a.Skip(2).ToArray();
        var method = typeof(UniWebView).GetMethods().FirstOrDefault(m => m.Name == a[1] && m.GetParameters().Length >= given.Length
            && m.GetParameters().Count(p => !p.IsOptional) <= given.Length);
        if (method != null)
            method.Invoke(view, method.GetParameters().Select((p, i) => i < given.Length ? Arg(given[i], p.ParameterType) : p.DefaultValue).ToArray());
        else if (typeof(UniWebView).GetProperty(a[1]) is var property && property != null)
            property.SetValue(view, Arg(given[0], property.PropertyType));
        else Console.Error.WriteLine($"unknown web view call: {a[1]}");
    }

    static object Arg(string text, Type type) => type.IsEnum ? Enum.Parse(type, text)
        : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>`fail OBJECT METHOD TEXT`: hands an object's error handler the failure a request would bring
    /// (the send path stops at a hidden string before any request leaves, so no real failure arrives).</summary>
    static void Fail(string[] a)
    {
        var go = Find(a[1]);
        if (go == null) return;
        const System.Reflection.BindingFlags any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
        var handler = go.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(a[2], any, new[] { typeof(Exception) }) != null);
        if (handler == null) { Console.Error.WriteLine($"no error handler {a[2]} on {a[1]}"); return; }
        Engine.Send(handler, a[2], new Exception(string.Join(" ", a.Skip(3))));
    }
}
