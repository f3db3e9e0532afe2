// Host commands for the detectors: real-time play and the cheats (a speed hack on the engine's clock).
using System;
using System.Diagnostics;
using System.Linq;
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

public static partial class Host
{
    /// <summary>Calls an AndroidBridge method (arguments: strings, true/false as bool) and prints its answer and the plugin calls.</summary>
    static void Bridge(string method, string[] args)
    {
        var m = typeof(AndroidBridge).GetMethod(method);
        var ps = m.GetParameters();
        var values = args.Select((v, i) => ps[i].ParameterType == typeof(bool) ? (object)bool.Parse(v) : v).ToArray();
        int before = AndroidJavaClass.Calls.Count;
        var result = m.Invoke(null, values);
        Console.WriteLine($"{method} -> {(m.ReturnType == typeof(void) ? "done" : result)}");
        foreach (var c in AndroidJavaClass.Calls.Skip(before)) Console.WriteLine($"  plugin {c.className}.{c.method}({string.Join(", ", c.args)})");
    }

    /// <summary>Uses VerticalScope once, as an OnGUI block does, and prints the open vertical groups inside and after.</summary>
    static void Vertical()
    {
        var type = typeof(AndroidBridge).Assembly.GetType("VerticalScope");
        using (var scope = (IDisposable)Activator.CreateInstance(type, new object[] { new GUILayoutOption[0] }))
            Console.WriteLine($"inside: {GUILayout.OpenVerticalGroups} open");
        Console.WriteLine($"after: {GUILayout.OpenVerticalGroups} open");
    }
}

public static partial class Host
{
    /// <summary>Host setting: the NTP server the time cheating detector asks.</summary>
    static string ntpHost = "127.0.0.1";
    static Ntp.NtpResponder ntpServer;

    /// <summary>`ntp MINUTES` starts the local NTP responder answering with that offset (the cheat); `ntp off` stops it.</summary>
    static void NtpServer(string arg)
    {
        ntpServer?.Dispose();
        ntpServer = null;
        if (arg == "off") { Console.WriteLine("ntp responder stopped"); return; }
        ntpServer = new Ntp.NtpResponder(TimeSpan.FromMinutes(double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)));
        foreach (var d in Engine.Objects.SelectMany(g => g.GetComponents<CodeStage.AntiCheat.Detectors.TimeCheatingDetector>())) d.NtpServerPort = ntpServer.Port;
        Console.WriteLine($"ntp responder on {ntpHost}:{ntpServer.Port}, offset {arg} min");
    }

    /// <summary>One online time check of the scene's time cheating detector against the host's NTP server.</summary>
    static void NtpCheck()
    {
        var detector = Engine.Objects.SelectMany(g => g.GetComponents<CodeStage.AntiCheat.Detectors.TimeCheatingDetector>()).First();
        var handle = (Action<double>)Delegate.CreateDelegate(typeof(Action<double>), detector, "HandleTimeSample");
        var done = new ManualResetEventSlim();
        detector.QueryNtpServer(ntpHost, ms =>
        {
            Console.WriteLine($"server time: {ms:F0} ms since 1900");
            try { handle(ms); } catch (Exception e) { UnityEngine.Debug.LogException(e); } // logged as the engine logs a script's exception
            done.Set();
        });
        done.Wait(3000);
    }
}
