using UnityEngine;

public partial class AndroidBridge
{
    /// <summary>
    /// The Java side of the bridge. Its Java class name is not in the project, so the class is named after
    /// this bridge.
    /// </summary>
    private static readonly AndroidJavaClass pluginClass = new AndroidJavaClass(nameof(AndroidBridge));
}
