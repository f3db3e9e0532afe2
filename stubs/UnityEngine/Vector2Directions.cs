// Stand-in for the Unity engine: the unit directions of Vector2 that the scene scripts use.
namespace UnityEngine
{
    public partial struct Vector2
    {
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 left => new Vector2(-1, 0);
    }
}
