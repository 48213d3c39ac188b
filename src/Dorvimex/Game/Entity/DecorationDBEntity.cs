/*
 * Maps a player's decoration row for database storage and protobuf serialization, and checks
 * whether that decoration may be unlocked now. The check reads the decoration's static table row
 * through excelData, which fetches it lazily. It adds that row's delay to the player's
 * registration time and compares the result with the player's synchronized clock.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [Table("decoration")]
    [ProtoBuf.ProtoContract]
    public class DecorationDBEntity
    {
        #region Property

        [Key]
        public int decorationKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }

        public int playerKey { get; set; }

        /// <summary>
        /// Only members with ProtoMember tags are serialized, so the key and the player link are
        /// left out.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        [Required]
        public int decorationId { get; set; }

        [ProtoBuf.ProtoMember(20)]
        [Required]
        public DecorationUnlockType decorationUnlock { get; set; }

        [ProtoBuf.ProtoMember(30)]
        [Required]
        public DateTime unlockTime { get; set; }
        #endregion
        #region Function
        #region Local Field
        private DecorationExcelEntity _excelData;
        #endregion


        public DecorationExcelEntity excelData
        {
            get
            {
                if (_excelData == null) _excelData = DecorationExcelManager.Instance.GetDataByID(decorationId);
                return _excelData;
            }
        }

        //check Locked or Not
        public Boolean IsAbleToUnlock(PlayerData playerData)
        {
            if (decorationUnlock != DecorationUnlockType.NotUnlock)
            {
                return false;
            }
            // Unlocking opens at registration time plus the table delay, and the comparison is
            // inclusive: a player registered at 10:00 with a two-hour delay gets true at exactly
            // 12:00.
            DateTime allowUnlockDate = playerData.playerDBEntity.registerTime.Add(excelData.timeAfterStart);
            DateTime nowTime = playerData.synchronizedNowTime;

            return allowUnlockDate <= nowTime;
        }
        #endregion
    }
}
