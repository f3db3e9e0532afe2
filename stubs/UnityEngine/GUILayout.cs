// Stand-in for the Unity engine: IMGUI's GUILayout vertical groups, GUIStyle and GUILayoutOption.
// Nothing is drawn; the stand-in counts the groups that are open.
namespace UnityEngine
{
    public partial class GUIStyle { }

    public sealed partial class GUILayoutOption { }

    public static partial class GUILayout
    {
        /// <summary>Vertical groups begun and not yet ended.</summary>
        public static int OpenVerticalGroups { get; private set; }

        public static void BeginVertical(params GUILayoutOption[] options) => OpenVerticalGroups++;
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) => OpenVerticalGroups++;
        public static void EndVertical() => OpenVerticalGroups--;
    }
}
