// Stand-in for the UI extensions library's HorizontalScrollSnap (UnityEngine.UI.Extensions): pages a ScrollRect's
// content sideways, one grid cell (cell width plus spacing) per screen.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int CurrentPage { get; private set; }

        public void NextScreen()
        {
            goToTargetScreen(CurrentPage + 1);
        }

        // A screen past either end goes to that end.
        public void goToTargetScreen(int screen)
        {
            ScrollRect scrollRect = GetComponent<ScrollRect>();
            RectTransform content = scrollRect.content;
            GridLayoutGroup grid = content.GetComponent<GridLayoutGroup>();
            CurrentPage = Mathf.Clamp(screen, 0, Mathf.Max(0, content.childCount - 1));
            Vector3 position = content.localPosition;
            content.localPosition = new Vector3(-CurrentPage * (grid.cellSize.x + grid.spacing.x), position.y, position.z);
        }
    }
}
