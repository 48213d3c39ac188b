/*
 * Fog buff covering columns whose realIndex_x exceeds half the grid width compared as a float:
 * with width 6, columns 4 and 5; with width 7, columns 4 to 6.
 */
using ProtoBuf;

[ProtoContract]
public class GemBuff_Fog_Right : GemBuff_Fog_Base
{
    public GemBuff_Fog_Right()
    {
        buffType = GemBuffType.Fog_Right;
    }
    public GemBuff_Fog_Right(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Fog_Right;
    }
    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        if (slot.realIndex_x > ReGemController.Instance.GEM_GRID_WIDTH / 2.0f)
        {
            return true;
        }
        return false;
    }
}
