using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// Gem direction related.
/// </summary>
public static class ReGemEnumFunction
{
    /// <summary>
    /// Gets the direction parsing.
    /// </summary>
    /// <returns>The direction parsing.</returns>
    /// <param name="direction">Direction.</param>
    public static Vector2 getDirectionParsing(int direction)
    {
        // Encoded as (dx+2)*10+(dy+2); the result is returned as (dy-axis, dx-axis). For example
        // 32 gives dx=1, dy=0 and returns (0,1).
        if (direction > 10)
        {
            int delta_X = direction % 10 - 2;
            int delta_Y = direction / 10 - 2;
            return new Vector2(delta_Y, delta_X);
        }
        return new Vector2(0, 0);
    }

    /// <summary>
    /// Get Gravity direction.
    /// </summary>
    /// <returns>The direction.</returns>
    /// <param name="vector">Vector.</param>
    public static RG_GravityDirection getDirection(Vector3 vector)
    {
        // Equal non-zero magnitudes fall through to the vertical branch, so (1,1) gives Up.
        if (vector.x == 0 && vector.y == 0)
        {
            return RG_GravityDirection.Middle;
        }
        else if (Mathf.Abs(vector.x) > Mathf.Abs(vector.y))
        {
            if (vector.x > 0)
                return RG_GravityDirection.Right;
            else
                return RG_GravityDirection.Left;
        }
        else
        {
            if (vector.y > 0)
                return RG_GravityDirection.Up;
            else
                return RG_GravityDirection.Down;
        }
    }

    /// <summary>
    /// Get gem slot direction.
    /// 2つの玉隣接しているチェック
    /// </summary>
    /// <returns>The gem slot direction.</returns>
    /// <param name="slotFrom">Slot from.</param>
    /// <param name="slotTo">Slot to.</param>
    public static RG_GemDirection getGemSlotDirection(ReGemGridSlot slotFrom, ReGemGridSlot slotTo)
    {
        int delta_x = slotTo.realIndex_x - slotFrom.realIndex_x;
        int delta_y = slotTo.realIndex_y - slotFrom.realIndex_y;
        // The offsets are packed the same way getDirectionParsing unpacks them; any value that is
        // not a defined enum member, such as a jump of 3, counts as not neighbouring.
        int parsedValue = (delta_x + 2) * 10 + (delta_y + 2);

        if (System.Enum.IsDefined(typeof(RG_GemDirection), parsedValue))
        {
            return (RG_GemDirection)parsedValue;
        }
        else
        {
            return RG_GemDirection.NotNeighbor;
        }
    }
}
