/*
 * Sells a quantity of one item for gold. It checks that the item page is unlocked, that the item
 * has configuration data with a positive sell price, and that the quantity is positive and small
 * enough for price times quantity to fit an int. It then deletes the items and, when that
 * succeeds, grants the gold through GainItemGOP. rollback takes the gold back and returns the
 * items by running new operations.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using Dorvimex.Game.Factory;
    using Dorvimex.Game.Utilities;

    public class SellItemGOP : GameOPBase
    {
        public int itemId;
        public int itemQuantity;

        public SellItemGOP(int itemId,int itemQuantity)
        {
            this.itemId = itemId;
            this.itemQuantity = itemQuantity;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.ItemPage.ToString();
            }
        }

        public ItemDBEntity targetItem
        {
            get
            {
                ItemDBEntity itemTemp = new ItemDBEntity();
                itemTemp.itemId = this.itemId;
                itemTemp.quantity = this.itemQuantity;

                return itemTemp;
            }
        }

        

        /// <summary>
        /// Gold for the whole sale is the sell price times itemQuantity. For example, price 15 and
        /// quantity 4 give 60.
        /// </summary>
        public int totalGold
        {
            get
            {
                if (targetItem != null)
                {
                    return targetItem.excelData.sellGoldPrice * itemQuantity;
                }
                return 0;
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(this.levelConstriantName))
                {
                    return result = GameOPResultCode.NotMetLevelConstraint;
                }

                if (targetItem.excelData == null)
                {
                    return result = GameOPResultCode.DataError;
                }


                if (targetItem.excelData.sellGoldPrice <= 0)
                {
                    return result = GameOPResultCode.ItemCantSell;
                }

                // Dividing int.MaxValue by the price bounds the quantity so that totalGold cannot
                // overflow. With price 1000 the limit is 2147483.
                if (this.itemQuantity <= 0 || this.itemQuantity > int.MaxValue / targetItem.excelData.sellGoldPrice)
                {
                    return result = GameOPResultCode.DataError;
                }

                var deleteGOP = new DeleteItemGOP(itemId, this.itemQuantity,true);

                    // Only an exact Success from the deletion pays gold. Any other result makes
                    // the deletion roll back.
                    this.result = deleteGOP.execute(playerData);
                    if (result == GameOPResultCode.Success)
                    {
                        var gainGOP = new GainItemGOP(GameDefinitions.Instance.ITEM_GOLD_ID, totalGold);
                        gainGOP.execute(playerData);
                    }
                    else
                    {
                        deleteGOP.rollback(playerData);
                    }
            }
            return result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Reverses a completed sale by deleting totalGold gold and then granting the items
            // back. Each step is a new operation, and its own result is ignored.
            if (result == GameOPResultCode.Success)
            {
                var gainGold =  new DeleteItemGOP(GameDefinitions.Instance.ITEM_GOLD_ID, totalGold,true);

                gainGold.execute(playerData);

                var gainItem = new GainItemGOP(itemId, itemQuantity);

                gainItem.execute(playerData);
            }

            return result = GameOPResultCode.NotExcute;
        }


    }
}
