// Stand-in for the Unity engine's UI module: only opens the namespace UnityEngine.UI, which
// LevelManager and GameManager import without using it. Text gets its base and members where a file
// calls them; this part names neither, so it joins any other part of it.
namespace UnityEngine.UI
{
    public partial class Text { }
}
