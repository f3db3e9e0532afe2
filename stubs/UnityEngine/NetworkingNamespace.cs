// Stand-in for the Unity engine's networking module: only opens the namespace
// UnityEngine.Networking, which PageLoader.11.cs imports without using it. UnityWebRequest gets its
// members where a file calls them; this part names none, so it joins any other part of it.
namespace UnityEngine.Networking
{
    public partial class UnityWebRequest { }
}
