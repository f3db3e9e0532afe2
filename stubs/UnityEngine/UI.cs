// Stand-in for the Unity engine's UI (UnityEngine.UI): the Image and Text graphics (raycast targets of
// the event system), Sprite, and the GridLayoutGroup that places a panel's children in a grid.
using System.Linq;

namespace UnityEngine
{
    public partial class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public partial class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public partial class Image : Graphic
    {
        public Sprite sprite;
    }

    public partial class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>Lays the active children out in rows of constraintCount cells from the top-left corner, each frame before drawing.</summary>
    public partial class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public int constraintCount = 1;

        void LateUpdate()
        {
            var own = transform as RectTransform;
            if (own == null) return;
            var corner = new Vector2(own.rect.x, own.rect.y + own.rect.height);
            int i = 0;
            foreach (var child in transform.children.Where(c => c.gameObject.activeSelf).OfType<RectTransform>())
            {
                int col = i % constraintCount, row = i / constraintCount;
                i++;
                child.sizeDelta = cellSize;
                child.localPosition = new Vector3(corner.x + col * (cellSize.x + spacing.x) + child.pivot.x * cellSize.x,
                    corner.y - row * (cellSize.y + spacing.y) - (1 - child.pivot.y) * cellSize.y, 0);
            }
        }
    }
}
