// The start: a short console program that does the engine's part. It registers the scenes (the objects
// and serialized values a scene file would hold, built in code), loads the first one, runs frames and
// takes the engine's input from standard input, one command a line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Host
{
    /// <summary>
    /// Each action gets the whole split line, with the command name at a[0] and its arguments from
    /// a[1].
    /// </summary>
    static readonly Dictionary<string, Action<string[]>> commands = new Dictionary<string, Action<string[]>>
    {
        ["frames"] = a => { for (int i = 0, n = int.Parse(a[1]); i < n; i++) Engine.RunFrame(); },
        ["scene"] = a => SceneManager.LoadScene(a[1]),
        ["send"] = a => Find(a[1])?.SendMessage(a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null),
        ["print"] = a => Print(a.Length > 1 ? a[1] : null),
        ["notification"] = a => NotificationTapped(),
        ["webview"] = a => WebView(a),
        ["fail"] = a => Fail(a),
        ["promise"] = RunPromiseJob,
        ["pointer"] = Pointer,
        ["drag"] = Drag,
        ["http"] = RunHttpJob,
        ["play"] = a => Play(double.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture)),
        ["platform"] = a => Application.platform = System.Enum.Parse<RuntimePlatform>(a[1], true),
        ["bridge"] = a => Bridge(a[1], a.Skip(2).ToArray()),
        ["vertical"] = a => Vertical(),
        ["ntp"] = a => NtpServer(a[1]),
        ["ntpcheck"] = a => NtpCheck(),
        ["collisions"] = a => Physics.collisions = a[1] == "on",
        ["speed"] = a => Time.speed = double.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture),
    };

    public static void Main()
    {
        // The scenes must be registered before scene 0 can be loaded by index.
        Scenes.Register();
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so repeated spaces are harmless, but no single argument
            // can hold a space.
            var args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped as comments.
            if (args.Length == 0 || args[0].StartsWith("#")) continue;
            if (!commands.TryGetValue(args[0], out var run)) { Console.Error.WriteLine($"unknown command: {args[0]}"); continue; }
            // Any exception a command throws, including a missing or unparsable argument, is
            // printed as "name: message" and the loop goes on; the loop ends at the end of input.
            try { run(args); }
            catch (Exception e) { Console.Error.WriteLine($"{args[0]}: {e.Message}"); }
        }
    }

    static GameObject Find(string name)
    {
        // An exact name match comes first, and the first of several objects with the same name
        // wins; only if none matches is the name read as PARENT/N.
        var go = Engine.Objects.FirstOrDefault(g => g.name == name) ?? FindChild(name);
        if (go == null) Console.Error.WriteLine($"unknown object: {name}");
        return go;
    }

    /// <summary>Objects with their scripts' fields, so a user can read the result.</summary>
    static void Print(string name)
    {
        // With a name, the list holds that one object, or nothing if Find failed, in which case
        // Find has already printed the error.
        var objects = name == null ? Engine.Objects.ToList() : new[] { Find(name) }.Where(g => g != null).ToList();
        if (name == null) Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, frame {Time.frameCount}, time {Time.time:F2}");
        foreach (var go in objects)
        {
            var parent = go.transform.parent;
            Console.WriteLine($"{go.name}{(parent != null ? " (in " + parent.name + ")" : "")}{(go.activeSelf ? "" : " [inactive]")} at {go.transform.position}");
            // Transform is left out because the object's line already shows its position.
            foreach (var c in go.GetComponents<Component>().Where(c => c.GetType() != typeof(Transform)))
            {
                // Instance fields of every access level are read, but only public ones and those
                // that Shown accepts are printed.
                var fields = c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                    .Where(f => Shown(f) || f.IsPublic)
                    .Select(f => $"{f.Name}={Show(f.GetValue(c))}");
                Console.WriteLine($"  {c.GetType().Name}{(c is Behaviour b && !b.enabled ? " [disabled]" : "")}: {string.Join(", ", fields)}");
            }
        }
    }

    /// <summary>
    /// A destroyed Unity object compares equal to null through Unity's == operator and prints as
    /// "null". The string case must come before IEnumerable because a string is enumerable; for
    /// example, a list holding "a" and "b" prints as ["a", "b"].
    /// </summary>
    static string Show(object v) => v switch
    {
        null => "null",
        UnityEngine.Object o when o == null => "null",
        UnityEngine.Object o => o.name,
        string s => "\"" + s + "\"",
        System.Collections.IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]",
        _ => v.ToString(),
    };
}
