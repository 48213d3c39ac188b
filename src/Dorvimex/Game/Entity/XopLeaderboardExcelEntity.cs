/*
 * Defines leaderboard rows with timed-event data. Each row has a board type, its parameters, an
 * update interval, a guild flag and a bonus table id. Display names come from localization, keyed
 * by the row id. getGainItemByRank pulls the bonus rows for bonusTableId, sorts them by fromRank
 * and returns the first one that accepts the given rank and score. The manager adds nothing to the
 * base table manager.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class XopLeaderboardExcelEntity : DateTimeEventDataWithID<int>
    {
        private static string s_LeaderboardNameCategory = "LeaderboardNameCategory";
        private static string s_LeaderboardParam1NameCategory = "LeaderboardParam1NameCategory";
        private static string s_LeaderboardParam2NameCategory = "LeaderboardParam2NameCategory";
        public override int ID
        {
            get
            {
                return id;
            }
        }

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        /// <summary>
        /// The key is the numeric id as text, looked up in the leaderboard name category. The two
        /// parameter-name properties below use the same key in their own categories.
        /// </summary>
        public string getName
        {
            get
            {
                return Localizer.GetLocalization(s_LeaderboardNameCategory, id.ToString(), true);
            }
        }
        public string getParam1Name
        {
            get
            {
                return Localizer.GetLocalization(s_LeaderboardParam1NameCategory, id.ToString(), true);
            }
        }
        public string getParam2Name
        {
            get
            {
                return Localizer.GetLocalization(s_LeaderboardParam2NameCategory, id.ToString(), true);
            }
        }
        [ProtoMember(12)]
        [CSVData("param2Icon")]
        public string param2Icon { get; set; }

        [CSVData("enableType", Translator = "StringToEnumObject", EnumType = typeof(GachaEnableMode))]
        [ProtoMember(14)]
        public GachaEnableMode enableType { get; set; }

        [CSVData("leaderBoardType", Translator = "StringToEnumObject", EnumType = typeof(LeaderBoardType))]
        [ProtoMember(20)]
        public LeaderBoardType leaderBoardType { get; set; }

        [ProtoMember(30)]
        [CSVData("leaderBoardParams", Translator = "StringToStringList")]
        public List<string> leaderBoardParams { get; set; }

        [CSVData("bonusTableId", Translator = "StringToInt")]
        [ProtoMember(40)]
        public int bonusTableId { get; set; }

        [CSVData("updateTime", Translator = "StringToTimeSpan")]
        [ProtoMember(50)]
        public TimeSpan updateTime { get; set; }

        [CSVData("isGuild", Translator = "StringToTFBool")]
        [ProtoMember(60)]
        public bool isGuild { get; set; }

        /// <summary>
        /// Returns null when the bonus table has no rows or no row matches. With bands starting at
        /// 1 and 4 and ending at 3 and 10, rank 5 fails the first band and gets the second. Rank 2
        /// gets the first band if its score limit is met, otherwise the second band when that one's
        /// limit is met.
        /// </summary>
        public XopLeaderboardBonusExcelEntity getGainItemByRank(int rank,long comapreValue)
        {
            List<XopLeaderboardBonusExcelEntity> bonusList = XopLeaderboardBonusExcelManager.Instance.getListById(this.bonusTableId);
            if (bonusList.Count == 0)
            {
                return null;
            }
            // The ascending fromRank order is what makes the first match the right band, because
            // isMatchRank checks only the upper bound. List.Sort is not stable, so rows with equal
            // fromRank can come in any order.
            bonusList.Sort((x,y)=> { return x.fromRank.CompareTo(y.fromRank); })
;
            foreach (XopLeaderboardBonusExcelEntity entity in bonusList)
            {
                if (entity.isMatchRank(rank,comapreValue))
                {
                    return entity;
                }
            }

            return null;
        }
    }

    public class XopLeaderboardExcelManager : DataWithIDManager<XopLeaderboardExcelEntity, int>
    {
    }


}
