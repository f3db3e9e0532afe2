// Stand-in for the Unity engine: Debug.LogWarning with a context object (the object is named after the text).
namespace UnityEngine
{
    public static partial class Debug
    {
        public static void LogWarning(object message, Object context) => LogWarning(message + " (" + context + ")");
    }
}
