/*
 * Two fog buffs decide, slot by slot, whether a grid slot is fogged by overriding getSlotFogging.
 * Fog_All fogs every slot, and Fog_Alter fogs a checkerboard chosen by the parity of the slot's
 * grid coordinates.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using ProtoBuf;

[ProtoContract]
public class GemBuff_Fog_All : GemBuff_Fog_Base
{
    public GemBuff_Fog_All()
    {
        buffType = GemBuffType.Fog_All;
    }

    public GemBuff_Fog_All(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Fog_All;
    }

    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        return true;
    }
}

[ProtoContract]
public class GemBuff_Fog_Alter : GemBuff_Fog_Base
{
    /// <summary>
    /// fogValue is the remainder that counts as fogged, and modValue is the divisor; both
    /// constructors reset them to 0 and 2.
    /// </summary>
    int fogValue = 0;
    int modValue = 2;

    public GemBuff_Fog_Alter()
    {
        buffType = GemBuffType.Fog_Alter;
        modValue = 2;
        fogValue = 0;
    }

    public GemBuff_Fog_Alter(BuffBase parentBuff) : base(parentBuff)
    {
        buffType = GemBuffType.Fog_Alter;
        modValue = 2;
        fogValue = 0;
    }

    public override bool getSlotFogging(ReGemGridSlot slot)
    {
        // The slot's coordinates are summed and taken modulo modValue. Example: slot (1,1) gives 2
        // % 2 = 0 and is fogged; slot (1,2) gives 3 % 2 = 1 and is not.
        if ((slot.realIndex_x + slot.realIndex_y) % modValue == fogValue)
            return true;

        return false;
    }
}
