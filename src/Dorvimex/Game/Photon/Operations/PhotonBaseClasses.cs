/*
 * Option enums for gacha purchases, mail targeting and puzzle bonuses, all numbered implicitly
 * from zero in declaration order.
 */
using ProtoBuf;
namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public enum BuyGachaAllowType
    {
        NoMatter,
        IsFree,
        IsNotFree,
    }
    public enum MailTargetType
    {
        None,
        SpecificPlayerKey,
        SpecificServerId,
    }
    public enum GetPuzzleBonusType
    {
        None,
        Normal,
        Rare,
    }
}
