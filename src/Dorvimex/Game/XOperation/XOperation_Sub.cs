using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
    /// <summary>
    /// Ties a sub event to the package mission event that holds it: subXOPKey is the generator key
    /// of the sub event.
    /// </summary>
    [Table("xo_extend_sub")]
    [ProtoBuf.ProtoContract]
    public class XOperation_Sub : Game.Entity.DateTimeEventDataWithID<int>
    {
        public override int ID { get { return key; } }

        [ProtoBuf.ProtoMember(10), Key]
        public int key { get; set; }

        [ForeignKey("xOp_key")]
        public XOperationGenerator xOperationGenerator { get; set; }

        [ProtoBuf.ProtoMember(20), Required]
        public int xOp_key { get; set; }

        [ProtoBuf.ProtoMember(30), Required]
        public int subXOPKey { get; set; }
    }

}
