using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.XOperation
{
    /// <summary>
    /// A rival contest season run by an event: the hero property its rounds compare on. Its rounds
    /// (XOperation_RivalRound) point back at it by key.
    /// </summary>
    [Table("xo_extend_rival_season")]
    [ProtoBuf.ProtoContract]
    public class XOperation_RivalSeason : Game.Entity.DateTimeEventDataWithID<int>
    {
        public override int ID { get { return key; } }

        [ProtoBuf.ProtoMember(10), Key]
        public int key { get; set; }

        [ForeignKey("xOp_key")]
        public XOperationGenerator xOperationGenerator { get; set; }

        [ProtoBuf.ProtoMember(20), Required]
        public int xOp_key { get; set; }

        [ProtoBuf.ProtoMember(30), Required]
        public HeroPropertyType rivalCompareType { get; set; }
    }

}
