// Stand-in for the game engine's ScrollRect, GridLayoutGroup, CanvasScaler and GraphicRaycaster (UnityEngine.UI):
// they keep the settings and positions the code gives them; nothing is laid out, scrolled or hit-tested.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
        public Vector2 velocity;
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
        public Constraint constraint;
        public int constraintCount = 2;
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public float matchWidthOrHeight;
    }

    public class GraphicRaycaster : UIBehaviour { }
}
