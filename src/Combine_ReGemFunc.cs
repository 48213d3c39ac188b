using System.Linq;
using ProtoBuf;

/// <summary>
/// A gem holding a value; linked combine gems add their values into the last one of the line.
/// </summary>
[ProtoContract]
public class Combine_ReGemFunc : ReGemFuncBase
{
    [ProtoMember(80)] public int combineValue;

    public Combine_ReGemFunc()
    {
    }
    public Combine_ReGemFunc(ReGemContainer _gemContainer, int combineValue) : base(_gemContainer)
    {
        this.combineValue = combineValue;
        _gemFuncType = RG_GemFuncType.Combine_ReGemFunc;
        _destroyRule = RG_GemDestroyRule.Sequence;
        _comboTextRule = RG_ComboTextRule.Last;
    }

    public override bool isConnectAble(ReGemConnectLine gridLine)
    {
        return gridLine.list.Count == 0 || gridLine.list.Last().item1.gemFunction.gemFuncType == RG_GemFuncType.Combine_ReGemFunc;
    }

    public override ReGemFuncBase clone(ReGemContainer gemContainer)
    {
        return new Combine_ReGemFunc(gemContainer, combineValue);
    }
}
