/*
 * Describes one round of a rival season, linked through rivalSeason_key. Its table row is looked
 * up on every read. The round's time rule is parsed from text once by DateTimeJudger.convert and
 * cached. The row also stores the last update time, whether the round is final, and the base
 * points for a victory.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_rival_round")]
    [ProtoBuf.ProtoContract]
    public class XOperation_RivalRound : Game.Entity.DateTimeEventDataWithID<int>
    {
        public override int ID { get { return key; } }

        [ProtoBuf.ProtoMember(10), Key]
        public int key { get; set; }

        [ForeignKey("rivalSeason_key")]
        [ProtoBuf.ProtoMember(15)]
        public XOperation_RivalSeason rivalSeason { get; set; }

        [ProtoBuf.ProtoMember(20), Required]
        public int rivalSeason_key { get; set; }

        [ProtoBuf.ProtoMember(30), Required]
        [StringLength(1000)]
        public string rivalRoundExcelId { get; set; }


        [NotMapped]
        public XopRivalRoundExcelEntity rivalExcel { get { return DataWithIDManager<XopRivalRoundExcelEntity, string>.Instance.GetDataByID(rivalRoundExcelId); } }

        [ProtoBuf.ProtoMember(40), Required]
        [StringLength(1000)]
        public string strRoundTimeJudger { get; set; }

        [NotMapped]
        private DateTimeJudger _roundTimeJudger;
        [NotMapped]
        public DateTimeJudger roundTimeJudger
        {
            get
            {
                if(_roundTimeJudger == null)
                {
                    // The result is cached only when it is not null. After that, changes to
                    // strRoundTimeJudger are not parsed again.
                    _roundTimeJudger = DateTimeJudger.convert(strRoundTimeJudger);
                }

                return _roundTimeJudger;
            }
        }

        [ProtoBuf.ProtoMember(50), Required]
        public DateTime lastUpdateTime { get; set; }

        [ProtoBuf.ProtoMember(60), Required]
        public bool isFinal { get; set; }

        [ProtoBuf.ProtoMember(70), Required]
        public float victoryBasePoint { get; set; }
    }

}
