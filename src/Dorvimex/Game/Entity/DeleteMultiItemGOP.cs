/*
 * Removes several item stacks as one operation. The constructor merges entries that share an
 * itemId by adding their quantities. checkDeletable builds a checking DeleteItemGOP for each
 * merged entry, and execute deletes only after every entry passes that check, so no item is
 * removed when any entry is short. rollback builds a new DeleteItemGOP for each entry and calls
 * its rollback, and it acts only after a successful execute.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Game.Factory;
    using Dorvimex.Game.Utilities;
    using System.Collections.Generic;


    public class DeleteMultiItemGOP : GameOPBase
    {
        private LogItemDBEntity itemLog;


        public List<ItemDBEntity> targetItemList = new List<ItemDBEntity>();

        /// <summary>
        /// The first entry added for an itemId keeps the running sum. For example, entries (item 5,
        /// qty 3) and (item 5, qty 2) become one entry for item 5 with quantity 5. A null list
        /// gives an empty list.
        /// </summary>
        public DeleteMultiItemGOP(List<ItemDBEntity> targetItemList)
        {
            this.targetItemList = new List<ItemDBEntity>();
            if (targetItemList != null)
            {
                foreach (var item in targetItemList)
                {
                    var targetItem = this.targetItemList.Find(i => i.itemId == item.itemId);
                    if (targetItem != null)
                    {
                        targetItem.quantity += item.quantity;
                    }
                    else
                    {
                        this.targetItemList.Add(item);
                    }
                }
            }
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        public GameOPResultCode checkDeletable(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(this.levelConstriantName))
            {
                return result = GameOPResultCode.NotMetLevelConstraint;
            }

            // Records the player key on the operation before the checks. The DeleteItemGOPs
            // created in this loop are only checked and never executed.
            playerId = playerData.playerDBEntity.playerKey;

            foreach (var item in targetItemList)
            {
                DeleteItemGOP deleteItemGOP = new DeleteItemGOP(item.itemId, item.quantity, true);
                // Any failed entry is reported as QuantityNotEnough, whatever code the inner check
                // returned.
                if (!deleteItemGOP.checkDeletable(playerData).IsGeneralSuccsess())
                {
                    return result = GameOPResultCode.QuantityNotEnough;
                }
            }

            // On success result is not assigned, so it stays NotExcute and calling this before
            // execute does not stop execute from running.
            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            // Runs at most once per instance. After a success or a failed check, result is no
            // longer NotExcute, and later calls return NotExcute.
            if (this.result == GameOPResultCode.NotExcute)
            {
                var checkResult = checkDeletable(playerData);
                if (!checkResult.IsGeneralSuccsess())
                {
                    return this.result = checkResult;
                }

                foreach (var item in targetItemList)
                {
                    DeleteItemGOP deleteItemGOP = new DeleteItemGOP(item.itemId, item.quantity, true);
                    // The individual deletion results are not inspected, because checkDeletable
                    // has already confirmed each quantity.
                    deleteItemGOP.execute(playerData);
                }
                return result = GameOPResultCode.Success;

            }
            return GameOPResultCode.NotExcute;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Nothing is undone unless the last execute succeeded.
            if (result != GameOPResultCode.Success)
            {
                return this.result = GameOPResultCode.NotExcute;
            }
            foreach (var item in targetItemList)
            {
                DeleteItemGOP deleteItemGOP = new DeleteItemGOP(item.itemId, item.quantity, true);
                deleteItemGOP.rollback(playerData);
            }
            return result = GameOPResultCode.NotExcute;
        }

    }
}
