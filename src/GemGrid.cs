using UnityEngine;

/// <summary>
/// A cell of the older board, at (x, y), holding one gem.
/// </summary>
public class GemGrid : MonoBehaviour
{
    public int x;
    public int y;
    public Gem gem;

    public Gem GetGem { get { return gem; } }
}
