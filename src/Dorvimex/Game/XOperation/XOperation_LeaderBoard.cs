/*
 * Links an operation, through xOp_key, to one leaderboard id, stored in the database and in
 * protobuf.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.XOperation
{
    [ProtoBuf.ProtoContract]
    [Table("xo_extend_leaderboard")]
    public class XOperation_LeaderBoard : Game.Entity.DateTimeEventDataWithID<int>
    {
        /// <summary>
        /// ID maps to the primary key, so the manager's base table indexes rows by key.
        /// </summary>
        public override int ID { get { return key; } }

        [ProtoBuf.ProtoMember(10), Key]
        public int key { get; set; }

        [ForeignKey("xOp_key")]
        public XOperationGenerator xOperationGenerator { get; set; }

        [ProtoBuf.ProtoMember(20), Required]
        public int xOp_key { get; set; }

        [ProtoBuf.ProtoMember(30), Required]
        public int leaderBoardId { get; set; }
    }

}
