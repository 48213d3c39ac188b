/*
 * Database and protobuf entity recording whether a player has taken a chapter bonus, keyed by
 * chapter bonus id and XOPID, with a cached lookup of the bonus's excel entry.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Factory;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Entity
{
    [ProtoContract, Table("chapter_bonus")]
    public class ChapterBonusAqurieDBEntity
    {
        [Key]
        public int chapterBonusKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }

        [ProtoMember(10), Required]
        public int chapterBonusId { get; set; }

        [ProtoMember(20), Required]
        public bool isAqurie { get; set; }

        [ProtoMember(30), Required]
        public int xopId { get; set; }

        /// <summary>
        /// chapterId and requireStars are database columns only; with no ProtoMember, they are not
        /// sent over protobuf.
        /// </summary>
        [Required]
        public string chapterId { get; set; }
        [Required]
        public int requireStars { get; set; }

        public ChapterBonusExcelEntity bonusExcel {
            get
            {
                // The entry is fetched once and kept. A null result is not cached, so a missing
                // bonus is looked up again on the next read. A found entry stays cached even if
                // chapterBonusId changes afterwards.
                if(_bonusExcel == null)
                {
                    _bonusExcel = ChapterBonusExcelManager.Instance.GetDataByID(chapterBonusId);
                }
                return _bonusExcel;
            }
        }

        private ChapterBonusExcelEntity _bonusExcel;
    }
}
