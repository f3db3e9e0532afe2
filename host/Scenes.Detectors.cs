// The detector scenes: each detector on a scene object with a listener on its detection event that prints
// what it found, as a scene file wires it.
using System.Reflection;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;
using UnityEngine.Events;

public static partial class Scenes
{
    static void BuildSpeedHack()
    {
        Place<SpeedHackDetector>("SpeedHackDetector", d => { d.CheckInterval = 0.25f; Listen(d, "speed hack detected"); });
    }

    static void BuildTimeCheating()
    {
        Place<TimeCheatingDetector>("TimeCheatingDetector", d =>
        {
            d.MaxAllowedDriftMinutes = 5;
            Listen(d, "time cheating detected");
        });
    }

    static void BuildWallHack()
    {
        Place<WallHackDetector>("WallHackDetector", d => Listen(d, "wall hack detected"));
    }

    static void BuildPerformanceTests()
    {
        Place<CodeStage.AntiCheat.Examples.ObscuredPerformanceTests>("ObscuredPerformanceTests");
    }

    /// <summary>Serialized detection event with a listener that prints the message, and another where given.</summary>
    static void Listen(ActDetectorBase detector, string message, UnityAction also = null)
    {
        var e = new UnityEvent();
        e.AddListener(() => Debug.Log(message));
        if (also != null) e.AddListener(also);
        typeof(ActDetectorBase).GetField("detectionEvent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(detector, e);
    }
}
