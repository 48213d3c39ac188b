/*
 * Converts the soul gems of heroes at maximum star into dust. check scans every hero at or above
 * MAX_STAR_OF_HERO and collects the player's stack of that hero's soul gem when the stack holds
 * any. It then sets totaldust to the summed quantity times DUST_PER_SOULGEM. execute reruns check,
 * deletes each collected stack in full and grants the dust through GainItemGOP.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Game.Utilities;
    using System.Collections.Generic;

    public class TranformAllExceedSoulGemGOP : GameOPBase
    {
        /// <summary>
        /// Dust computed by the last check. For example, 7 gems at 10 dust per gem gives 70.
        /// </summary>
        public int totaldust;

        public List<ItemDBEntity> targetItems = new List<ItemDBEntity>();

        public TranformAllExceedSoulGemGOP()
        {
     
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.TranformAllExceedSoulGem.ToString();
            }
        }

        /// <summary>
        /// Can be called alone to preview totaldust; it rebuilds targetItems and changes no
        /// inventory.
        /// </summary>
        public void check(PlayerData playerData)
        {
            int totalQuantity = 0;
            targetItems = new List<ItemDBEntity>();
            foreach (var hero in playerData.heroDictionary.Values)
            {
                if (hero.star >= GameDefinitions.Instance.MAX_STAR_OF_HERO && playerData.itemDictionary.ContainsKey(hero.heroExcelEntity.soulGemItemId))
                {
                    ItemDBEntity soulGem = playerData.itemDictionary[hero.heroExcelEntity.soulGemItemId];
                    if (soulGem.quantity > 0)
                    {
                        totalQuantity += soulGem.quantity;
                        targetItems.Add(soulGem);
                    }
                }
            }

            totaldust = totalQuantity * GameDefinitions.Instance.DUST_PER_SOULGEM;

            
        }


        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(this.levelConstriantName))
                {
                    return result = GameOPResultCode.NotMetLevelConstraint;
                }

                // Running check again inside execute makes the amounts match the inventory at
                // execution time rather than an earlier preview.
                check(playerData);

                if (targetItems.Count == 0)
                {
                    return result = GameOPResultCode.NotEnoughItemToTranform;
                }

                int totalExchange = 0;

                // Each collected stack is deleted by its quantity, and the dust amount was already
                // fixed by check before these deletions.
                foreach (var item in targetItems)
                {
                    DeleteItemGOP deleteItemGOP = new DeleteItemGOP(item.itemId, item.quantity, true);
                    deleteItemGOP.execute(playerData);
                    totalExchange += item.quantity;
                }

                var gainGOP = new GainItemGOP(GameDefinitions.Instance.ITEM_SOULGEM_DUST_ID, totaldust);
                gainGOP.execute(playerData);

                return result = GameOPResultCode.Success;
            }
            else
            {
                // A repeat call returns the stored result without converting again.
                return result;
            }

           
        }

        
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
            
        }
    }
}
