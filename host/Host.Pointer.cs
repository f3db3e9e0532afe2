// The pointer commands: `pointer X Y` moves the pointer; `drag FROM TO` presses on FROM's screen point,
// moves to TO's and releases there, the event system delivering begin drag, drag and end drag.
// An object is named by its name, or as PARENT/N for the N-th child of PARENT (slots made at run time).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Host
{
    static void Pointer(string[] a) =>
        Input.mousePosition = new Vector3(float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(a[2], System.Globalization.CultureInfo.InvariantCulture), 0);

    static void Drag(string[] a)
    {
        var from = ScreenPoint(a[1]);
        var to = ScreenPoint(a[2]);
        if (from == null || to == null) return;
        if (EventSystem.current == null) { Console.Error.WriteLine("drag: no event system in the scene"); return; }
        EventSystem.current.Drag(from.Value, to.Value);
    }

    /// <summary>The centre of the object's rectangle on the screen.</summary>
    static Vector2? ScreenPoint(string name)
    {
        var go = Find(name);
        if (go == null) return null;
        if (!(go.transform is RectTransform r)) { Console.Error.WriteLine($"not a UI object: {name}"); return null; }
        return (Vector2)r.position + r.rect.center;
    }

    /// <summary>PARENT/N: the N-th child of the object named PARENT.</summary>
    static GameObject FindChild(string path)
    {
        int cut = path.LastIndexOf('/');
        if (cut < 0 || !int.TryParse(path.Substring(cut + 1), out int n)) return null;
        string head = path.Substring(0, cut);
        var parent = Engine.Objects.FirstOrDefault(g => g.name == head) ?? FindChild(head);
        return parent != null && n >= 0 && n < parent.transform.childCount ? parent.transform.GetChild(n).gameObject : null;
    }

    /// <summary>Fields that print shows: the game's own, and the UI stand-in's (colours, texts, rectangles).</summary>
    static bool Shown(FieldInfo f) =>
        f.DeclaringType.Assembly != typeof(Component).Assembly || f.DeclaringType.Namespace == "UnityEngine.UI" || f.DeclaringType == typeof(RectTransform);
}
