/*
 * Forwards flags, log messages and feature queries from C# to static methods on pluginClass, and
 * does nothing on any platform but Android.
 */
using UnityEngine;

public partial class AndroidBridge 
{
    public static void SendNativeFlag (string key, bool enabled)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            pluginClass.CallStatic("CBDCBCDADDCCCAAACBABCBA", new object[]{key, enabled});
        }
    }
    public static void PostNativeFlag (string key, bool enabled)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            pluginClass.CallStatic("CDCDCCBDCBCDBCDBCBBDAAB", new object[]{key, enabled});
        }
    }
    public static void LogNativeMessage (string key, string message)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            // The message is also written to the Unity console, with a fixed prefix, before the
            // key and message go to the plugin.
            Debug.Log("CBCBCCBDBDBCBCBCDBBBAABC" + message);
            pluginClass.CallStatic("DBBAACCBDDCDCBACADBADDC", new object[]{key, message});
        }
    }
    public static bool HasNativeFeature (string key)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            return pluginClass.CallStatic<bool>("ADBCCDDBABDBCABDBDBCBDC", new object[]{key});
        }
        // Off Android every feature reads as absent, so callers get false and the plugin is never
        // called.
        return false;
    }
}
