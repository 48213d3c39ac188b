/*
 * Maps one arena battle to the arena_record table and to a protobuf message: attacker and defender
 * keys, who won, each side's arena exp before and after, and the time. The partial player data
 * fields are sent in messages but not stored in the table. The PlayerDBEntity navigation
 * properties are tied to the key columns but are not serialized.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System;
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	/// <summary>
    /// 記錄競技場記錄
    /// </summary>
	[ProtoBuf.ProtoContract]
	[Table("arena_record")]
	public class ArenaRecordDBEntity : IComparable<ArenaRecordDBEntity> {
        public ArenaRecordDBEntity() { }
        
        /// <summary>
        /// KEY
        /// </summary>
		[Key]
		public int arenaKey { get; set; }
		
		/// <summary>
		/// 屬於哪個玩家的紀錄
		/// </summary>
		[ForeignKey("attackerKey")]
		public PlayerDBEntity attacker { get; set; }

		[ProtoMember(10)]
		public int attackerKey { get; set;}

		[NotMapped]
		[ProtoMember(70)]
		public PlayerPartialData attackerPartialData;

		[ForeignKey("defenderKey")]
		public PlayerDBEntity defender { get; set; }

  		[ProtoMember(20)]
		public int defenderKey { get; set;}

        [NotMapped]
        [ProtoMember(80)]
        public PlayerPartialData defenderPartialData;


        [ProtoMember(30)]
		[Required]
		public bool winnerIsAttacker { get; set; }

		[ProtoMember(40)]
		[Required]
		public int attackerBeforeArenaExp { get; set; }

        [ProtoMember(45)]
		[Required]
		public int attackerAfterArenaExp { get; set; }

        [ProtoMember(50)]
		[Required]
		public int defenderBeforeArenaExp { get; set; }

        [ProtoMember(55)]
		[Required]
		public int defenderAfterArenaExp { get; set; }

        [ProtoMember(60)]
		[Required]
		public DateTime datetime { get; set; }

		/// <summary>
		/// Sorts records by datetime, oldest first; other must not be null.
		/// </summary>
		public int CompareTo(ArenaRecordDBEntity other)
		{
			return datetime.CompareTo(other.datetime);
		}
	}
}
