/*
 * One stored ranking entry for a server and an operation, stored in xo_record_leaderboard and
 * serialized with protobuf. The same columns hold either a player or a guild, depending on
 * leaderBoardMainType. The absorbData overloads fill the row from another record, from a player or
 * from a guild, and each overload copies a different set of fields.
 */
using System;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("xo_record_leaderboard")]
    public class XOperation_LeaderBoard_Record
    {
        public XOperation_LeaderBoard_Record(){}

        [Key]
        [Required]
        public int key { get; set; }

        [ProtoMember(5)]
        [Required]
        public int serverKey { get; set; }

        [ForeignKey("xopBaseKey")]
        public XOperationBase xopBase { get; set; }

        [ProtoMember(10)]
        [Required]
        public int xopBaseKey { get; set; }

        /// <summary>
        /// leaderBoardMainType is a field rather than a property, but it is still marked for
        /// protobuf; it decides whether the player* columns describe a player or a guild.
        /// </summary>
        [ProtoMember(15)]
        [Required]
        public LeaderBoardMainType leaderBoardMainType;

        [ProtoMember(20)]
        [Required]
        public int rank { get; set; }

        /// <summary>
        /// For guild entries, absorbData(GuildDBEntity) stores the guild key here; likewise,
        /// nickname, icon and level hold the guild's name, front picture name and level.
        /// </summary>
        [ProtoMember(30)]
        [Required]
        public int playerKey { get; set; }

        [ProtoMember(32)] 
        [StringLength(50)] 
        public string playerNickname { get; set; }

        [ProtoMember(34)]
        [StringLength(50)]
        public string playerIcon { get; set; }

        [ProtoMember(36)]
        [Required]
        public int playerLevel { get; set; }

        /// <summary>
        /// The numeric value the entry is ranked by; ToString prints it after "V".
        /// </summary>
        [ProtoMember(40)]
        [Required]
        public Int64 comapreValue { get; set; }

        
        [Required]
        [ProtoMember(50)]
        [StringLength(100)]
        public string additionalValue { get; set; }

        [ProtoMember(60)]
        public int guildKey {get;set;}

        [StringLength(100)]
        [ProtoMember(70)]
        public string guildName {get;set;}


        /// <summary>
        /// Copies every column except key, so the existing row keeps its identity and takes on the
        /// other record's content.
        /// </summary>
        public void absorbData(XOperation_LeaderBoard_Record data)
        {
            this.leaderBoardMainType = data.leaderBoardMainType;
            this.serverKey = data.serverKey;
            this.xopBaseKey = data.xopBaseKey;

            this.rank = data.rank;
            this.playerKey = data.playerKey;
            this.comapreValue = data.comapreValue;
            this.additionalValue = data.additionalValue;
            this.playerNickname = data.playerNickname;
            this.playerIcon = data.playerIcon;
            this.playerLevel = data.playerLevel;
            this.guildKey = data.guildKey;
            this.guildName = data.guildName;
        }

        /// <summary>
        /// Fills only identity and display columns. serverKey, xopBaseKey, rank, comapreValue and
        /// additionalValue are left as they were, and the guild columns default to -1 and "".
        /// </summary>
        public void absorbData(PlayerDBEntity playerDBEntity, int guildKey = -1, string guildName = "")
        {
            this.leaderBoardMainType = LeaderBoardMainType.Player;           
            this.playerKey = playerDBEntity.playerKey;
            this.playerNickname = playerDBEntity.nickname;
            this.playerIcon = playerDBEntity.picName;
            this.playerLevel = playerDBEntity.levelData.level;
            this.guildKey = guildKey;
            this.guildName = guildName;
        }

        /// <summary>
        /// Leaves guildKey and guildName untouched, so values from an earlier absorb remain, and
        /// also leaves the server, operation, rank and value columns alone.
        /// </summary>
        public void absorbData(GuildDBEntity guildDBEntity)
        {
            this.leaderBoardMainType = LeaderBoardMainType.Guild;  
            this.playerKey = guildDBEntity.guildKey;            
            this.playerNickname = guildDBEntity.guildName;
            this.playerIcon = guildDBEntity.guildPicFrontName;
            this.playerLevel = guildDBEntity.guildLevel;            
        }

        public override string ToString()
        {
            // A row with server 2, operation 17, rank 1, player 1001 and value 5000 prints as
            // "2/17 :R1, P1001, V5000".
            return $"{this.serverKey}/{this.xopBaseKey} :R{this.rank}, P{this.playerKey}, V{this.comapreValue}";
        }
    }
}
