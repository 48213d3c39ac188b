/*
 * Checks whether a gacha can be drawn now and how the next draw would be charged. It stores the
 * player's draw record in gachaDB and the payment kind in allowType. It rejects unknown or
 * disabled gachas, event gachas whose operation is missing or not working, players below the VIP
 * rule, exhausted draw counts and one-bonus gachas whose bonus was already given. It creates a
 * draw record on first use. It then works out whether a free draw is available from the refresh
 * rule, quota and cooldown, and ends with one of four codes that combine free or paid with first
 * time or not.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    public class CheckGachaModeGOP : GameOPBase
    {
        public string gachaId = string.Empty;
        public int xopId;
        /// <summary>
        /// After execute this is IsFree when a free draw is open and NoMatter otherwise.
        /// </summary>
        public BuyGachaAllowType allowType;
        /// <summary>
        /// After execute this holds the player's record for this gacha and operation id.
        /// </summary>
        public GachaTimeDBEntity gachaDB;
        public XOperationBase xopBase;
        public CheckGachaModeGOP(string gachaId, int xopId)
        {
            this.gachaId = gachaId;
            this.xopId = xopId;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.Gacha.ToString();
            }
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
                return result = GameOPResultCode.SubSystemUnavalible;

            // An unknown id and a Disabled gacha both give GachaGachaIdError.
            if (!GachaExcelManager.Instance.GetTable.ContainsKey(gachaId))
            {
                return result = GameOPResultCode.GachaGachaIdError;
            }
            GachaExcelEntity excelEntity = GachaExcelManager.Instance.GetTable[gachaId];
            if(excelEntity.enableRule == GachaEnableMode.Disable)
            {
                return result = GameOPResultCode.GachaGachaIdError;
            }
            // Only event gachas need a live operation. Other rules skip the lookup, and xopBase
            // stays unset.
            if (excelEntity.enableRule == GachaEnableMode.XOpEnable)
            {
                xopBase = XOperationBaseManager.Instance.GetDataByID(xopId);
                if (xopBase == null)
                {
                    return result = GameOPResultCode.XOperationExtraGachaXopIdError;
                }
                XOperationStatus status = xopBase.getOperationStatus(playerData.synchronizedNowTime, playerData);
                if (status != XOperationStatus.Working)
                {
                    return result = GameOPResultCode.XOperationExtraGachaNotInWorking;
                }
            }
            if(!excelEntity.isAvalibleByVIP(playerData))
            {
                return result = GameOPResultCode.InvalidVipLevel;
            }
            // Records are grouped by gacha id, then by operation id.
            if(!playerData.gachaDictionary.ContainsKey(gachaId))
            {
                playerData.gachaDictionary.Add(gachaId, new Dictionary<int, GachaTimeDBEntity>());
            }
            // A non-event gacha keeps a single record, whatever operation id is passed.
            if (excelEntity.enableRule != GachaEnableMode.XOpEnable && playerData.gachaDictionary[gachaId].Count > 0 && !playerData.gachaDictionary[gachaId].ContainsKey(xopId))
            {
                // The first key the enumerator yields replaces the passed id, so later lookups
                // reach the existing record.
                foreach (int existingXopId in playerData.gachaDictionary[gachaId].Keys)
                {
                    xopId = existingXopId;
                    break;
                }
            }
            if(!playerData.gachaDictionary[gachaId].ContainsKey(xopId))
            {
                // A new record starts with isFirstTime set, the minimum time as its last update
                // and a cooldown base of now.
                GachaTimeDBEntity obj = DataFactoryBase.Instance.CreateGacha(playerData, playerData.playerDBEntity);
                obj.gachaId = gachaId;
                obj.xopId = xopId;
                obj.isFirstTime = true;
                obj.latestUpdateTime = GameDefinitions.DATETIME_MIN_VALUE;
                // Because the base is now, a new record is not free on the same call when the
                // cooldown is zero or more. For example, with a 10-minute cooldown it becomes free
                // only after now plus 10 minutes.
                obj.freeCooldownTime = playerData.synchronizedNowTime;
                playerData.gachaDictionary[gachaId].Add(xopId, obj);
            }
            gachaDB = playerData.gachaDictionary[gachaId][xopId];
            bool isFree = false;
            // A maximum of 0 or less means no limit. Example: with a maximum of 5 and 5 draws
            // made, the result is OverGachaMaxNum.
            if (excelEntity.maxGachaCount > 0 && gachaDB.gachaCount >= excelEntity.maxGachaCount)
            {
                return result = GameOPResultCode.OverGachaMaxNum;
            }
            // This rejects gachas that turn off once their single bonus has been given.
            if (excelEntity.disableRule == GachaDisableRule.OneBonusDisable && gachaDB.alreadyGetOneBonus)
            {
                return result = GameOPResultCode.ExtraGachaDisable;
            }
            //算免费次数
            if (gachaDB.excelEntity.freeGachaRule == null)
            {
                isFree = false;
            }
            else
            {
                DorvimexTuple<DateTime, string> tuple;
                // When getLastEvent reports true, the quota is refilled to the row's full free
                // quota. The returned tuple is not used.
                if (gachaDB.excelEntity.freeGachaRule.getLastEvent(gachaDB.latestUpdateTime, playerData.synchronizedNowTime, out tuple))
                    gachaDB.freeQuota = gachaDB.excelEntity.freeGachaQuota;
                // just has Free Actions
                if (gachaDB.freeQuota > 0)
                {
                    //前面有free snatch
                    DateTime _cdTimer = gachaDB.freeCooldownTime.Add(gachaDB.excelEntity.freeGachaCooldown);
                    //特殊情况默认值
                    if (_cdTimer < playerData.synchronizedNowTime)
                    {
                        // The comparison is strict, so a cooldown that ends exactly at now does
                        // not yet give a free draw.
                        isFree = true;
                    }
                }
            }
            // Each branch ends the method with a different code. Callers read the code together
            // with allowType to tell the four cases apart.
            if (isFree && gachaDB.isFirstTime)
            {
                allowType = BuyGachaAllowType.IsFree;
                return result = GameOPResultCode.GachaFreeNotExistWithAllowType;
            }
            else if (isFree)
            {
                allowType = BuyGachaAllowType.IsFree;
                return result = GameOPResultCode.GachaBuyCountAllowTypeError;
            }
            else if (gachaDB.isFirstTime)
            {
                allowType = BuyGachaAllowType.NoMatter;
                return result = GameOPResultCode.GachaNotExistWithAllowType;
            }
            else
            {
                allowType = BuyGachaAllowType.NoMatter;
                return result = GameOPResultCode.GachaGachaAvalilableTimeError;
            }
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.Fail;
        }
    }
}
