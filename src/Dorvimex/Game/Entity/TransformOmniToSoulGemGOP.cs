/*
 * Exchanges omni soul gems one for one into a specific hero's soul gem. execute checks that the
 * subsystem is unlocked, that the target item has configuration data, that the quantity is
 * positive, and that the item carries an ItemHeroSoulGem attribute. It also requires that the
 * player owns the hero named by that attribute with a rank above zero. It then deletes quantity
 * omni soul gems and, if that succeeds, grants the same quantity of the target item, returning the
 * grant's result.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Game.Utilities;

    public class TransformOmniToSoulGemGOP : GameOPBase
    {
        public int itemId;
        public int quantity;

        public TransformOmniToSoulGemGOP(int itemId,int quantity)
        {
            this.itemId = itemId;
            this.quantity = quantity;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.TransformOmniToSoulGem.ToString();
            }
        }

        public ItemDBEntity targetItem
        {
            get
            {
                ItemDBEntity itemTemp = new ItemDBEntity();
                itemTemp.itemId = this.itemId;
                itemTemp.quantity = this.quantity;

                return itemTemp;
            }
        }

        /// <summary>
        /// Cost side of the exchange: the configured omni soul gem id with the same quantity as the
        /// target, which makes the rate one to one.
        /// </summary>
        public ItemDBEntity omniSoulgem
        {
            get
            {
                ItemDBEntity itemTemp = new ItemDBEntity();
                itemTemp.itemId = GameDefinitions.Instance.ITEM_OMNI_SOULGEM_ID;
                itemTemp.quantity = this.quantity;

                return itemTemp;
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

                if (this.quantity <= 0)
                {
                    return result = GameOPResultCode.DataError;
                }

                if (!targetItem.excelData.itemAttributes.ContainsKey(AttributeType.ItemHeroSoulGem))
                {
                    return result = GameOPResultCode.SoulGemNotExistInOmniSoulGemExcel;
                }

                bool existHero = false;

                // The attribute's baseValue is used as the hero id key into heroDictionary.
                ItemAttribute itemAttr = targetItem.excelData.itemAttributes[AttributeType.ItemHeroSoulGem];


                if (playerData.heroDictionary.ContainsKey(itemAttr.baseValue))
                {
                    // A hero entry with rank zero counts as not owned.
                    if (playerData.heroDictionary[itemAttr.baseValue].rank > 0)
                    {
                        existHero = true;
                    }
                }

                if (!existHero)
                {
                    return result = GameOPResultCode.DonnotHaveHero;
                }

                var deleteResult = new DeleteItemGOP(omniSoulgem.itemId, omniSoulgem.quantity, true);
                deleteResult.execute(playerData);
                // The cast reads the result code as a number, and a positive value means the omni
                // soul gems were removed.
                if ((int)deleteResult.result > 0)
                {
                   
                    var gainResult = new GainItemGOP(targetItem.itemId, targetItem.quantity);
                    gainResult.execute(playerData);


                    // The grant's code becomes this operation's result, and the deletion has
                    // already taken place by this point.
                    return result = gainResult.result;
                }
                else
                {
                    return result = deleteResult.result;
                }
            }
            return result;

        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
        }
    }
}
