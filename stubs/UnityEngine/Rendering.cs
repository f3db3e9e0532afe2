// Stand-in for the Unity engine's rendering, the plainest: a camera "renders" by filling its target
// texture with the colour of the first enabled renderer in front of it (its material's colour), or black;
// Texture2D.ReadPixels copies from RenderTexture.active.
using System.Linq;

namespace UnityEngine
{
    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>
        /// The stub truncates and does not clamp, unlike Unity, which clamps each channel to 0..1
        /// and rounds.
        /// </summary>
        public static implicit operator Color32(Color c) => new Color32((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255));
    }

    public partial class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader here, while Unity returns null for a name it does not know.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public partial class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        internal Color[] pixels;
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        /// <summary>
        /// Outside the texture this gives a default colour, while Unity clamps or repeats the
        /// coordinates by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : default;
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            var from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (from != null && sx < from.width && sy < from.height && dx < width && dy < height) pixels[dy * width + dx] = from.pixels[sy * from.width + sx];
                }
        }
        public void Apply() { }
    }

    public partial class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public bool IsCreated() => pixels != null;
        public void DiscardContents() { }
        public void Release() { pixels = null; }
    }

    public partial class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
    }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public partial class MeshRenderer : Renderer { }

    public partial class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        public void Render()
        {
            if (targetTexture == null || targetTexture.pixels == null) return;
            var seen = Engine.Objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Renderer>())
                .Where(r => r.enabled && r.sharedMaterial != null && r.transform.position.z > transform.position.z)
                .OrderBy(r => r.transform.position.z).FirstOrDefault();
            var colour = seen != null ? seen.sharedMaterial.color : Color.black;
            for (int i = 0; i < targetTexture.pixels.Length; i++) targetTexture.pixels[i] = colour;
        }
    }
}
