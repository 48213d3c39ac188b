/*
 * Holds a lightweight copy of a player's public profile for sending over protobuf. It is built
 * from a full player record and then optionally enriched with guild and token data.
 * Experience-style values sit in backing fields whose setters clear a matching cached lookup, and
 * the lookup properties rebuild that cache from table data on the next read. The constructor only
 * copies fields from the player record, so guild and token data come from separate fillData calls
 * made afterwards. Two subclasses are registered for protobuf inheritance, and a list wrapper lets
 * many entries travel as one message.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Tags 601 and 602 identify the subclass on the wire, so they must stay stable and must not
    /// clash with this class's own member tags.
    /// </summary>
    [ProtoInclude(601, typeof(PlayerArenaData))]
    [ProtoInclude(602, typeof(PlayerSummitArenaData))]
    [ProtoContract]
    public class PlayerPartialData
    {
        private int _serverId;
        [ProtoMember(20)]
        public int serverId {
            get {
                return _serverId;
            }
            set {
                _serverId = value;
                // Clearing the cache makes serverData look up the new id on its next read instead
                // of returning the entity for the old id.
                _serverData = null;
            }
        }

        [ProtoMember(30)]
        public string nickName { get; set; }
        private int _exp;
        [ProtoMember(40)]
        public int exp {
            get
            {
                return _exp;
            }
            set
            {
                _exp = value;
                // Reset so that levelData is recomputed from the new exp on its next read.
                _levelData = null;
            }
        }

        [NotMapped]
        private int _arenaExp;
        [Required]
        [ProtoMember(50)]
        public int arenaExp
        {
            get
            {
                return _arenaExp;
            }
            set
            {
                _arenaExp = value;
                // This follows the same reset pattern for arenaLevelData, and the realPVPExp
                // setter below does the same for realPVPLevelData.
                _arenaLevelData = null;
            }
        }

        [ProtoMember(55)]
        public float arenaELO;
        [ProtoMember(56)]
        public float realPVPELO;

        [NotMapped]
        private int _realPVPExp;
        [Required]
        [ProtoMember(57)]
        public int realPVPExp
        {
            get
            {
                return _realPVPExp;
            }
            set
            {
                _realPVPExp = value;
                _realPVPLevelData = null;
            }
        }

        /// <summary>
        /// Stored as given and not derived from realPVPExp, so it can differ from the level that
        /// realPVPLevelData reports.
        /// </summary>
        [Required]
        [ProtoMember(58)]
        public int realPVPLevel;
        [Required]
        [ProtoMember(59)]
        public int realPVPWinSTRK;

        [ProtoMember(60)]
        public int guildId { get; set; }

        [ProtoMember(62)]
        public string guildName { get; set; }

        [ProtoMember(64)]
        public GuildPositionType guildPosition {get;set;}

        [ProtoMember(66)]
        public string guildPicFrontName { get; set; }

        [ProtoMember(68)]
        public string guildPicBackName { get; set; }

        [ProtoMember(10)]
        public int playerKey { get; set; }

        [ProtoMember(70)]
        public DateTime playerFunctionTime { get; set; }

        [ProtoMember(80)]
        public string picName { get; set; }

        [ProtoMember(90)]
        public int chargeAmount { get; set; }

        [ProtoMember(100)]
        public int arenaAttackWinCount { get; set; }

        [ProtoMember(110)]
        public int arenaDefendWinCount { get; set; }

        [ProtoMember(120)]
        public int talentQuantity { get; set; }

        [ProtoMember(130)]
        public DateTime hyperArenaDefendTime { get; set; }

        [ProtoMember(140)]
        public int leaderId { get; set; }

        [ProtoMember(150)]
        public int totalHeroFightPower { get; set; }

        [ProtoMember(160)]
        public Dictionary<int, ItemDBEntity> playerTokens { get; set; }

        /// <summary>
        /// Resolved from exp through the level table on first read and kept until exp is set again.
        /// It has no ProtoMember, so it is never serialized.
        /// </summary>
        [NotMapped]
        public PlayerLevelExpData levelData {
            get {
                if (_levelData == null) {
                    _levelData = PlayerLevelExcelManager.Instance.getLevelDataFromExp(_exp);
                }
                return _levelData;
            }
        }

        public ServerDataExcelEntity serverData {
            get {
                if (_serverData == null) {
                    _serverData = DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID(serverId);
                }
                return _serverData;
            }
        }

        [NotMapped]
        public ArenaRankLevelData arenaLevelData {
            get {
                if (_arenaLevelData == null) {
                    _arenaLevelData = ArenaRankExcelManager.Instance.getLevelDataFromExp(_arenaExp);
                }
                return _arenaLevelData;
            }
        }

        [NotMapped]
        public RealPVPRankLevelData realPVPLevelData {
            get {
                if (_realPVPLevelData == null) {
                    _realPVPLevelData = RealPVPRankExcelManager.Instance.getLevelDataFromExp(_realPVPExp);
                }
                return _realPVPLevelData;
            }
        }

        /// <summary>
        /// Set only by the copying constructor. It has no ProtoMember, so it is null after the
        /// object is serialized and read back.
        /// </summary>
        public PlayerDBEntity oriPlayerData;
        private PlayerLevelExpData _levelData;
        private ServerDataExcelEntity _serverData;
        [NotMapped]
        private ArenaRankLevelData _arenaLevelData;
        [NotMapped]
        private RealPVPRankLevelData _realPVPLevelData;

        /// <summary>
        /// playerTokens stays null here until the first fillData(ItemDBEntity) call or until
        /// deserialized tokens arrive.
        /// </summary>
        public PlayerPartialData()
        {
            exp = 0;
        }
        /// <summary>
        /// Copies the shared profile fields from the full record. Guild fields, chargeAmount,
        /// talentQuantity and playerTokens stay at their defaults for the fillData overloads or the
        /// caller to set. A null record leaves every field at its default.
        /// </summary>
        public PlayerPartialData(PlayerDBEntity fullData)
        {
            if (fullData != null)
            {
                oriPlayerData = fullData;
                playerKey = fullData.playerKey;
                nickName = fullData.nickname;
                serverId = fullData.serverId;
                exp = fullData.exp;
                arenaExp = fullData.arenaExp;
				arenaELO = fullData.arenaELO;
                realPVPELO = fullData.realPVPELO;
                realPVPLevel = fullData.realPVPLevel;
                realPVPExp = fullData.realPVPExp;
                realPVPWinSTRK = fullData.realPVPWinSTRK;
                playerFunctionTime = fullData.playerFunctionTime;
                picName = fullData.picName;
                arenaAttackWinCount = fullData.arenaAttackWinCount;
                arenaDefendWinCount = fullData.arenaDefendWinCount;
                hyperArenaDefendTime = fullData.hyperArenaDefendTime;
                leaderId = fullData.LeaderHeroId;
                totalHeroFightPower = fullData.totalHeroFightPower;
            }
        }

        /// <summary>
        /// Fills only the guild's display fields. guildId and guildPosition come from the member
        /// overload, so both calls are needed for complete guild information.
        /// </summary>
        public void fillData(GuildDBEntity guild)
        {
            if (guild != null)
            {
                guildName = guild.guildName;
                guildPicFrontName = guild.guildPicFrontName;
                guildPicBackName = guild.guildPicBackName;
            }
        }
        public void fillData(GuildMemberDBEntity guildMember)
        {
            if (guildMember != null)
            {
                guildId = guildMember.guildKey.Value;
                guildPosition = guildMember.guildPosition;
            }
        }
        /// <summary>
        /// Collects player-token items keyed by itemId and ignores other item types. If two items
        /// share an itemId, the first one added is kept. Example: adding token items 5, 5 and 7
        /// leaves keys 5 and 7.
        /// </summary>
        public void fillData(ItemDBEntity item)
        {
            if (playerTokens == null)
            {
                playerTokens = new Dictionary<int, ItemDBEntity>();
            }
            if (item.excelData.itemType == ItemType.PlayerToken && !playerTokens.ContainsKey(item.itemId))
            {
                playerTokens.Add(item.itemId, item);
            }
        }
    }
    /// <summary>
    /// Wraps a list so that a batch of partial players can be serialized as one protobuf message;
    /// the list starts empty rather than null.
    /// </summary>
    [ProtoContract]
    public class ListOfPlayerPartialData
    {
        [ProtoMember(10)]
        public List<PlayerPartialData> list = new List<PlayerPartialData>();
        public ListOfPlayerPartialData() { 
        
        }
    }
}
