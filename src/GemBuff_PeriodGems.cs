/*
 * Base for buffs that hand out an extra gem function once every appearOnCount calls; the counter
 * is stored with protobuf-net, so the cadence carries over.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
[ProtoInclude(3001, typeof(GemBuff_Block_Clearable))]
[ProtoInclude(3002, typeof(GemBuff_Block_Unclearable))]
public abstract class GemBuff_PeriodGems : GemBuffEffect
{
    [ProtoMember(50)]
    public int counter;
    [ProtoMember(60)]
    public int appearOnCount;
    [ProtoMember(70)]
    public ReGemFuncBase additonalGemFunc;
    public GemBuff_PeriodGems()
    {
    }
    public GemBuff_PeriodGems(BuffBase parentBuff) : base(parentBuff)
    {
    }
    public override ReGemFuncBase getNextGemFunc()
    {
        counter++;
        // With appearOnCount 4, calls one to three return null and the fourth returns the function
        // and resets counter; a period of 1 or less returns it on every call.
        if (counter >= appearOnCount)
        {
            counter = 0;
            return additonalGemFunc;
        }
        return null;
    }
}
