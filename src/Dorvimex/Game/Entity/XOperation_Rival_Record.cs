/*
 * Models a rival round between two guilds and how it is scored. XOperation_Rival_Record is the
 * stored pairing with each guild's points; the winner and loser keys are derived from those
 * points, and SetResult copies them from a computed RivalRoundResult. RivalRoundResult splits both
 * guilds' heroes by the hero properties of the season's comparison type and sums buffed fight
 * power per property line. It then awards points to whichever side is stronger on each line.
 * RivalMessage is a separate serializable chat payload tied to a round record by key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorvimex.Game.XOperation;
using ProtoBuf;
using ExitGames.Client.Photon;
using Dorvimex.Game.Utilities;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table ("xo_record_rival")]
	public class XOperation_Rival_Record
	{
		[Required]
		[Key]
		public int key { get; set; }
		[Required]
		[ProtoMember(1)]
		public int serverId { get; set; }

		[ForeignKey ("rivalRoundKey")]
		[ProtoMember(5)]
		public  XOperation_RivalRound rivalRound { get; set; }
		[ProtoMember(10)]
		[Required]
		public int rivalRoundKey { get;set;}

		[ForeignKey ("guild1Key")]
		[ProtoMember(15)]
		public GuildDBEntity guild1 { get; set; }
		[ProtoMember(20)]
		[Required]
		public Nullable<int> guild1Key { get; set; }
		/// <summary>
		/// Serialized for transport but not stored in the database; guild2Data works the same way
		/// for the second guild.
		/// </summary>
		[NotMapped]
		[ProtoMember(21)]
		public GuildDBEntity guild1Data{ get; set; }

		[ForeignKey ("guild2Key")]
		[ProtoMember(25)]
		public GuildDBEntity guild2 { get; set; }
		[ProtoMember(30)]
		[Required]
		public Nullable<int> guild2Key { get; set; }
		[ProtoMember(31)]
		[NotMapped]
		public GuildDBEntity guild2Data{ get; set; }

		[ProtoMember(40)]
		[Required]
		public DateTime roundStartTime { get;set;}
		[ProtoMember(45)]
		[Required]
		public DateTime roundEndTime { get;set;}

		[ProtoMember(50)]
		[Required]
		public float guild1Point { get;set;}
		[ProtoMember(60)]
		[Required]
		public float guild2Point { get;set;}
        
		
		[Required]
		[ProtoMember(70)]
		public bool isFakeOppenent { get;set;}

        /// <summary>
        /// Neither stored nor serialized, so the full result is only available on the instance
        /// SetResult was called on.
        /// </summary>
        [NotMapped]
        public RivalRoundResult result;

		[NotMapped]
		public int winnerGuildKey{get{
				// Returns 0 when either guild key is missing or the points are equal. Example:
				// guild1Key 7 with 30 points against guild2Key 9 with 15 points gives 7.
				if (guild1Key != null && guild2Key != null && guild1Point != guild2Point) {
					
					return guild1Point > guild2Point ? guild1Key.Value : guild2Key.Value;
				}

				return 0;
			}}
		[NotMapped]
		public int loserGuildKey{get{
				if (guild1Key != null && guild2Key != null && guild1Point != guild2Point) {
					// A tie gives 0, matching winnerGuildKey.
					return guild1Point < guild2Point ? guild1Key.Value : guild2Key.Value;
				}
				return 0;
			}}

		/// <summary>
		/// Only the two point totals reach mapped columns; the hero lists and the per-line
		/// breakdown stay in the unmapped result field.
		/// </summary>
		public void SetResult(RivalRoundResult result)
		{
            this.guild1Point = result.guild1Point;
            this.guild2Point = result.guild2Point;
            this.result = result;
		}
    }

	[ProtoContract]
	public class RivalRoundResult
	{
		[ProtoMember(10)]
		public List<HeroDBEntity> guild1HeroList = new List<HeroDBEntity>();
		[ProtoMember(20)]
		public List<HeroDBEntity> guild2HeroList = new List<HeroDBEntity>();

		[ProtoMember(30)]
		public float guild1Point;
		[ProtoMember(40)]
		public float guild2Point;

		/// <summary>
		/// Keyed by hero property id, holding the (guild1, guild2) points won on that line;
		/// replaced with a new dictionary on each scoring pass.
		/// </summary>
		[ProtoMember(50)]
		public Dictionary<string, DorvimexTuple<float,float>> pointDicByLine = new Dictionary<string, DorvimexTuple<float, float>>();

		/// <summary>
		/// Private, so outside code has to supply round data and hero lists, which triggers
		/// scoring.
		/// </summary>
		private RivalRoundResult()
		{
		}

		public RivalRoundResult(XOperation_RivalRound roundData, List<HeroDBEntity> guild1HeroList, List<HeroDBEntity> guild2HeroList)
		{
			this.guild1HeroList = guild1HeroList;
			this.guild2HeroList = guild2HeroList;

			calculateResult(roundData);
		}

		/// <summary>
		/// On equal points both this and isGuild2Win are false.
		/// </summary>
		public bool isGuild1Win
		{ get{ return this.guild1Point > guild2Point; } }
		public bool isGuild2Win
		{ get{ return this.guild1Point < guild2Point; } }

		void calculateResult(XOperation_RivalRound roundData)
		{
			// Uses the loaded season navigation when present, otherwise looks the season up by
			// rivalSeason_key.
			var season = roundData.rivalSeason != null ? roundData.rivalSeason : XOperation_RivalSeasonManager.Instance.GetDataByID(roundData.rivalSeason_key);
			this.guild1Point = 0f;
			this.guild2Point = 0f;

            // Both sides are grouped with the same property filter, so their dictionaries hold the
            // same keys.
            var guild1HeroDic = getHeroDicByType(this.guild1HeroList, season.rivalCompareType);
            var guild2HeroDic = getHeroDicByType(this.guild2HeroList, season.rivalCompareType);

            this.pointDicByLine = new Dictionary<string, DorvimexTuple<float, float>>();
			// Each hero property of the compare type forms one line; a hero carrying several such
			// properties is counted on each of its lines.
			foreach (var hProperty in DataWithIDManager<HeroPropertyExcelEntity, string>.Instance.GetList)
			{
				if (hProperty.propertyType != season.rivalCompareType)
					continue;
				
				float buffedParam = roundData.rivalExcel.getBuffParamByProperty(hProperty.id); // CaN't Cache! Buff Will Change
				float thisLocalGuildPoint1 = 0f;
				float thisLocalGuildPoint2 = 0f;
				if(guild1HeroDic.ContainsKey(hProperty.id))
				{
					thisLocalGuildPoint1 = guild1HeroDic[hProperty.id].Sum(h => getFightPowerWithBuff(h, season.rivalCompareType, roundData.rivalExcel.buffParams));
				}
				if(guild2HeroDic.ContainsKey(hProperty.id))
				{
					thisLocalGuildPoint2 = guild2HeroDic[hProperty.id].Sum(h => getFightPowerWithBuff(h, season.rivalCompareType, roundData.rivalExcel.buffParams));
				}
				float thisLocalPoint1 = 0f;
				float thisLocalPoint2 = 0f;

				// The stronger side wins buffedParam * victoryBasePoint for the line, and equal
				// power scores nothing for either side. Example: buffedParam 1.5 and
				// victoryBasePoint 10 with powers 3000 against 2500 adds 15 to guild1Point and
				// records (15, 0) for that line.
				if(thisLocalGuildPoint1 > thisLocalGuildPoint2)
				{
					thisLocalPoint1 = buffedParam * roundData.victoryBasePoint;
					this.guild1Point += buffedParam * roundData.victoryBasePoint;
				}else if(thisLocalGuildPoint1 < thisLocalGuildPoint2)
				{
					thisLocalPoint2 = buffedParam * roundData.victoryBasePoint;
					this.guild2Point += buffedParam * roundData.victoryBasePoint;
				}
				pointDicByLine.Add(hProperty.id, new DorvimexTuple<float, float>(thisLocalPoint1, thisLocalPoint2));
			}
		}

        public static Dictionary<string, List<HeroDBEntity>> getHeroDicByType(List<HeroDBEntity> allHeroList, HeroPropertyType hType)
        {
            Dictionary<string, List<HeroDBEntity>> dict = new Dictionary<string, List<HeroDBEntity>>();
            foreach (var hProperty in DataWithIDManager<HeroPropertyExcelEntity, string>.Instance.GetList)
            {
                if (hProperty.propertyType != hType)
                    continue;
                // Every property of the type gets an entry, with an empty list if no hero has it.
                dict.Add(hProperty.id, allHeroList.FindAll(h => h.heroExcelEntity.heroProperties.Contains(hProperty.id)));
            }
            return dict;
        }

        public static float getFightPowerWithBuff(HeroDBEntity heroData, HeroPropertyType compareType, Dictionary<string, float> buffParams)
        {
            // Base power comes from getFightPower(null) and is then multiplied by each buff the
            // hero qualifies for. Example: base 1000 with buffs {A: 1.2, B: 1.5}, where the hero
            // has both, A is of a different type from compareType and B of the same type, gives
            // 1200.
            float fightPower = heroData.getFightPower(null);
            // A null buff dictionary means no multipliers; buff keys with no matching property row
            // are skipped.
            foreach(var pair in buffParams ?? new Dictionary<string, float>())
            {
                var excel = DataWithIDManager<HeroPropertyExcelEntity, string>.Instance.GetDataByID(pair.Key);
                if(excel != null && excel.propertyType != compareType && heroData.heroExcelEntity.heroProperties.Contains(pair.Key ))
                { // 利多最高條件是加成屬性為相反類型
                    fightPower *= pair.Value;
                }
            }

            return fightPower;
        }
	}

    [ProtoContract]
    public class RivalMessage
    {
        [ProtoMember(10)]
        public int senderKey;
        [ProtoMember(20)]
        public int senderGuildKey;
        [ProtoMember(30)]
        public int rivalRoundRecordKey;
        [ProtoMember(40)]
        public string senderName = string.Empty;
        [ProtoMember(45)]
        public string senderPicName = string.Empty;
        [ProtoMember(50)]
        public string senderGuildName = string.Empty;
        [ProtoMember(60)]
        public string messageContent = string.Empty;
        /// <summary>
        /// Holds DateTime's default value until a time is assigned.
        /// </summary>
        [ProtoMember(70)]
        public DateTime messageTime = new DateTime();
    }
}
