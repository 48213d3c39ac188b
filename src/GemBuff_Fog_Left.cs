/*
 * Fog buff covering columns whose realIndex_x is below half the grid width by integer division:
 * with width 6, columns 0 to 2.
 */
using ProtoBuf;

[ProtoContract]
public class GemBuff_Fog_Left : GemBuff_Fog_Base
{
    public GemBuff_Fog_Left()
    {
        buffType = GemBuffType.Fog_Left;
    }
    public GemBuff_Fog_Left(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Fog_Left;
    }
    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        if (slot.realIndex_x < ReGemController.Instance.GEM_GRID_WIDTH / 2)
        {
            return true;
        }
        return false;
    }
}
