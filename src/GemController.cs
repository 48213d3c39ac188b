using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The older gem board: the cells below it, and the path of cells being dragged. A path holds
/// touching cells (sides or corners) of one gem value; releasing it clears those gems and new
/// random ones take their place.
/// </summary>
public class GemController : MonoBehaviour
{
    static GemController _instance;
    public static GemController Instance { get { return _instance; } }

    public int m_gemMapScaleX;
    public int m_gemMapScaleY;
    public GemGrid[,] GridMap;
    public List<GemGrid> SelectPath = new List<GemGrid>();
    public bool IsEnableDragging = true;

    void Awake()
    {
        _instance = this;
        GridMap = new GemGrid[m_gemMapScaleX, m_gemMapScaleY];
        foreach (GemGrid grid in GetComponentsInChildren<GemGrid>())
        {
            GridMap[grid.x, grid.y] = grid;
        }
    }

    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    public void addSelectPath(GemGrid grid)
    {
        if (grid.GetGem.State != Gem.GemState.NONE) return;
        if (SelectPath.Count > 0)
        {
            GemGrid last = SelectPath[SelectPath.Count - 1];
            if (Mathf.Abs(last.x - grid.x) > 1 || Mathf.Abs(last.y - grid.y) > 1 || last.GetGem.Value != grid.GetGem.Value) return;
        }
        grid.GetGem.State = Gem.GemState.SELECTED;
        SelectPath.Add(grid);
    }

    public void pathCalculate()
    {
        foreach (GemGrid grid in SelectPath)
        {
            grid.GetGem.Value = (Gem.GemValue)Random.Range(0, (int)Gem.GemValue.Special_Red);
            grid.GetGem.State = Gem.GemState.NONE;
        }
        SelectPath.Clear();
    }
}
