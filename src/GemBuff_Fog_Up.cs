/*
 * Fog buff covering rows whose realIndex_y is at least half the grid height by integer division:
 * with height 7, rows 3 to 6.
 */
using ProtoBuf;

[ProtoContract]
public class GemBuff_Fog_Up : GemBuff_Fog_Base
{
    public GemBuff_Fog_Up()
    {
        buffType = GemBuffType.Fog_Up;
    }
    public GemBuff_Fog_Up(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Fog_Up;
    }
    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        if (slot.realIndex_y >= ReGemController.Instance.GEM_GRID_HEIGHT / 2)
        {
            return true;
        }
        return false;
    }
}
