/*
 * Static helpers for the game's display and rule code. Several overloads merge item lists by
 * itemId. The PlayerData-aware overloads add the player's owned quantity and quantity points, so
 * that only the whole items a reward would newly produce are shown. Campaign checks go from
 * campaignValidCheck through getCampaignValids to getOneCapaingValid, one condition at a time. The
 * remaining helpers map fight, chapter, reset-schedule and leaderboard data to team types,
 * operation ids, next reset times and board categories, and provide clamped indexing and random
 * picks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.XOperation;
using UnityEngine;

namespace Dorvimex.Game.Utilities
{
    public static class UtilitiesFunctions
    {
        /// <summary>
        /// Clamps the index instead of throwing: on a 3-item list, index -2 gives the first item,
        /// index 5 gives the last, and an empty list gives default(T).
        /// </summary>
        public static T getIndexOrDefault<T>(this List<T> list, int index)
        {
            if (list.Count <= 0)
            {
                return default(T);
            }
            else
            {
                if (index < 0)
                {
                    return list.FirstOrDefault();
                }
                else if (index >= 0 && index < list.Count)
                {
                    return list[index];
                }
                else
                {
                    return list.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// Sums quantity per itemId into new entities whose quantityPoint is 0, so points are
        /// dropped and the input entities stay unchanged. Example: ids 7×2, 9×1 and 7×3 give 7×5
        /// and 9×1.
        /// </summary>
        public static List<ItemDBEntity> getDisplayItemList(List<ItemDBEntity> realItemList)
        {
            Dictionary<int, int> tmp = new Dictionary<int, int>();

            foreach (var item in realItemList)
            {
                if (tmp.ContainsKey(item.itemId))
                {
                    tmp[item.itemId] += item.quantity;
                }
                else
                {
                    tmp[item.itemId] = item.quantity;
                }
            }

            List<ItemDBEntity> result = new List<ItemDBEntity>();
            foreach (var item in tmp)
            {
                var newItem = new ItemDBEntity(item.Key, item.Value, 0);
                result.Add(newItem);
            }

            return result;
        }


        /// <summary>
        /// 這個方法會在地最道具的兩位珠寶變成一個的時候會把Sweep裡面的也生出來
        /// 所以不能用在Campaign Drop和Sweep的顯示裡面
        /// 因為他會Add上玩家手邊有的道具數量<- 這樣道具顯示上會加上玩家手邊有的數量
        /// </summary>
        public static List<ItemDBEntity> getDisplayItemList(this List<ItemDBEntity> realItemList, PlayerData playerData)
        {
            // A null list returns an empty list. Duplicates are first merged into fresh entities,
            // so the caller's items keep their values.
            List<ItemDBEntity> result = new List<ItemDBEntity>();

            if (realItemList != null)
            {
                Dictionary<int, ItemDBEntity> tmpDict = new Dictionary<int, ItemDBEntity>();
                foreach (var item in realItemList)
                {
                    if (tmpDict.ContainsKey(item.itemId))
                    {
                        tmpDict[item.itemId].quantity += item.quantity;
                        tmpDict[item.itemId].quantityPoint += item.quantityPoint;
                    }
                    else
                    {
                        var tmpNewItemDBEntity = new ItemDBEntity(item.itemId, item.quantity, item.quantityPoint);
                        tmpDict.Add(tmpNewItemDBEntity.itemId, tmpNewItemDBEntity);
                    }
                }

                foreach (var item in tmpDict.Values)
                {
                    var quantity = playerData.getItemQuantity(item.itemId);
                    var quantityPoint = playerData.getItemQuantityPoint(item.itemId);
                    // 這邊要把DropItem跟SweepItem一起加總起來判斷是不是超過QUANTITY_POINT_TO_BECOME_ITEM
                    var Total = quantity + item.quantity;
                    var point = quantityPoint + item.quantityPoint;
                    // With a threshold of 100, owning 2 items and 70 points plus a merged entry of
                    // 1 item and 50 points gives Total = 2 + 1 + floor(120 / 100) = 4, so 2 are
                    // shown. The player's own points count toward the conversion.
                    Total = Total + (int)Math.Floor(point / GameDefinitions.Instance.QUANTITY_POINT_TO_BECOME_ITEM);
                    var newQuanity = Total - quantity;
                    // Items that add no whole quantity, even after point conversion, are left out.
                    if (newQuanity > 0)
                    {
                        var newItem = new ItemDBEntity(item.itemId, newQuanity, 0);
                        result.Add(newItem);
                    }
                }
            }

            return result;
        }

        public static List<DropAndSweepItemList> getDisplayItemList(this List<DropAndSweepItemList> realItemList, PlayerData playerData)
        {
            List<DropAndSweepItemList> result = new List<DropAndSweepItemList>();

            if (realItemList != null)
            {
                #region         這邊當做累加用的Dictionary先行clone玩家手邊的道具

                // Working on a clone leaves playerData.itemDictionary unchanged while the running
                // totals grow across all entries.
                var tmpDict = deepCloneItemDict(playerData.itemDictionary);

                #endregion

                #region         這邊先把result準備好，套出來的數量和realItemList的list數量要一致比較保險

                for (int i = 0; i < realItemList.Count; i++)
                {
                    result.Add(new DropAndSweepItemList());
                }

                #endregion

                // All drop lists are applied before any sweep list, so the sweep pass starts from
                // totals that already include every drop. Swapping the loops changes which list
                // shows an item converted from points.
                for (int i = 0; i < realItemList.Count; i++)
                {
                    var dropAndSweepItemList = realItemList[i];
                    var dropItemList = new List<ItemDBEntity>();

                    foreach (var item in dropAndSweepItemList.dropItemList)
                    {
                        if (!tmpDict.ContainsKey(item.itemId))
                        {
                            tmpDict.Add(item.itemId, new ItemDBEntity(item.itemId));
                        }

                        var originQuantity = tmpDict[item.itemId].quantity;
                        tmpDict[item.itemId].quantity += item.quantity;
                        tmpDict[item.itemId].quantityPoint += item.quantityPoint;
                        // refreshQuantityAndPoint runs before the difference is taken, so
                        // addQuantity includes items formed from accumulated points and not just
                        // item.quantity.
                        tmpDict[item.itemId].refreshQuantityAndPoint();
                        var addQuantity = tmpDict[item.itemId].quantity - originQuantity;

                        // An entry that only adds points below a whole item is omitted from the
                        // shown list.
                        if (addQuantity > 0)
                        {
                            var newItemDBEntity = new ItemDBEntity(item.itemId, addQuantity);
                            dropItemList.Add(newItemDBEntity);
                        }
                    }

                    result[i].dropItemList = dropItemList;
                }

                // Same accumulation as the drop pass, continuing from its totals.
                for (int i = 0; i < realItemList.Count; i++)
                {
                    var dropAndSweepItemList = realItemList[i];
                    var sweepItemList = new List<ItemDBEntity>();

                    foreach (var item in dropAndSweepItemList.sweepItemList)
                    {
                        if (!tmpDict.ContainsKey(item.itemId))
                        {
                            tmpDict.Add(item.itemId, new ItemDBEntity(item.itemId));
                        }

                        var originQuantity = tmpDict[item.itemId].quantity;
                        tmpDict[item.itemId].quantity += item.quantity;
                        tmpDict[item.itemId].quantityPoint += item.quantityPoint;
                        tmpDict[item.itemId].refreshQuantityAndPoint();
                        var addQuantity = tmpDict[item.itemId].quantity - originQuantity;

                        if (addQuantity > 0)
                        {
                            var newItemDBEntity = new ItemDBEntity(item.itemId, addQuantity);
                            sweepItemList.Add(newItemDBEntity);
                        }
                    }

                    result[i].sweepItemList = sweepItemList;
                }
            }

            return result;
        }

        /// <summary>
        /// Copies each entry into a new ItemDBEntity with the same itemId, quantity and
        /// quantityPoint, so changes to the copy do not reach the source. Entries are keyed by the
        /// value's itemId.
        /// </summary>
        public static Dictionary<int, ItemDBEntity> deepCloneItemDict(Dictionary<int, ItemDBEntity> origin)
        {
            Dictionary<int, ItemDBEntity> result = new Dictionary<int, ItemDBEntity>();
            foreach (var item in origin)
            {
                var newOne = new ItemDBEntity(item.Value.itemId, item.Value.quantity, item.Value.quantityPoint);
                result.Add(newOne.itemId, newOne);
            }

            return result;
        }

        /// <summary>
        /// Matches substrings in the order Normal, Elite, Weekday, Guild, so an id containing
        /// several of them takes the first match. teamIndex is the chapter id for Weekday, the
        /// stage id for Guild and 0 otherwise; ids with no match give HeroTeamType.None.
        /// </summary>
        public static void getNormalFightTeamType(out HeroTeamType teamType, out int teamIndex, NormalFightData fightData)
        {
            teamType = HeroTeamType.None;
            teamIndex = 0;
            if (fightData.episodeId.Contains("Normal"))
            {
                teamType = HeroTeamType.CampaignNormal;
            }
            else if (fightData.episodeId.Contains("Elite"))
            {
                teamType = HeroTeamType.CampaignElite;
            }
            else if (fightData.episodeId.Contains("Weekday"))
            {
                teamType = HeroTeamType.Weekday;
                teamIndex = fightData.chapterData.chapterId;
            }
            else if (fightData.episodeId.Contains("Guild"))
            {
                teamType = HeroTeamType.GuildDungeon;
                teamIndex = fightData.stageData.stageId;
            }
        }

        /// <summary>
        /// Like the display merge, but it keeps quantityPoint and then calls
        /// refreshQuantityAndPoint on each merged entity. New entities are built, so the items in
        /// the input list stay untouched.
        /// </summary>
        public static List<ItemDBEntity> rearrangeItemDBEntityList(List<ItemDBEntity> itemList)
        {
            var tmpDic = new Dictionary<int, ItemDBEntity>();
            foreach (var item in itemList)
            {
                if (tmpDic.ContainsKey(item.itemId))
                {
                    tmpDic[item.itemId].quantity += item.quantity;
                    tmpDic[item.itemId].quantityPoint += item.quantityPoint;
                }
                else
                {
                    tmpDic.Add(item.itemId, new ItemDBEntity(item.itemId, item.quantity, item.quantityPoint));
                }
            }

            foreach (var item in tmpDic)
            {
                item.Value.refreshQuantityAndPoint();
            }

            return tmpDic.Values.ToList();
        }

        /// <summary>
        /// Every condition is evaluated first. The result is false if any condition failed, and
        /// true when all pass or the dictionary is empty.
        /// </summary>
        public static bool campaignValidCheck(Dictionary<CampaignCondition, List<string>> conditions, PlayerData pData)
        {
            var result = getCampaignValids(conditions, pData);
            foreach (var item in result)
            {
                if (!item.item3)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Produces one tuple per dictionary entry: the condition, its parameter list, and whether
        /// getOneCapaingValid passed it.
        /// </summary>
        public static List<DorvimexTuple<CampaignCondition, List<string>, bool>> getCampaignValids(Dictionary<CampaignCondition, List<string>> conditions, PlayerData pData)
        {
            List<DorvimexTuple<CampaignCondition, List<string>, bool>> result = new List<DorvimexTuple<CampaignCondition, List<string>, bool>>();
            foreach (var condition in conditions)
            {
                var res = getOneCapaingValid(condition.Key, condition.Value, pData);
                result.Add(new DorvimexTuple<CampaignCondition, List<string>, bool>(condition.Key, condition.Value, res));
            }
            return result;
        }

        /// <summary>
        /// Returns 0 for chapters whose episodeId is not "ExtraCampaign". For an extra chapter it
        /// returns the key of an ExtraCampaign operation that targets this chapter and is Working
        /// at the player's synchronized time. If several match, the last one in GetList wins; if
        /// none does, it returns -1.
        /// </summary>
        public static int GetChapterXopId(string chapterId, PlayerData playerData)
        {
            int XopId = 0;

            var chapter = CampaignChapterExcelManager.Instance.GetDataByID(chapterId);

            if (chapter.episodeId == "ExtraCampaign")
            {
                foreach (var operation in XOperationBaseManager.Instance.GetList)
                {
                    if ((operation.opeationType == XOpeartionType.ExtraCampaign)
                        && (operation.campaignExtend != null)
                        && (operation.campaignExtend.targetChapter == chapter.ID))
                    {
                        var status = operation.getOperationStatus(playerData.synchronizedNowTime, playerData);

                        if (status == XOperationStatus.Working)
                        {
                            XopId = operation.key;
                        }
                    }
                }

                if (XopId == 0)
                {
                    return -1;
                }
            }

            return XopId;
        }

        /// <summary>
        /// Progress requires param[0] to be a stage id the player has passed. Level requires
        /// param[0], parsed as an integer, to be no higher than the player's level, and int.Parse
        /// throws on non-numeric text. Any other condition passes.
        /// </summary>
        public static bool getOneCapaingValid(CampaignCondition condition, List<string> param, PlayerData pData)
        {
            if (condition == CampaignCondition.Progress)
            {
                string stageId = param[0];
                bool userCheck = pData.campaignQuotaContainer.checkStagePassed(stageId, pData);
                if (userCheck == false) { return false; }
            }
            else if (condition == CampaignCondition.Level)
            {
                int level = int.Parse(param[0]);
                if (level > pData.playerDBEntity.levelData.level) { return false; }
            }

            return true;
        }

        /// <summary>
        /// Results fall at 00:00:01 of a day. KDays adds resetParam days to fromTime's date, so
        /// 18:30 with resetParam 1 gives the next day at 00:00:01. KMonth starts from the first of
        /// fromTime's month and adds resetParam months.
        /// </summary>
        public static DateTime getNextUpdateTime(DateTime fromTime, GiftResetType resetType, int resetParam)
        {
            if (resetType == GiftResetType.KDays)
            {
                DateTime baseTime = new DateTime(fromTime.Year, fromTime.Month, fromTime.Day, 0, 0, 1);
                baseTime = baseTime.AddDays(resetParam);
                return baseTime;
            }
            else if (resetType == GiftResetType.KMonth)
            {
                DateTime baseTime = new DateTime(fromTime.Year, fromTime.Month, 1, 0, 0, 1);
                baseTime = baseTime.AddMonths(resetParam);
                return baseTime;
            }
            else if (resetType == GiftResetType.ByWeekday)
            {
                // Searches from the day after fromTime's date for the first day whose DayOfWeek
                // value equals resetParam, where Sunday is 0. When fromTime already falls on that
                // weekday, the result is a week later.
                DateTime baseTime = new DateTime(fromTime.Year, fromTime.Month, fromTime.Day, 0, 0, 1);
                while (true)
                {
                    baseTime = baseTime.AddDays(1);
                    if ((int)baseTime.DayOfWeek == resetParam) { return baseTime; }
                }
            }

            // Reset types other than the three above yield DateTime.MaxValue.
            return DateTime.MaxValue;
        }

        public static List<T> GetRandomCountFromList<T>(List<T> input, int count)
        {
            List<T> queueItems = new List<T>(input);
            List<T> resultItems = new List<T>();


            // When count covers the whole list, the input list instance itself is returned in its
            // original order, not a copy or a shuffle.
            if (count >= input.Count)
            {
                return input;
            }

            System.Random randomEngine = new System.Random();
            for (int i = 0; i < count; i++)
            {
                // Picks without replacement from a copy of the input. Remove deletes the first
                // element equal to the pick, which keeps the counts correct for duplicate values.
                // A zero or negative count returns an empty list.
                T item = queueItems[randomEngine.Next(queueItems.Count)];
                resultItems.Add(item);
                queueItems.Remove(item);
            }

            return resultItems;
        }

        public static LeaderBoardMainType getLeaderBoardMainType(LeaderBoardType leaderboardType)
        {
            // Enum values above 100 map to Guild; 100 and below map to Player.
            if ((int)leaderboardType > 100)
            {
                return LeaderBoardMainType.Guild;
            }

            return LeaderBoardMainType.Player;
        }

    }
}
