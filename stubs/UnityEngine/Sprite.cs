// Stand-in for the Unity engine's Sprite: an image asset, here only a named object (art is not loaded).
namespace UnityEngine
{
    public partial class Sprite : Object { }
}
