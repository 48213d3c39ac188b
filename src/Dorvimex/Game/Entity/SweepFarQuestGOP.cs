/*
 * Sweeps the far quest: it skips to the end of the run and hands out the rewards of every chest at
 * once. The constructor turns the rank id into a rank level and prepares a DeleteItemGOP for the
 * sweep ticket. execute refuses when sweeping is off, then uses check to require a finished rank
 * at least as high as the requested one and enough tickets. It then moves progress past the last
 * enemy stage and grants every chest item with a positive quantity. It totals those items by item
 * id into itemList and finally removes the ticket.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    public class SweepFarQuestGOP : GameOPBase
    {
        //far quest rank level
        int m_sRankId;
        bool m_IsSweep;
        /// <summary>
        /// item for return
        /// </summary>
        public List<ItemDBEntity> itemList;
        private DeleteItemGOP deleteItemGOP;
        /// <summary>
        /// The ticket item and amount are read from GameDefinitions when the op is created.
        /// </summary>
        public SweepFarQuestGOP(string rankId,bool IsSweep)
        {
            this.m_IsSweep = IsSweep;
            this.m_sRankId = FarQuestRankExcelManager.Instance.GetRankLevelByRankID(rankId);
            ItemDBEntity item = GameDefinitions.Instance.FARQUEST_SWEEP_ITEM;
            deleteItemGOP = new DeleteItemGOP(item.itemId, item.quantity, true);
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.CampaignNormal.ToString();
            }
        }

        public GameOPResultCode check(PlayerData playerData)
        {
            bool isCanSweep = false;
            // Get Finish Foe Quest Rank
            if (playerData.playerDBEntity.farQuestFinishRankId != null)
            {
                // Example: a finished rank of level 5 may sweep level 3, but not level 6.
                if (FarQuestRankExcelManager.Instance.GetRankLevelByRankID(playerData.playerDBEntity.farQuestFinishRankId) >= m_sRankId)
                {
                    isCanSweep = true;
                }
                else
                {
                    isCanSweep = false;
                    return GameOPResultCode.FarQuestSweepNotAllow;
                }
            }
            else
            {
                // A player with no finished rank can never sweep.
                isCanSweep = false;
                return GameOPResultCode.FarQuestSweepNotAllow;
            }
            if (isCanSweep)
            {
                // The ticket check uses the same DeleteItemGOP that execute runs later, so the
                // checked item and amount match what is removed.
                GameOPResultCode result = deleteItemGOP.checkDeletable(playerData);
                if (result.IsGeneralSuccsess())
                {
                    isCanSweep = true;
                }
                else
                {
                    isCanSweep = false;
                    return GameOPResultCode.SweepTicketIsNotEnough;
                }
            }
            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!this.m_IsSweep)
            {
                this.itemList = null;
                // With sweeping turned off, the op returns the ticket code and changes nothing.
                return result = GameOPResultCode.SweepTicketIsNotEnough;
            }
            var code = check(playerData);
            if (!code.IsGeneralSuccsess())
            {
                return result = code;
            }
            Dictionary<int, ItemDBEntity> dicItem = new Dictionary<int, ItemDBEntity>();
            #region Operation
            // This sets progress one past the enemy count. For example, 10 enemy stages give
            // progress 11 for both stage and chest.
            playerData.playerDBEntity.farQuestProgress = playerData.farQuestEnemyTable.Count + 1;
            playerData.playerDBEntity.farQuestProgressWave = 0;
            playerData.playerDBEntity.farQuestChestProgress = playerData.farQuestEnemyTable.Count + 1;
            foreach (KeyValuePair<int, FarQuestChestDBEntity> pair in playerData.farQuestChestTable)
            {
                foreach (ItemDBEntity item in pair.Value.chestItemList)
                {
                    if (item.quantity > 0)
                    {
                        if (!dicItem.ContainsKey(item.itemId))
                        {
                            // A new entity is added so that the totals do not change the chest's
                            // own item objects.
                            dicItem.Add(item.itemId, new ItemDBEntity(item.itemId, item.quantity, 0));
                        }
                        else
                        {
                            dicItem[item.itemId].quantity += item.quantity;
                        }
                        // Each chest item is granted on its own. dicItem only totals them for the
                        // reply.
                        GainItemGOP gop = new GainItemGOP(item);
                        gop.execute(playerData);
                    }
                }
            }
            this.itemList = dicItem.Values.ToList();
            // The ticket is removed after the rewards are given, and its result code is ignored.
            deleteItemGOP.execute(playerData);
            #endregion
            return result = GameOPResultCode.Success;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.Fail;
        }
    }
}
