/*
 * Stores one server's scheduled automatic chat message: its text, whether it is enabled, the first
 * send time, the interval, and how many sends are planned and done.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    [Table("xc_auto_chat")]
	[ProtoBuf.ProtoContract]
	public class XAutomaticChatDBEntity
	{
		#region Property
        [Required]
        [Key]
        public int key { get; set; }

        [Required]
        public int serverId { get; set; }

        [StringLength(500)]
        [Required]
        public string chatContent { get; set; }

        [Required]
        public bool isEnable { get; set; }

        [Required]
        public DateTime firstMessageTime { get; set; }

        [Required]
        public int totalSendCount { get; set; }

        [Required]
        public int alreadySendCount { get; set; }

        [Required]
        public int intervalSeconds { get; set; }

        #region Client Side
        [NotMapped]
        public DateTime getNextMessageTime
        {
            get 
            {
                // The next send time is the first time plus one interval per completed send: first
                // at 12:00, a 60-second interval and 2 sends give 12:02.
                return this.firstMessageTime.AddSeconds(this.intervalSeconds * this.alreadySendCount);
            }
        }
        #endregion Client Side
        #endregion Property
	}
}
