/*
 * Tracks one player's entry for a guild merchant item, made up of the merchant id and a count. The
 * matching GuildMerchantExcelEntity is looked up by id through DataWithIDManager on first read.
 * Setting merchantId drops that cached lookup, so excelEntity follows the current id.
 */
using Dorvimex.Core.Data;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    [Table("guild_merchant")]
    [ProtoContract]
	public class GuildMerchantDBEntity
	{
        public GuildMerchantDBEntity()
        { }
        [Key]
        public int merchantKey { get; set; }
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        /// <summary>
        /// Has no ProtoMember, so the owning player is not part of the serialized form.
        /// </summary>
        public int playerKey { get; set; }
        [NotMapped]
        private string _merchantId = string.Empty;
        [Required]
        [StringLength(100)]
        [ProtoMember(10)]
        public string merchantId
        {
            get
            {
                return _merchantId;
            }
             set
            {
                _merchantId = value;
                _excelEntity = null;
            }
        }

        [ProtoMember(20)]
        public int count { get; set; }

        /// <summary>
        /// Cache for excelEntity; while the lookup yields null, it is retried on every read.
        /// </summary>
        GuildMerchantExcelEntity _excelEntity = null;
        public GuildMerchantExcelEntity excelEntity
        {
            get
            {
                if (_excelEntity == null)
                    _excelEntity = Dorvimex.Core.Data.DataWithIDManager<GuildMerchantExcelEntity, string>.Instance.GetDataByID(this.merchantId);
                return _excelEntity;
            }
        }
	}
}
