// Stand-in for the AppsFlyer SDK: the key, app id and init are recorded, init gives the device an id,
// and rich events are recorded and logged instead of sent.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static string DevKey { get; private set; }
    public static string AppId { get; private set; }
    public static string DeviceId { get; private set; } = "";
    /// <summary>The events tracked so far, oldest first.</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void setAppsFlyerKey(string key) => DevKey = key;
    public static void setAppID(string appId) => AppId = appId;
    public static void init(string key)
    {
        DevKey = key;
        DeviceId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + new System.Random().Next(1000000, 9999999);
        Debug.Log("AppsFlyer: started, id " + DeviceId);
    }
    public static string getAppsFlyerId() => DeviceId;
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
        Debug.Log("AppsFlyer: event " + eventName);
    }
}
