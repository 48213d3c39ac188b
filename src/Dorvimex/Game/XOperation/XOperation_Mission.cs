/*
 * Links an operation to a mission id. The mission's table row is fetched from MissionExcelManager
 * on the first read and kept.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_mission")] 
    [ProtoBuf.ProtoContract]
    public class XOperation_Mission : Game.Entity.DateTimeEventDataWithID<int>
    {
        public override int ID { get { return key; } }

        [ProtoBuf.ProtoMember(10), Key]
        public int key { get; set; }

        [ForeignKey("xOp_key")]
        public XOperationGenerator xOperationGenerator { get; set; }

        [ProtoBuf.ProtoMember(15), Required]
        public int xOp_key { get; set; }

        [ProtoBuf.ProtoMember(20), Required]
        public int missionId { get; set; }

        private MissionExcelEntity _missionExcel;
        public MissionExcelEntity missionExcel
        {
            // The lookup result is cached only when it is not null. An id that is not found is
            // looked up again on every read.
            get { if(_missionExcel == null)
                {
                    _missionExcel = MissionExcelManager.Instance.GetDataByID(missionId);
                }

                return _missionExcel;
            }
        }
    }
}
