/*
 * Database row of the hero_team table that describes one of a player's teams, with per-hero fight
 * state and an optional mercenary. Team membership is stored in a column of comma-separated ids
 * that is parsed into heroList; heroList and mercenaryData themselves travel only in protobuf
 * messages. The query helpers resolve the ids against the player's hero dictionary, skip ids the
 * player lacks, and add the mercenary last where they include it. The counting helpers combine
 * team entries with the mercenary to report team size and how many heroes are alive or dead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;

using Dorvimex.Core.Data;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

using ProtoBuf;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("hero_team")]
    public class HeroTeamDBEntity
    {
        #region DB Entity Relationship

        [Key]
        public int heroTeamKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }

        #endregion

        /// <summary>
        /// Keyed by hero id; each value holds that hero's current fight state.
        /// </summary>
        [NotMapped]
        [ProtoMember(40)]
        public Dictionary<int,SingleHeroFightData> heroList = new Dictionary<int,SingleHeroFightData>();

        /// <summary>
        /// item2 is the mercenary hero and item3 is its fight state; null means the team has no
        /// mercenary.
        /// </summary>
        [NotMapped]
        [ProtoMember(50)]
        public DorvimexTuple<PlayerPartialData, HeroDBEntity, SingleHeroFightData> mercenaryData;

        #region Property For Save Data

        public int playerKey
        {
            get; set;
        }

        [ProtoMember(20)]
        [Required]
        public HeroTeamType heroTeamType
        {
            get; set;
        }

        [Required]
        [ProtoMember(30)]
        public int heroTeamIndex
        {
            get; set;
        }

        [StringLength(100), Required]
        [ProtoMember(35)]
        public string heroTeamName
        {
            // The getter always returns the fixed text and the setter ignores its value, so no
            // team name is kept.
            get { return "DefaultTeamName"; }
            set { }
        }

        [StringLength(150), Required]
        public string heroIdListString
        {
            get
            {
                // A null or empty team is stored as "-". Otherwise the keys are joined with
                // commas, e.g. heroes 3 and 7 give "3,7".
                if (heroList == null || heroList.Count == 0)
                {
                    return "-";
                }

                return heroList.Select(a => a.Key.ToString()).Aggregate((a, b) => a + "," + b);
            }
            set
            {
                // Replacing heroList discards any earlier fight state. Each parsed hero starts
                // with the constructor defaults, life 100 and mana 0.
                heroList = new Dictionary<int, SingleHeroFightData>();

                if (value == "-")
                {
                    return;
                }

                string[] heroIdList = value.Split(',');

                foreach (string heroId in heroIdList)
                {
                    // Tokens that fail to parse are skipped silently, and so are repeated ids that
                    // make Add throw. This includes the single empty token from an empty string.
                    // For example, "3,x,3,7" yields heroes 3 and 7.
                    try
                    {
                        int heroIdInt = Convert.ToInt32(heroId);

                        heroList.Add(heroIdInt, new SingleHeroFightData(heroIdInt));
                    }
                    catch (Exception) { }
                }
            }
        }

        #endregion

        public List<HeroExcelEntity> getHeroExcelList()
        {
            var heroExcelList = new List<HeroExcelEntity>();

            foreach (var item in heroList.Values)
            {
                var heroExcelData = HeroExcelManager.Instance.GetDataByID(item.heroId);

                if (heroExcelData != null)
                {
                    heroExcelList.Add(heroExcelData);
                }
            }

            if (this.mercenaryData != null)
            {
                // The mercenary's entry comes from its own hero object and is added after the team
                // heroes.
                heroExcelList.Add(this.mercenaryData.item2.heroExcelEntity);
            }

            return heroExcelList;
        }

        public int getHeroTeamFightPower(PlayerData playerData)
        {
            int result = 0;

            foreach (var item in heroList.Values)
            {
                // Skips a team hero missing from the player's dictionary, as
                // getHeroList does. The mercenary is not counted.
                if (!playerData.heroDictionary.ContainsKey(item.heroId))
                {
                    continue;
                }
                var dbEntity = playerData.heroDictionary[item.heroId];
                result += dbEntity.fightPower;
            }

            return result;
        }

        public List<HeroDBEntity> getHeroList(PlayerData playerData, bool includeMecenary = true, bool isRealPVP = false)
        {
            var result = new List<HeroDBEntity>();

            foreach (var item in heroList)
            {
                if (playerData.heroDictionary.ContainsKey(item.Key))
                {
                    // For real PVP, the player's hero is replaced by the object GetRealPVPHeroData
                    // returns. The mercenary is added unconverted.
                    if (isRealPVP)
                    {
                        result.Add(playerData.heroDictionary[item.Key].GetRealPVPHeroData());
                    }
                    else
                    {
                        result.Add(playerData.heroDictionary[item.Key]);
                    }
                }
            }

            if (includeMecenary && this.mercenaryData != null)
            {
                result.Add(this.mercenaryData.item2);
            }

            return result;
        }

        public List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>> getHeroAndDataList(PlayerData playerData)
        {
            var result = new List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>>();

            foreach (var item in heroList)
            {
                if (playerData.heroDictionary.ContainsKey(item.Key))
                {
                    // Pairs the player's stored hero with this team's own fight state for that
                    // hero.
                    result.Add(new DorvimexTuple<HeroDBEntity, SingleHeroFightData>
                    (
                        playerData.heroDictionary[item.Key],
                        item.Value
                    ));
                }
            }

            if (this.mercenaryData != null)
            {
                result.Add(new DorvimexTuple<HeroDBEntity, SingleHeroFightData>
                (
                    this.mercenaryData.item2,
                    this.mercenaryData.item3
                ));
            }

            return result;
        }

        public void absorbData(HeroTeamDBEntity other, bool onlyHeroes = true)
        {
            this.heroTeamName = other.heroTeamName;

            if (!onlyHeroes)
            {
                this.heroTeamType = other.heroTeamType;
                this.heroTeamIndex = other.heroTeamIndex;
            }

            // Assigns the same dictionary, so both teams share it and later changes made through
            // either team show in the other. The mercenary is not copied.
            this.heroList = other.heroList;
        }

        public int heroCount()
        {
            int playerHeroCount = 0;

            if (this.heroList != null)
            {
                // Counts every team entry, whether or not the player owns that hero, plus one for
                // a mercenary.
                playerHeroCount += this.heroList.Count;
            }

            if (this.mercenaryData != null)
            {
                playerHeroCount++;
            }

            return playerHeroCount;
        }

        public int aliveCount()
        {
            // For example, three heroes plus a mercenary, with one of them at 0 life, give 4 - 1 =
            // 3 alive.
            return this.heroCount() - this.deadCount();
        }

        public int deadCount()
        {
            int heroDeadCount = 0;

            foreach (var item in heroList.Values)
            {
                // Life at or below zero counts as dead. That includes the all-zero state of a hero
                // built with the parameterless constructor.
                if (item.lifePercentage <= 0)
                {
                    heroDeadCount++;
                }
            }
            if (this.mercenaryData != null)
            {
                if (this.mercenaryData.item3.lifePercentage <= 0)
                {
                    heroDeadCount++;
                }
            }
            

            return heroDeadCount;
        }

        public string ToString(PlayerData playerData)
        {
            var result = string.Empty;
                // The mercenary is left out of the text.
                var heroDBObject = this.getHeroList(playerData, false);

            foreach (var guard in heroDBObject)
            {
                if (result != string.Empty)
                {
                    result += ";";
                }

                result += guard.ToString();
            }

            return result;
        }

        public static List<HeroDBEntity> GetHeroListFromString(string input)
        {
            List<HeroDBEntity> result = new List<HeroDBEntity>();

            // Splits on the same ';' separator that ToString(PlayerData) writes. The parsed result
            // of every piece is added; an empty input yields one empty piece.
            string[] strGuardList = input.Split(';');
            foreach (string strGuard in strGuardList)
            {
                HeroDBEntity heroDBObject = HeroDBEntity.GetHeroFromString(strGuard);
                result.Add(heroDBObject);
            }

            return result;
        }
    }
}
