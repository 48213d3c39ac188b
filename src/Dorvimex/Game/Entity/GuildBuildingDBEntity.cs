/*
 * Stores a guild building row with its building id, owning guild and accumulated experience, and
 * derives the level record from that experience only when it is read. buildingKey and the guild
 * navigation carry no ProtoMember, so protobuf messages leave them out.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    [Table("guild_building")]
    [ProtoBuf.ProtoContract]
	public class GuildBuildingDBEntity
	{
        [Key]
        public int buildingKey { get; set; }

        [ForeignKey("guildKey")]
        public GuildDBEntity guild { get; set; }

        [ProtoMember(10)]
        public int? guildKey { get; set; }

        [ProtoMember(20)]
        [Required]
        public int buildingId { get; set; }

        [NotMapped]
        private int _exp = 0;

        [ProtoMember(30)]
        [Required]
        public Int32 exp 
        {
            get
            {
                return _exp;
            }
            set
            {
                _exp = value;
                // Dropping the cached level record here keeps levelData in step with exp, whether
                // exp is set by game code, the database loader or the deserializer.
                _levelData = null;
            }
        }

        [NotMapped]
        private GuildBuildingLevelExpData _levelData = null;
        [NotMapped]
        public GuildBuildingLevelExpData levelData 
        {
            get
            {
                // A null lookup result is not remembered, so the lookup runs again on the next
                // read.
                if (_levelData == null)
                {
                    _levelData = GuildBuildingLevelExcelManager.Instance.getLevelDataFromExp(_exp);                    
                }
                return _levelData;
            }
        }
    }
}
