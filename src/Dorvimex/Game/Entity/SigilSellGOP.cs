/*
 * Sells a batch of unequipped, non-favorite sigils for sigil gold. check validates every key
 * before anything changes, so one bad key rejects the whole batch. For each key, execute clears
 * the sigil's playerKey and grants its sellPrice through GainItemGOP. It then merges the granted
 * item into gainItems by item id and removes the sigil from the player's list.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class SigilSellGOP : GameOPBase
    {
        /// <summary>
        /// Granted items totalled by item id, for the caller to report.
        /// </summary>
        public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();
        private List<int> sigilKeyList = new List<int>();

        public SigilSellGOP(List<int> sigilKeyList)
        {
            this.sigilKeyList = sigilKeyList;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        public GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }


            // The first key that fails decides the code; an empty key list passes and sells
            // nothing.
            foreach (int sigilKey in sigilKeyList)
            {
                SigilDBEntity targetSigil = playerData.sigilList.Find(s => s.sigilKey == sigilKey);

                if (targetSigil == null)
                {
                    return GameOPResultCode.SigilNotFound;
                }

                if (targetSigil.heroKey != null)
                {
                    return GameOPResultCode.SigilIsEquipOnOtherHero;
                }

                if (targetSigil.isFavorite)
                {
                    return GameOPResultCode.SigilIsFavorite;
                }
            }

            return GameOPResultCode.Success;

        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.none)
            {
                result = check(playerData);
                if (result.IsGeneralSuccsess())
                {
                    // Reset before the loop so the totals cover only this batch.
                    gainItems = new List<ItemDBEntity>();

                    foreach (int sigilKey in sigilKeyList)
                    {
                        SigilDBEntity targetSigil = playerData.sigilList.Find(s => s.sigilKey == sigilKey);

                        targetSigil.playerKey = null;
                        GainItemGOP gop = new GainItemGOP(GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID, targetSigil.sellPrice, 0f);
                        gop.execute(playerData);

                        // Example: two sigils selling for 100 each leave one entry with quantity
                        // 200. The first grant's targetItem becomes that entry, and later grants
                        // are added onto it.
                        ItemDBEntity newItem = gainItems.Find(i => i.itemId == gop.targetItem.itemId);
                        if (newItem != null)
                        {
                            newItem.quantity += gop.targetItem.quantity;
                            newItem.quantityPoint += gop.targetItem.quantityPoint;
                        }
                        else
                        {
                            gainItems.Add(gop.targetItem);
                        }

                        // The sigil leaves the list only after its gold is granted.
                        playerData.sigilList.Remove(targetSigil);
                    }
                }
            }
            return result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.none;
        }
    }
}
