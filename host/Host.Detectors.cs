// Host commands for the detectors: real-time play and the cheats (a speed hack on the engine's clock).
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static partial class Host
{
    /// <summary>Runs frames at the real clock's pace (60 a second) for the given seconds.</summary>
    static void Play(double seconds)
    {
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            Engine.RunFrame();
            Thread.Sleep(16);
        }
    }
}
