using ProtoBuf;
using UnityEngine;
namespace Dorvimex.Game.IngameData
{
    /// <summary>
    /// Tags 1000-1004 pick the concrete fight class on the wire (1004, CoopFightData, under
    /// NormalFightData's); never renumber or reuse them.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(1002, typeof(ArenaFightData))]
    [ProtoInclude(1003, typeof(SummitPVPFightData))]
    [ProtoInclude(1000, typeof(NormalFightData))]
    [ProtoInclude(1001, typeof(FarQuestFightData))]
    public class FightDataBase
    {
        [ProtoMember(1)]
        public Dorvimex.Game.Entity.HeroTeamDBEntity playerHeroTeam = new Dorvimex.Game.Entity.HeroTeamDBEntity();
    }
}
