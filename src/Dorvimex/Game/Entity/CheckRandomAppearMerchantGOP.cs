/*
 * Rolls for merchants that can pop up at random when an episode is played. For each configured
 * merchant, it reuses CheckMerchantGOP to find those that don't auto-refresh and are currently
 * closed. It then rolls against that merchant's chance for the episode, and on a hit opens the
 * merchant through CreateOrRefreshMerchantGOP. Opened merchants are collected in createdDict for
 * the caller. Once the sub-system check passes, the overall result is None.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Game.Entity
{
    public class CheckRandomAppearMerchantGOP : GameOPBase
    {
        public string episodeId;
        public DateTime nowTime = GameDefinitions.DATETIME_MIN_VALUE;
        /// <summary>
        /// Keyed by merchant id and filled only by successful rolls in execute; callers read it
        /// afterwards to learn which merchants appeared.
        /// </summary>
        public Dictionary<string, MerchantDBEntity> createdDict = new Dictionary<string, MerchantDBEntity>();
        public CheckRandomAppearMerchantGOP(string episodeId, DateTime nowTime)
        {
            this.episodeId = episodeId;
            this.nowTime = nowTime;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.MerchantPage.ToString();
            }
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(this.levelConstriantName))
            {
                return this.result = GameOPResultCode.SubSystemIsNotAvaliable;
            }
            foreach (var merchant in DataWithIDManager<MerchantExcelEntity, string>.Instance.GetList)
            {
                var gop = new CheckMerchantGOP(merchant.id, nowTime);
                gop.execute(playerData);
                // Merchants that are open, auto-refreshing or disabled by level are skipped, so a
                // merchant that is already showing is not rolled again.
                if (gop.enableStatus == MerchantEnableStatus.EnableAndNotAutoRefresh &&
                    gop.result == GameOPResultCode.MerchantIsClosed)
                {
                    if (merchant.randomAppearChance.ContainsKey(episodeId))
                    {
                        var chance = merchant.randomAppearChance[episodeId];
                        // The roll is a percentage from 0 up to 100, compared against chance as a
                        // percent. A chance of 25 opens the merchant on rolls below 25, about one
                        // time in four, and a chance of 0 never opens it.
                        var rand = Convert.ToSingle(RandomGenerator.Instance.NextDouble() * 100);
                        if (rand < chance)
                        {
                            var gop2 = new CreateOrRefreshMerchantGOP(
                                merchant.id, nowTime);
                            gop2.execute(playerData);
                            // The created merchant is recorded whatever result gop2 returned.
                            createdDict.Add(merchant.id, gop2.resultMerchant);
                        }
                    }
                }
            }
            return this.result = GameOPResultCode.None;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.None;
        }
    }
}
