/*
 * Protobuf-serialized gift condition made of an enum kind and string parameters, checked for a
 * player by delegating to WeightedGiftConditionChecker.
 */
using Dorvimex.Game.Entity;
using ProtoBuf;

[ProtoContract]
public class WeightedGiftCondition
{
    [ProtoMember(10)]
    public WeightedGiftConditionEnum condition;
    [ProtoMember(20)]
    public string[] stringPara;

    public WeightedGiftCondition()
    {

    }

    public bool IsConditionMeets(PlayerData playerData)
    {
        return WeightedGiftConditionChecker.isConditionMeets(this, playerData);
    }

}
