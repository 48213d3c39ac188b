/*
 * Tracks one player's state on one gacha: free draw quota and cooldown, the first-time flag, the
 * draw count and progress toward a bonus. The gacha's table row is fetched lazily and cached until
 * gachaId changes. NextBonusCount reads that row to report how many more draws remain before the
 * next bonus.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
	[ProtoBuf.ProtoContract]
    [Table("gacha_time")]
    public class GachaTimeDBEntity
    {
        #region Property

		[Key]
		public int gachaKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }

		public int playerKey { get; set; }

        [StringLength(50)]
        [Required]
		[ProtoBuf.ProtoMember(10)]
        public string gachaId
        {
            get { return this._gachaId; }
            set
            {
                // Setting the id drops the cached table row, so excelEntity looks it up again for
                // the new id.
                this._gachaId = value;
                this._excelEntity = null;
            }
        }

        [ProtoBuf.ProtoMember(15)]
        public int xopId { get; set; }

        [Required]
		[ProtoBuf.ProtoMember(20)]
        public Boolean isFirstTime { get; set; }

        [Required]
		[ProtoBuf.ProtoMember(30)]
        public DateTime latestUpdateTime { get; set; }

        [Required]
		[ProtoBuf.ProtoMember(40)]
        public int freeQuota { get; set; }

        [ProtoBuf.ProtoMember(50)]
        [Required]
        public DateTime freeCooldownTime { get; set; }

        [Required]
		[ProtoBuf.ProtoMember(60)]
        public int bonusPoolTime { get; set; }

        [Required]
		[ProtoBuf.ProtoMember(70)]
        public Boolean alreadyGetOneBonus { get; set; }

        [ProtoBuf.ProtoMember(80)]
        [Required]
        public int gachaCount { get; set; }


        #endregion Property

        #region Function
        #region Local Field

        private string _gachaId = String.Empty;

        private GachaExcelEntity _excelEntity;
        #endregion

        #region Index Field
        [NotMapped]
        public GachaExcelEntity excelEntity
        {
            get
            {
                if (this._excelEntity == null)
                {
                    this._excelEntity = GachaExcelManager.Instance.GetDataByID(this.gachaId);
                }
                return this._excelEntity;
            }
        }

        [NotMapped]
        public Int32 NextBonusCount
        {
            get 
            {
                // A result of -1 means no further bonus: either the gacha has no bonus count, or
                // it stops after one bonus and that bonus was already given.
                if (this.excelEntity.bonusCount <= 0) return -1;
                if (this.alreadyGetOneBonus && this.excelEntity.disableRule == Utilities.GachaDisableRule.OneBonusDisable) return -1;

                // The division is done in floating point and rounded up, so bonusCount 10,
                // bonusPoolTime 3 and gachaTimes 2 give (10 - 3) / 2 = 3.5, which becomes 4.
                return (Int32)Math.Ceiling((Single)(this.excelEntity.bonusCount - this.bonusPoolTime) / this.excelEntity.gachaTimes);
            }
        }
        #endregion
        #endregion
    }

}
