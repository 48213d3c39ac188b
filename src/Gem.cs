using UnityEngine;

/// <summary>
/// A gem of the older board. Values below Special_Red are the heroes' colours, in team order.
/// </summary>
public class Gem : MonoBehaviour
{
    public enum GemState
    {
        NONE = 0,
        SELECTED,
    }

    public enum GemValue
    {
        Red = 0,
        Green,
        Blue,
        Special_Red,
        Special_Green,
        Special_Blue,
    }

    public GemState State;
    public GemValue Value;
}
