/*
 * Links an operation to a raid boss id. raidBossExcel looks up the matching table row through the
 * shared generic manager on every read, without caching it.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_raid_boss")]
    [ProtoBuf.ProtoContract]
    public class XOperation_RaidBoss : Game.Entity.DateTimeEventDataWithID<int>
    {
        public override int ID { get { return key; } }

        [ProtoBuf.ProtoMember(10), Key]
        public int key { get; set; }

        [ForeignKey("xOp_key")]
        public XOperationGenerator xOperationGenerator { get; set; }

        [ProtoBuf.ProtoMember(20), Required]
        public int xOp_key { get; set; }

        [ProtoBuf.ProtoMember(30), Required]
        public string raidBossId { get; set; }


        [NotMapped]
        public RaidBossActivityExcelEntity raidBossExcel { get { return DataWithIDManager<RaidBossActivityExcelEntity, string>.Instance.GetDataByID(raidBossId); } }

    }

}
