/*
 * Pays for one roulette draw. A RefreshSingleRouletteGOP first validates the roulette and exposes
 * its row and player record. The price is then chosen. An alternative payment uses the alternative
 * price, and for AlwaysEnable roulettes it is capped by a ticket draw counter. A normal payment is
 * priced by the current draw count and capped by the VIP level's maximum. The item is removed with
 * DeleteItemGOP, and the matching counter grows only when that removal succeeds.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
    public class BuyOneRouletteGOP : GameOPBase
    {
        public string rouletteId = string.Empty;
        public int xopId;
        public bool isPayAlternative;
        /// <summary>
        /// After execute this holds the validation op, whose excel and dbData fields are read
        /// below.
        /// </summary>
        public RefreshSingleRouletteGOP check;
        /// <summary>
        /// The item and quantity charged. It is set on every path that reaches payment.
        /// </summary>
        public ItemDBEntity deleteItemObject;
        public BuyOneRouletteGOP(string rouletteId, int xopId, bool isPayAlternative)
        {
            this.rouletteId = rouletteId;
            this.xopId = xopId;
            this.isPayAlternative = isPayAlternative;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.Roulette.ToString();
            }
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            check = new RefreshSingleRouletteGOP(rouletteId, xopId, false);
            check.execute(playerData);
            // A failed validation stops the purchase before any price is read.
            if(!check.result.IsGeneralSuccsess())
            {
                return result = GameOPResultCode.Fail;
            }
            if(isPayAlternative)
            {
                // Only AlwaysEnable roulettes limit alternative payments. Event roulettes take the
                // alternative price with no count check.
                if(check.excel.enableRule == GachaEnableMode.AlwaysEnable)
                {
                    int maxNum = GameDefinitions.Instance.ROULETTE_TICKET_MAX_COUNT;
                    int drindex = check.dbData.ticketDrawCounter;
                    // Example: with a ticket maximum of 3 and 3 ticket draws made, the draw is
                    // refused with RouletteNotExsit.
                    if(drindex >= maxNum)
                    {
                        return result = GameOPResultCode.RouletteNotExsit;
                    }
                    else
                    {
                        deleteItemObject = check.excel.alternativePrice;
                    }
                }
                else
                {
                    deleteItemObject = check.excel.alternativePrice;
                }
            }
            else
            {
                int maxNum = playerData.playerDBEntity.VIPLevelData.vipExcelData.routelleMaxCount;
                int drindex = check.dbData.drawCounter;
                // Example: a VIP maximum of 5 allows draw counts 0 to 4. The sixth attempt is
                // refused.
                if (drindex >= maxNum)
                {
                    return result = GameOPResultCode.RouletteNotExsit;
                }
                else
                {
                    // The price depends on how many normal draws have been made so far.
                    deleteItemObject = check.excel.getPriceItem(drindex);
                }
            }
            var deletOp = new DeleteItemGOP(deleteItemObject.itemId, deleteItemObject.quantity, true);
            var code = deletOp.execute(playerData);
            if (code.IsGeneralSuccsess())
            {
                if (!isPayAlternative)
                {
                    // Only the counter for the payment kind used is advanced. A failed payment
                    // advances neither counter.
                    check.dbData.drawCounter += 1;
                }
                else
                {
                    check.dbData.ticketDrawCounter += 1;
                }
                return result = GameOPResultCode.Success;
            }            
            // The delete operation's failure code is passed on unchanged.
            return result = code;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.Fail;
        }
    }
}
