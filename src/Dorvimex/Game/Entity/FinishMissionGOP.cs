/*
 * Claims a mission's reward for the player. check validates the claim and loads or creates the
 * mission record, then execute grants the items and marks the mission finished. A mission can be
 * claimed twice: once for its normal bonus, and once more for the high monthly card bonus if that
 * list is non-empty and not yet claimed. Records are looked up by xopId and then by missionId in
 * the mission controller's recordTable. Items are granted one at a time through GainItemGOP.
 */
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Game.Entity
{
    public class FinishMissionGOP : GameOPBase
    {
        private int missionId = 0;
        private int xopId = 0;
        public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();
        public MissionExcelEntity mission;
        public MissionRecordDBEntity record;
        public FinishMissionGOP(int missionId, int xopId)
        {
            this.missionId = missionId;
            this.xopId = xopId;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.MissionPage.ToString();
            }
        }

        /// <summary>
        /// Returns a result code without granting anything; only the sub-system failure is also
        /// stored in result. The mission and record fields keep whatever it found or created, for
        /// execute to use.
        /// </summary>
        public GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(this.levelConstriantName))
            {
                return this.result = GameOPResultCode.SubSystemIsNotAvaliable;
            }
            mission = MissionExcelManager.Instance.GetDataByID(missionId);
            if (mission == null)
            {
                return GameOPResultCode.ThisMissionIsNotExist;
            }
            record = null;
            if (playerData.missionController.recordTable.ContainsKey(xopId) &&
                playerData.missionController.recordTable[xopId].ContainsKey(missionId))
            {
                record = playerData.missionController.recordTable[xopId][missionId];
                // A finished record blocks the claim only when its high monthly card bonus is
                // already taken or the mission has no such bonus. Otherwise, the second claim for
                // the card bonus may go ahead.
                if (record.isFinished)
                {
                    if (record.isHighMonthlyCardFinished ||
                        record.excelData.getHighMonthlyCardBonusItemList.Count <= 0)
                    {
                        return GameOPResultCode.ThisMissionIsFinished;
                    }
                }
            }
            // The prerequisite mission, player level and VIP level are checked in this order, and
            // the first unmet one decides the code.
            if (!playerData.missionController.isFinished(mission.requirePreviousMission,this.xopId))
            {
                return GameOPResultCode.YouDoNotReachThisMissionYet;
            }
            if (mission.requireLevel > playerData.playerDBEntity.levelData.level)
            {
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }
            if (mission.requireVIP > playerData.playerDBEntity.VIPLevelData.level)
            {
                return GameOPResultCode.YouDoNotReachVIPLevel;
            }
            if (record == null)
            {
                // A record is created only after every requirement check passes; if creation
                // returns null, the mission is treated as not yet reached.
                record = playerData.missionController.createNewRecord(mission, playerData, xopId);
            }
            if (record == null)
            {
                return GameOPResultCode.YouDoNotReachThisMissionYet;
            }

            var progress = record.getCurrentProgress(playerData);

            // progress pairs the current value with the target. E.g. 3 of 5 returns
            // ThisMissionIsNotFinishYet, while 5 or more of 5 succeeds.
            if (progress.item1 < progress.item2)
            {
                return GameOPResultCode.ThisMissionIsNotFinishYet;
            }

            return  GameOPResultCode.Success;
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            // The work runs only when result is None. Calling execute again on a used instance
            // grants nothing, sets result back to None and returns None.
            if(this.result == GameOPResultCode.None)
            {
                this.result = check(playerData);
                var missionExcel = MissionExcelManager.Instance.GetDataByID(missionId);
                if (this.result.IsGeneralSuccsess())
                {
                    var recordDB = playerData.missionController.recordTable[xopId][missionId];
                    // Captured before any granting, so the daily counters below count only the
                    // first, normal claim and not the card-bonus claim.
                    var wasFinished = recordDB.isFinished;
                    gainItemList = new List<ItemDBEntity>();
                    if (!recordDB.isFinished)
                    {
                        // The first claim grants the mission's normal bonus list.
                        gainItemList = missionExcel.bonusItemList;
                    }
                    else if (!recordDB.isHighMonthlyCardFinished)
                    {
                        var xOPBuyPeriodGOP = new XOPBuyPeriodGOP(GameDefinitions.Instance.HIGH_MONTH_CARD_ID, 0);
                        // The card bonus is given only when the XOPBuyPeriodGOP check for the high
                        // monthly card id reports CannotBuyPeriod. Otherwise gainItemList stays
                        // empty, but the mission is still passed to
                        // finishMissionAndCheckNewMission.
                        if (xOPBuyPeriodGOP.check(playerData) == GameOPResultCode.CannotBuyPeriod)
                        {
                            gainItemList = missionExcel.getHighMonthlyCardBonusItemList;
                        }
                    }
                    foreach (var item in gainItemList)
                    {
                        // Each item is granted by its own GainItemGOP, and that op's result is not
                        // checked.
                        var gop = new GainItemGOP(item.itemId, item.quantity);
                        gop.execute(playerData);
                    }
                    
                    playerData.missionController.finishMissionAndCheckNewMission(missionId, xopId, playerData);
                    // The first claim of a daily mission also counts toward the daily-mission
                    // requirement and the player history.
                    if (!wasFinished && missionExcel.missionType == MissionType.Daily)
                    {
                        playerData.missionController.addMissionCount(MissionRequireType.FinishDailyMissionCount, 1);
                        playerData.missionController.addHistoryQuantity(playerData, PlayerHistroyType.FinishDailyMission, 0, 1);
                    }
                }

                return this.result;
            }
            return this.result = GameOPResultCode.None;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.None;
        }
    }
}
