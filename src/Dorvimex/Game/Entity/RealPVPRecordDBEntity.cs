/*
 * Database and protobuf entity for one real-time PVP match record between an attacker and a
 * defender. The battle constructor builds it from the player's data and the arena fight result. It
 * turns both teams into dictionaries keyed by partial hero data and works out winState from the
 * kill counts. It stores the teams through playerHeroes and enemyHeroes, which serialize them with
 * protobuf into Base64 strings. setRankData then uses winState to fill each side's rank level and
 * experience before, after and as a change, and CompareTo orders records by datetime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.IngameData;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    // 실시간 PVP를 실제로 한 기록을 저장해 놓는 DB Entity입니다.
    [ProtoContract, Table("real_pvp_record")]
    public class RealPVPRecordDBEntity : IComparable<RealPVPRecordDBEntity>
    {
        [Key]
        public int recordKey { get; set; }
        
        [ForeignKey("attackerKey")]
        public PlayerDBEntity attacker { get; set; }
        [ProtoMember(10)]
        public int attackerKey {  get; set; }

        [ForeignKey("defenderKey")]
        public PlayerDBEntity defender { get; set; }
        [ProtoMember(20)]
        public int defenderKey { get; set; }

        [ProtoMember(30)]
        [Required]
        public DateTime datetime { get; set; }

        [ProtoMember(40)]
        [Required]
        public int winState { get; set; }

        [ProtoMember(50)]
        [Required]
        [StringLength(8000)]
        public string strPlayerTeam { get; set; }

        /// <summary>
        /// Each read decodes strPlayerTeam into a new dictionary, so changes to the result are kept
        /// only if assigned back. Each write serializes the whole dictionary and replaces the
        /// string. Reading while strPlayerTeam is null throws, because Convert.FromBase64String
        /// rejects null.
        /// </summary>
        [NotMapped]
        public Dictionary<PartialHeroData, SingleHeroFightData> playerHeroes
        {
            get
            {
                byte[] bytes = Convert.FromBase64String(strPlayerTeam);
                MemoryStream stream = new MemoryStream(bytes);
                return Serializer.Deserialize<Dictionary<PartialHeroData, SingleHeroFightData>>(stream);
            }
            set
            {
                MemoryStream stream = new MemoryStream();
                Serializer.Serialize<Dictionary<PartialHeroData, SingleHeroFightData>>(stream, value);
                strPlayerTeam = Convert.ToBase64String(stream.ToArray());
            }
        }

        [ProtoMember(60)]
        [Required]
        [StringLength(8000)]
        public string strEnemyTeam { get; set; }

        /// <summary>
        /// Uses the same encoding as playerHeroes, backed by strEnemyTeam.
        /// </summary>
        [NotMapped]
        public Dictionary<PartialHeroData, SingleHeroFightData> enemyHeroes
        {
            get
            {
                byte[] bytes = Convert.FromBase64String(strEnemyTeam);
                MemoryStream stream = new MemoryStream(bytes);
                return Serializer.Deserialize<Dictionary<PartialHeroData, SingleHeroFightData>>(stream);
            }
            set
            {
                MemoryStream stream = new MemoryStream();
                Serializer.Serialize<Dictionary<PartialHeroData, SingleHeroFightData>>(stream, value);
                strEnemyTeam = Convert.ToBase64String(stream.ToArray());
            }
        }

        //상대방의 정보를 보여줘야 하기 때문에 기록해 놓습니다
        [ProtoMember(70), NotMapped]
        public PlayerPartialData attackerPartialData;

        /// <summary>
        /// Both partial data fields are NotMapped, so they travel only over protobuf and stay null
        /// after a database load unless set.
        /// </summary>
        [ProtoMember(80), NotMapped]
        public PlayerPartialData defenderPartialData;

        [ProtoMember(90), Required]
        public int attackerBeforeLevel { get; set; }

        [ProtoMember(91), Required]
        public int attackerBeforeExp { get; set; }

        /// <summary>
        /// The Change fields hold the after value minus the before value, all written by
        /// setRankData.
        /// </summary>
        [ProtoMember(92), Required]
        public int attackerChangeLevel { get; set; }

        [ProtoMember(93), Required]
        public int attackerCanangeExp { get; set; }

        [ProtoMember(94), Required]
        public int attackerAfterLevel { get; set; }
 
        [ProtoMember(95), Required]
        public int attackerAfterExp { get; set; }

        [ProtoMember(96), Required]
        public int defenderBeforeLevel { get; set; }

        [ProtoMember(97), Required]
        public int defenderBeforeExp { get; set; }

        [ProtoMember(98), Required]
        public int defenderChangeLevel { get; set; }

        [ProtoMember(99), Required]
        public int defenderCanangeExp { get; set; }

        [ProtoMember(100), Required]
        public int defenderAfterLevel { get; set; }

        [ProtoMember(101), Required]
        public int defenderAfterExp{ get; set; }

        public RealPVPRecordDBEntity()
        {
        }

        //배틀에서 DB로 올릴 경우 해당 생성자를 사용합니다
        public RealPVPRecordDBEntity(PlayerData playerData, ArenaFightData arenaFightData,DateTime nowTime = default(DateTime))
        {
            // Enemy heroes come from the enemy's arena defend team. Each is reduced to hero id,
            // experience, rank and star as the key, with its fight data as the value. Add throws
            // ArgumentException if two heroes give keys that compare equal.
            var enemyTeam = new Dictionary<PartialHeroData, SingleHeroFightData> ();
            var enemyTeamData = arenaFightData.enemyData.arenaDefendTeam;

            foreach (var pair in enemyTeamData)
            {
                var heroData = pair.Key.GetRealPVPHeroData();
                var partialHeroData = new PartialHeroData(heroData.heroId, heroData.exp, heroData.rank, heroData.star);
                enemyTeam.Add(partialHeroData, pair.Value);
            }

            var playerTeam = new Dictionary<PartialHeroData, SingleHeroFightData>();
            // The player's side comes from getHeroAndDataList, where item1 is the hero and item2
            // its fight data.
            var playerHeroTeamData = arenaFightData.playerHeroTeam.getHeroAndDataList(playerData);
            for (int i = 0; i < playerHeroTeamData.Count; i++)
            {
                var heroData = playerHeroTeamData[i].item1.GetRealPVPHeroData();
                var partialHeroData = new PartialHeroData(heroData.heroId, heroData.exp, heroData.rank, heroData.star);
                playerTeam.Add(partialHeroData, playerHeroTeamData[i].item2);
            }

            attackerKey = playerData.playerDBEntity.playerKey;
            defenderKey = arenaFightData.enemyData.playerKey;
            // With nowTime omitted, datetime is DateTime.MinValue, which sorts first under
            // CompareTo.
            datetime = nowTime;
            // winState takes the sign of myKillCount compared with enemyKillCount: 3 kills against
            // 1 is positive (attacker win), 1 against 3 is negative, and equal counts give 0.
            winState = arenaFightData.myKillCount.CompareTo(arenaFightData.enemyKillCount);

            playerHeroes = playerTeam;
            enemyHeroes = enemyTeam;

            attackerPartialData = new PlayerPartialData(playerData.playerDBEntity);
            defenderPartialData = arenaFightData.enemyData;
        }

        /// <summary>
        /// winState must be set first, which the battle constructor does. The winning side's
        /// updateExp call gets true and the losing side's gets false, each with its own level,
        /// experience and STRK value; on a draw both keep their given level and experience.
        /// Example: an attacker going from level 5 with 80 exp to level 6 with 10 exp gets
        /// attackerChangeLevel 1 and attackerCanangeExp -70.
        /// </summary>
        public void setRankData(int attackerLevel, int attackerExp, int attackerSTRK, int defenderLevel, int defenderExp , int defenderSTRK)
        {
            RealPVPRankLevelData attackerInfo;
            RealPVPRankLevelData defenderInfo;
            if (winState > 0)
            {
                attackerInfo = RealPVPRankExcelManager.Instance.updateExp(true, attackerLevel, attackerExp, attackerSTRK);
                defenderInfo = RealPVPRankExcelManager.Instance.updateExp(false, defenderLevel, defenderExp , defenderSTRK);
            }
            else if(winState < 0)
            {
                attackerInfo = RealPVPRankExcelManager.Instance.updateExp(false, attackerLevel, attackerExp, attackerSTRK);
                defenderInfo = RealPVPRankExcelManager.Instance.updateExp(true, defenderLevel, defenderExp, defenderSTRK);
            }
            else
            {
                attackerInfo = new RealPVPRankLevelData();
                attackerInfo.level = attackerLevel;
                attackerInfo.currentExp= attackerExp;

                defenderInfo = new RealPVPRankLevelData();
                defenderInfo.level = defenderLevel;
                defenderInfo.currentExp = defenderExp;
            }

            attackerBeforeLevel = attackerLevel;
            attackerBeforeExp = attackerExp;
            attackerAfterLevel = attackerInfo.level;
            attackerAfterExp = attackerInfo.currentExp;
            attackerChangeLevel = attackerAfterLevel - attackerBeforeLevel;
            attackerCanangeExp= attackerAfterExp - attackerBeforeExp ;


            defenderBeforeLevel = defenderLevel;
            defenderBeforeExp = defenderExp;
            defenderAfterLevel = defenderInfo.level;
            defenderAfterExp = defenderInfo.currentExp;
            defenderChangeLevel = defenderAfterLevel - defenderBeforeLevel;
            defenderCanangeExp = defenderAfterExp - defenderBeforeExp;
        }

        /// <summary>
        /// Compares by datetime only, so sorting a list of records puts the oldest first.
        /// </summary>
        public int CompareTo(RealPVPRecordDBEntity other)
        {
            return datetime.CompareTo(other.datetime);
        }
    }
}
