/*
 * Defines leaderboard bonus rows, each covering a rank band with an item reward and a minimum
 * score needed to claim it. Rows are grouped by rankBonusId. The manager returns one group as a
 * fresh list, which the leaderboard's getGainItemByRank sorts by fromRank and tests in that order
 * through isMatchRank. The reward column is parsed by StringToItemList into item id and quantity
 * pairs.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class XopLeaderboardBonusExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get
            {
                return id;
            }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int id { get; set; }

        [CSVData("rankBonusId", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int rankBonusId { get; set; }

        [CSVData("fromRank", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int fromRank { get; set; }

        [CSVData("toRank", Translator = "StringToInt")]
        [ProtoMember(40)]
        public int toRank { get; set; }


        [CSVData("gainItemList", Translator = "StringToItemList")]
        [ProtoMember(50)]
        public List<ItemDBEntity> gainItemList { get; set; }


        [CSVData("getBonusLimit", Translator = "StringToInt")]
        [ProtoMember(60)]
        public int getBonusLimit { get; set; }

        /// <summary>
        /// Only the upper rank bound and the score are checked. fromRank is not tested here, so
        /// callers rely on checking rows in ascending fromRank order. A toRank of -1 means no upper
        /// bound. With toRank 10 and getBonusLimit 500, rank 4 with score 500 matches, and rank 4
        /// with score 499 does not.
        /// </summary>
        public bool isMatchRank(int rank,long comapreValue)
        {
            bool matchRank = false;
            if (this.toRank == -1 || rank <= this.toRank)
            {
                matchRank = true;
            }

            bool getMoneyLimit = false;
            if (comapreValue >= this.getBonusLimit)
            {
                getMoneyLimit = true;
            }

            if (matchRank && getMoneyLimit)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Translator for gainItemList. It removes line breaks, splits the text into groups, and
        /// keeps each group with exactly two entries as itemId then quantity. Groups with another
        /// count, or values Convert.ToInt32 rejects, are dropped without error. Null or empty text
        /// gives an empty list.
        /// </summary>
        public object StringToItemList(string str)
        {
            if (str == null)
            {
                return new List<ItemDBEntity>();
            }

            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);

            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }

            DataBase helper = new DataBase();

            List<ItemDBEntity> resultItemList = new List<ItemDBEntity>();
            List<StringList> itemList = (List<StringList>)helper.StringToListOfStringList(str);

            foreach (StringList itemKeyValue in itemList)
            {
                if (itemKeyValue.List.Count == 2)
                {
                    try
                    {
                        ItemDBEntity item = new ItemDBEntity();
                        item.itemId = (Convert.ToInt32(itemKeyValue.List[0]));
                        item.quantity = (Convert.ToInt32(itemKeyValue.List[1]));
                        resultItemList.Add(item);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return resultItemList;
        }

    }

    public class XopLeaderboardBonusExcelManager : DataWithIDManager<XopLeaderboardBonusExcelEntity, int>
    {
        public static XopLeaderboardBonusExcelManager Instance = new XopLeaderboardBonusExcelManager();

        /// <summary>
        /// Returns matching rows in GetList order as a new list, so sorting it does not reorder the
        /// manager's data.
        /// </summary>
        public List<XopLeaderboardBonusExcelEntity> getListById(int rankBonusId)
        {
            List<XopLeaderboardBonusExcelEntity> resultList = new List<XopLeaderboardBonusExcelEntity>();
            foreach (XopLeaderboardBonusExcelEntity entity in this.GetList)
            {
                if (entity.rankBonusId == rankBonusId)
                {
                    resultList.Add(entity);
                }
            }
            return resultList;
        }
    }


}
