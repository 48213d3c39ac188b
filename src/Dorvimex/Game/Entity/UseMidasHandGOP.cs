/*
 * Performs one paid Midas Hand use, exchanging diamonds for gold. The caller passes the number
 * this use will be; it must be exactly one above the stored count and within the VIP limit. The
 * price is read from MIDAS_HAND_PRICE by that number and paid through DeleteItemGOP. Only after
 * payment succeeds is gold granted, the stored count advanced and the mission counter raised.
 */
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class UseMidasHandGOP:GameOPBase
    {
        /// <summary>
        /// The use number being requested, not how many uses to perform.
        /// </summary>
        public int count;
        public ItemDBEntity priceItem = new ItemDBEntity();
        public ItemDBEntity gainitem = new ItemDBEntity();

        public UseMidasHandGOP(int count)
        {
            this.count = count;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.MidasHand.ToString();
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.none)
            {
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                int localCount = playerData.playerDBEntity.midasHandCount;
                int newCount = this.count;
                int countLimit = playerData.playerDBEntity.VIPLevelData.vipExcelData.midasHandCount;

                // Example: with a stored count of 2 only 3 is accepted; resending 2 or skipping
                // ahead to 4 is rejected.
                if (localCount + 1 != newCount)
                {
                    return result = GameOPResultCode.MidasHandRecordError;
                }
                // The limit is inclusive: a limit of 5 allows the fifth use.
                if (newCount > countLimit)
                {
                    return result = GameOPResultCode.MidasHandCountExceededVIPLimit;
                }

                // The price is picked from the price table by the requested use number through
                // getIndexOrDefault.
                int price = UtilitiesFunctions.getIndexOrDefault<int>(GameDefinitions.Instance.MIDAS_HAND_PRICE, this.count);
                priceItem.itemId = GameDefinitions.Instance.ITEM_DIAMOND_ID;
                priceItem.quantity = price;

                gainitem.itemId = GameDefinitions.Instance.ITEM_GOLD_ID;
                // The gold amount comes from the player's level data and does not depend on the
                // use number.
                gainitem.quantity = playerData.playerDBEntity.levelData.playerLevelData.midasHandValue;

                DeleteItemGOP dgop = new DeleteItemGOP(priceItem.itemId, priceItem.quantity, true);
                dgop.execute(playerData);
                // A non-positive payment result is passed back unchanged, and no gold or count
                // change follows.
                if (dgop.result <= 0)
                {
                    return result = dgop.result;
                }

                GainItemGOP ggop = new GainItemGOP(gainitem.itemId, gainitem.quantity, 0f);
                ggop.execute(playerData);

                // The count is saved only after payment, so a failed payment leaves the request
                // repeatable.
                playerData.playerDBEntity.midasHandCount = newCount;
                playerData.missionController.addMissionCount(MissionRequireType.MidasHandCount,1,string.Empty);


                return result = GameOPResultCode.Success;
            }
            return result;
        }
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.none;
        }
    }
}
