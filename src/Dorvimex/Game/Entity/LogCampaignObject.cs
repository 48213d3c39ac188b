/*
 * Protobuf message that carries one stage run's statistics, which LogCampaignDBEntity.setData
 * copies into a log row. stageId starts empty rather than null.
 */
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;


namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class LogCampaignObject
    {
        [ProtoMember(10)]
        public string stageId = string.Empty;

        [ProtoMember(20)]
        public long MaxChain; 
        [ProtoMember(30)]
        public long FeverCount;
        [ProtoMember(40)]
        public long MaxSingleDamage;
        [ProtoMember(50)]
        public long TotalDamage;
        [ProtoMember(60)]
        public long CubeCount;
        [ProtoMember(70)]
        public bool isCoop;

    }
}
