/*
 * Database entity for one chat log row, holding sender, chat type, target and message text with
 * its time.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Entity
{
    //DB에 저장하기 위한 엔티티
    [ProtoContract,Table("log_chat")]
    public class ChatLogDBEntity
    {
        [Key]
        public int LogKey { get; set; }

        [Required]
        public int playerID { get; set; }

        [Required]
        public string playerName { get; set; }

        [Required]
        public string chatType { get; set; }

        [Required]
        public int targetID { get; set; }

        private string _targetName;
        /// <summary>
        /// Null or empty target names read back as the text "Null", so the required column always
        /// gets a non-empty value, while the backing field keeps the raw value.
        /// </summary>
        [Required]
        public string targetName { get { if (_targetName == null || _targetName == string.Empty) { return "Null"; } else { return _targetName; } } set { this._targetName = value; } }

        private string _chatContent;
        /// <summary>
        /// Uses the same substitution as targetName, and StringLength caps the content at 500
        /// characters.
        /// </summary>
        [StringLength(500), Required]
        public string chatContent { get { if (_chatContent == null || _chatContent == string.Empty) { return "Null"; } else { return _chatContent; } } set { this._chatContent = value; } }

        [Required]
        public DateTime chatTime { get; set; }
    }
}
