/*
 * Stores one ratio of a given function type for an operation. xOp_key is both the primary key and
 * the ID, so each operation has at most one row.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
    [ProtoBuf.ProtoContract]
    [Table("xo_extend_ratio")]
    public class XOperation_Ratio : Game.Entity.DateTimeEventDataWithID<int>
    {
        public override int ID { get { return xOp_key; } }

        [ProtoBuf.ProtoMember(10), Key]
        public int xOp_key { get; set; }

        [ProtoBuf.ProtoMember(20), Required]
        public Utilities.ActivityFunctionType ratioType { get; set; }

        [ProtoBuf.ProtoMember(30), Required]
        public float ratio { get; set; }
    }

}
