/*
 * Fog buff covering rows whose realIndex_y is below half the grid height by integer division: with
 * height 7, rows 0 to 2.
 */
using ProtoBuf;

[ProtoContract]
public class GemBuff_Fog_Down : GemBuff_Fog_Base
{
    public GemBuff_Fog_Down()
    {
        buffType = GemBuffType.Fog_Down;
    }
    public GemBuff_Fog_Down(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Fog_Down;
    }
    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        if (slot.realIndex_y < ReGemController.Instance.GEM_GRID_HEIGHT / 2)
        {
            return true;
        }
        return false;
    }
}
