using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
  public class GiftExcelManager : DataWithIDManager <GiftExcelEntity, int>
  {
    public static GiftExcelManager Instance = new GiftExcelManager ();

    /// <summary>
    /// Only CashPaid-priced gifts are indexed; if two gifts share a cashPaymentId, the later one
    /// replaces the earlier.
    /// </summary>
    public Dictionary <string, GiftExcelEntity> cashPaymentTable = new Dictionary <string, GiftExcelEntity> (); //(cash, GiftEntity)

    protected override bool Init (bool forceInit = false)
    {
      if (base.Init (forceInit)) {
        foreach (var data in m_list) {
          if (data.priceType == GiftPaymentType.CashPaid) {
            cashPaymentTable [data.cashPaymentId] = data;
          }
        }

        return true;
      } else
        return false;
    }

    /// <summary>
    /// A linear scan over all rows; the result is a new list each call, in table order.
    /// </summary>
    public List<GiftExcelEntity> getGiftByGiftPaymentType (GiftPaymentType giftPaymentType)
    {
      List<GiftExcelEntity> _gifts = new List<GiftExcelEntity> ();

      foreach (var data in m_list) {
        if (data.priceType == giftPaymentType) {
          _gifts.Add (data);
        }
      }

      return _gifts;
    }

    /// <summary>
    /// Returns null when no CashPaid gift uses this payment id.
    /// </summary>
    public GiftExcelEntity getGiftByCashPaidId (string id)
    {
      if (cashPaymentTable.ContainsKey (id)) {
        return cashPaymentTable [id];
      } else
        return null;
    }
  }
}
