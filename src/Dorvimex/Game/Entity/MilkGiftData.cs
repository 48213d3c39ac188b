/*
 * Defines two linked records, stored in milk_gift_package_record and milk_gift_item_record and
 * serialized with protobuf-net. A package belongs to a player, and each item row points back to
 * its package through packageKey. Item rows need that key before the package is saved, so
 * xopTempKey holds a provisional key to link them in memory first. Both types override ToString
 * with a short text form.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("milk_gift_item_record")]
    public class MilkGiftItemRecord
    {
        public MilkGiftItemRecord() { }
        /// <summary>
        /// key has no ProtoMember tag, so only packageKey carries the link to the package in
        /// serialized form.
        /// </summary>
        [Key]
        public Int32 key { get; set; }
        [ForeignKey("packageKey")]
        public MilkGiftPackageRecord package { get; set; }

        [Required, ProtoMember(10)]
        public Int32 packageKey { get; set; }
        [Required, ProtoMember(30)]
        public Boolean isMain { get; set; }
        [Required, ProtoMember(40)]
        public MilkItemCategory category { get; set; }
        [Required, ProtoMember(50)]
        public Int32 itemId { get; set; }
        [Required, ProtoMember(60)]
        public Int32 quantity { get; set; }
        public override string ToString()
        {
            // Produces "item=<itemId>:<quantity>"; itemId 7 with quantity 3 gives "item=7:3".
            return String.Format("item={0}:{1}",
                itemId,
                quantity
            );
        }
    }

    [ProtoContract]
    [Table("milk_gift_package_record")]
    public class MilkGiftPackageRecord
    {
        /// <summary>
        /// A public field marked NotMapped and carrying no ProtoMember tag, so it is neither stored
        /// nor serialized.
        /// </summary>
        [NotMapped]
        public Int32 xopTempKey;   //* 在寫入 DB前就要決定 package與item的關係, 由於 package尚未存於 DB, 無法取得 package key 所以先給一個暫時的key, 該 key 為該 package 於 DB 的下一個的 key.

        public MilkGiftPackageRecord() { }
        [Key]
        public Int32 key { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public Int32 playerKey { get; set; }
        [Required, ProtoMember(10)]
        public Int32 sequenceCounter { get; set; }
        /// <summary>
        /// createTime, key and playerKey have no ProtoMember tag and stay in the database only.
        /// </summary>
        [Required]
        public DateTime createTime { get; set; }
        [Required, ProtoMember(20)]
        public String paymentid { get; set; }
        [Required, ProtoMember(30)]
        public MilkSelectReason selectReason { get; set; }
        [Required, ProtoMember(40)]
        public Int32 alreadyBuyCount { get; set; }

        public override string ToString()
        {
            // Joins sequenceCounter, paymentid and the name of selectReason with commas;
            // sequenceCounter 12 and paymentid "p1" give "12,p1," followed by the reason's name.
            return String.Format("{0},{1},{2}",
                sequenceCounter,
                paymentid,
                selectReason.ToString()
            );
        }
    }
}
