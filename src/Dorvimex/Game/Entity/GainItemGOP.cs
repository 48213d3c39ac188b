/*
 * Adds a quantity and a fractional point amount of one item to a player's inventory, creating the
 * stack when the player has none. After the addition, the stored stack converts points into whole
 * quantity. Any positive net gain is reported to mission counters and history. For experience,
 * energy, guild experience and hero items, the stored stack is then turned into that resource and
 * left at zero. Calls that get past the checks log the stack's quantity and points before and
 * after, and the result code decides whether rollback does anything.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using Dorvimex.Game.Factory;
    using Dorvimex.Game.Utilities;
    using System;
    using System.Linq;

    public class GainItemGOP : GameOPBase
    {
        public int itemId;
        public int quantity;
        /// <summary>
        /// Fractional amount added alongside quantity. The stored stack converts accumulated points
        /// into whole quantity after each gain.
        /// </summary>
        public float quantityPoint;

        /// <summary>
        /// Item id and the net whole quantity gained in the last execute, including quantity
        /// created from points. It stays null until the checks pass.
        /// </summary>
        public ItemDBEntity resultItemInQuantity;

        public GainItemGOP(int itemId, int quantity, float quantityPoint = 0)
        {
            this.itemId = itemId;
            this.quantity = quantity;
            this.quantityPoint = quantityPoint;
        }

        public GainItemGOP(ItemDBEntity item)
        {
            this.itemId = item.itemId;
            this.quantity = item.quantity;
            this.quantityPoint = item.quantityPoint;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        /// <summary>
        /// Builds a new entity on every read, copying playerId and the requested amounts.
        /// </summary>
        public ItemDBEntity targetItem
        {
            get
            {
                var itemTemp = new ItemDBEntity();
                itemTemp.playerKey = playerId;
                itemTemp.itemId = this.itemId;
                itemTemp.quantity = this.quantity;
                itemTemp.quantityPoint = this.quantityPoint;

                return itemTemp;
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            ItemDBEntity oldItemInEntity = null;
            ItemDBEntity newItemInEntity = null;

            if (result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(this.levelConstriantName))
                {
                    return result = GameOPResultCode.NotMetLevelConstraint;
                }

                // playerId must be set before targetItem is read, because targetItem copies it
                // into the entity it builds.
                playerId = playerData.playerDBEntity.playerKey;

                if (targetItem.excelData == null)
                {
                    return result = GameOPResultCode.DataError;
                }

                if (playerData.itemDictionary.ContainsKey(targetItem.itemId))
                {
                    // Snapshot of the stack before the gain, used for the item log.
                    oldItemInEntity = new ItemDBEntity() { itemId = targetItem.itemId, quantity = playerData.itemDictionary[targetItem.itemId].quantity, quantityPoint = playerData.itemDictionary[targetItem.itemId].quantityPoint };

                    playerData.itemDictionary[targetItem.itemId].quantity += targetItem.quantity;
                    playerData.itemDictionary[targetItem.itemId].quantityPoint += targetItem.quantityPoint;
                }
                else
                {
                    // A missing stack is logged as starting from zero quantity and zero points.
                    // The new stack takes itemId, quantity and points directly, with an enchant
                    // value of zero.
                    oldItemInEntity = new ItemDBEntity() { itemId = targetItem.itemId, quantity = 0, quantityPoint = 0f };
                    ItemDBEntity newItem = DataFactoryBase.Instance.createItem(playerData, playerData.playerDBEntity);
                    newItem.itemId = this.itemId;
                    newItem.quantity = this.quantity;
                    newItem.quantityPoint = this.quantityPoint;
                    newItem.enchantValue = 0;
                    playerData.itemDictionary.Add(this.itemId, newItem);
                }


                resultItemInQuantity = new ItemDBEntity();
                resultItemInQuantity.itemId = this.itemId;
                int pointTransfered = playerData.itemDictionary[targetItem.itemId].refreshQuantityAndPoint(); //把point轉成quantity

                // The net gain includes quantity produced by point conversion. For example,
                // quantity 2 plus points that convert into 1 more gives 3, which is the amount
                // missions and history record.
                int resultQuantity = this.quantity + pointTransfered;

                this.resultItemInQuantity.quantity = resultQuantity;

                // Missions and history only count positive gains. Soul gems also count toward
                // their own mission, in addition to the general one.
                if (resultQuantity > 0)
                {
                    playerData.missionController.addMissionCount(MissionRequireType.ObtainItemCount, resultQuantity, targetItem.itemId.ToString());
                    playerData.missionController.addHistoryQuantity(playerData, PlayerHistroyType.ObtainItem, this.targetItem.itemId, resultQuantity);

                    if (targetItem.excelData.itemType == ItemType.HeroSoulGem)
                    {
                        playerData.missionController.addMissionCount(MissionRequireType.ObtainHeroSoulGemCount, resultQuantity, string.Empty);
                    }
                }

                // For converted types the whole stored stack is consumed, not just this gain,
                // because quantity is read from the dictionary and then set to zero. For example,
                // a PlayerExp stack of 40 becomes 40 experience and the stack drops to 0.
                if (resultItemInQuantity.quantity > 0)
                {
                    switch (targetItem.excelData.itemType)
                    {
                        case ItemType.PlayerExp:
                            int expTotalGain = playerData.itemDictionary[targetItem.itemId].quantity;
                            playerData.itemDictionary[targetItem.itemId].quantity = 0;
                            var gainExpGOP = new PlayerGainExpGOP(expTotalGain);
                            result = gainExpGOP.execute(playerData);
                            break;
                        case ItemType.PlayerEnergy:
                            int gainEnergyQuantity = playerData.itemDictionary[targetItem.itemId].quantity;
                            playerData.itemDictionary[targetItem.itemId].quantity = 0;
                            var gainEngeryGOP = new GainEnergyGOP(gainEnergyQuantity);
                            result = gainEngeryGOP.execute(playerData);
                            break;
                        case ItemType.GuildExp:
                            int guildExpTotalGain = playerData.itemDictionary[targetItem.itemId].quantity;
                            playerData.itemDictionary[targetItem.itemId].quantity = 0;
                            // Guild experience is added only when the player has guild data and a
                            // position above Member. Otherwise the zeroed amount is discarded, and
                            // the result is still Success.
                            if (playerData.guildContainer.guildData != null && playerData.guildContainer.selfData.guildPosition > GuildPositionType.Member)
                            {
                                playerData.guildContainer.addGuildExp(guildExpTotalGain);
                            }
                            result = GameOPResultCode.Success;
                            break;
                        case ItemType.FullHero:
                            // Each unit of the stack grants one hero whose id comes from the
                            // ItemHero attribute's baseValue, and only the last GainHeroGOP result
                            // becomes this result. When the attribute is missing, result stays
                            // NotExcute and the stack is kept.
                            if (targetItem.excelData.itemAttributes.ContainsKey(AttributeType.ItemHero))
                            {
                                int targetQuantity = playerData.itemDictionary[targetItem.itemId].quantity;
                                playerData.itemDictionary[targetItem.itemId].quantity = 0;
                                GameOPResultCode gainHeroResult = GameOPResultCode.NotExcute;
                                ItemAttribute itemAttr = targetItem.excelData.itemAttributes[AttributeType.ItemHero];
                                for (int i = 0; i < targetQuantity; i++)
                                {
                                    GainHeroGOP gainHeroGOP = new GainHeroGOP(itemAttr.baseValue);
                                    gainHeroResult = gainHeroGOP.execute(playerData);
                                }
                                result = gainHeroResult;
                            }
                            break;
                        default:
                            result = GameOPResultCode.Success;
                            break;
                    }
                }
                else
                {
                    result = GameOPResultCode.Success;
                }

            }

            // The after-state is read from the dictionary, so for converted types it shows the
            // zeroed stack.
            if (playerData.itemDictionary.ContainsKey(targetItem.itemId))
            {
                newItemInEntity = new ItemDBEntity() { itemId = targetItem.itemId, quantity = playerData.itemDictionary[targetItem.itemId].quantity, quantityPoint = playerData.itemDictionary[targetItem.itemId].quantityPoint };
            }
            else
            {
                newItemInEntity = new ItemDBEntity() { itemId = targetItem.itemId, quantity = 0, quantityPoint = 0f };
            }

            // On a repeat call the gain block was skipped, so oldItemInEntity is null here.
            DataFactoryBase.Instance.createItemLog(playerData, this, oldItemInEntity, newItemInEntity);

            return result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Only a Success result is reversed.
            if (result != GameOPResultCode.Success)
            {
                return this.result = GameOPResultCode.NotExcute;
            }

            if (playerData.itemDictionary.ContainsKey(this.itemId))
            {
                // Only the requested quantity is subtracted, with a floor of zero. For example, a
                // stack of 3 with quantity 5 becomes 0.
                playerData.itemDictionary[itemId].quantity = Math.Max(playerData.itemDictionary[this.itemId].quantity - this.quantity, 0);
            }
            return result = GameOPResultCode.NotExcute;
        }

    }
}
