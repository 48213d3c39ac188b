/*
 * Describes one gift row: its price, the items it grants, purchase limits, reset settings and
 * constraint ids, each filled from a CSV column by the translator its CSVData attribute names.
 * getPriceItem turns the price settings into one displayable item, and getConstraintDataList
 * resolves constraint ids through ConstraintExcelManager once and caches the result.
 * getAllSpecialConsumable expands granted items into every SpecialConsumable reachable through
 * DirectGainItem attributes, and getPeriodId reads the period id out of additionalPeriodBonus.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class GiftExcelEntity : DataWithID <int>
  {
    public override int ID { get { return id; } }

    [ProtoMember (10), CSVData ("id", Translator = "StringToInt")]
    public int id { get; set; }

    private static string s_XOPGiftNameCategory = "XOPGiftNameCategory";

    /// <summary>
    /// Name and description are not CSV columns; they are looked up in the localizer on each
    /// access, keyed by the numeric id as text.
    /// </summary>
    public string getName { get { return Localizer.GetLocalization (s_XOPGiftNameCategory, id.ToString (), true); } }

    private static string s_GiftDescCategory = "GiftDescCategory";

    public string getDesc { get { return Localizer.GetLocalization (s_GiftDescCategory, id.ToString (), true); } }

    [ProtoMember (20), CSVData ("priceType", Translator = "StringToEnumObject", EnumType = typeof (Dorvimex.Game.Utilities.GiftPaymentType))]
    public Dorvimex.Game.Utilities.GiftPaymentType priceType { get; set; }

    [ProtoMember (30), CSVData ("cashPaymentId")]
    public string cashPaymentId { get; set; }

    [ProtoMember (40), CSVData ("itemPrice", Translator = "StringToItem")]
    public ItemDBEntity itemPrice { get; set; }

    [ProtoMember (50), CSVData ("gainItemList", Translator = "StringToItemList")]
    public List<ItemDBEntity> gainItemList { get; set; }

    [ProtoMember (60), CSVData ("CashPaidCountCondition", Translator = "StringToInt")]
    public int CashPaidCountCondition { get; set; }

    [ProtoMember (65), CSVData ("additionalPeriodBonus", Translator = "StringToStringList")]
    public List<string> additionalPeriodBonus { get; set; }

    [ProtoMember (70), CSVData ("resetType", Translator = "StringToEnumObject", EnumType = typeof (Dorvimex.Game.Utilities.GiftResetType))]
    public Dorvimex.Game.Utilities.GiftResetType resetType { get; set; }

    [ProtoMember (80), CSVData ("resetParam", Translator = "StringToInt")]
    public int resetParam { get; set; }

    [ProtoMember (90), CSVData ("personalBuyableTime", Translator = "StringToInt")]
    public int personalBuyableTime { get; set; }

    [ProtoMember (100), CSVData ("serverBuyableTime", Translator = "StringToInt")]
    public int serverBuyableTime { get; set; }

    [ProtoMember (110), CSVData ("constaintList", Translator = "StringToStringList")]
    public List<string> constaintList { get; set; }

    private List<ConstraintExcelEntity> _getConstraintDataList = null;

    public List<ConstraintExcelEntity> getConstraintDataList {
      get {
        // Built on first access only, so later changes to constaintList are not reflected; ids
        // with no matching constraint row are left out rather than stored as null.
        if (_getConstraintDataList == null) {
          _getConstraintDataList = new List<ConstraintExcelEntity> ();

          foreach (string constraintId in this.constaintList) {
            ConstraintExcelEntity _entity = ConstraintExcelManager.Instance.GetDataByID (constraintId);
            if (_entity != null)
              _getConstraintDataList.Add (_entity);
          }
        }

        return _getConstraintDataList;
      }
    }

    /// <summary>
    /// For CashPaid the price is read from the payment table and shown as the cash display item; for
    /// CashPaidCount the required count is shown in its place. Any other type, or a cash id that is
    /// not found, gives an empty item rather than null.
    /// </summary>
    public ItemDBEntity getPriceItem ()
    {
      // ItemPaid returns itemPrice as stored, which is null when its CSV cell was empty, because
      // StringToItem returns null in that case.
      if (priceType == Dorvimex.Game.Utilities.GiftPaymentType.ItemPaid) {
        return itemPrice;
      } else if (priceType == Dorvimex.Game.Utilities.GiftPaymentType.CashPaid) {
        PaymentExcelEntity _cashPayment = PaymentExcelManager.Instance.GetDataByID (cashPaymentId);
        if (_cashPayment != null) {
          ItemDBEntity item = new ItemDBEntity (Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID, _cashPayment.cashPaid, 0);
          return item;
        }
      } else if (priceType == Dorvimex.Game.Utilities.GiftPaymentType.CashPaidCount) {
        return new ItemDBEntity (Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID, CashPaidCountCondition, 0);
      }

      return new ItemDBEntity ();
    }

    public List<ItemDBEntity> getAllSpecialConsumable ()
    {
      Queue<ItemDBEntity> _queue = new Queue<ItemDBEntity> ();

      List<ItemDBEntity> _displayItem = new List<ItemDBEntity> ();
      foreach (var item in this.gainItemList) {
        // Breadth-first walk: top-level SpecialConsumable gains are listed first, then each
        // DirectGainItem attribute of a queued item yields a new item whose id is the attribute's
        // baseValue and whose quantity is 0, listed and queued only if it is itself
        // SpecialConsumable.
        if (item.excelData.itemType == Dorvimex.Game.Utilities.ItemType.SpecialConsumable) {
          _queue.Enqueue (item);
          _displayItem.Add (item);
        }
      }

      // For example, a gift granting chest A, whose attribute points to chest B, returns A and
      // then B.
      while (_queue.Count > 0) {
        var item = _queue.Dequeue ();
        foreach (var att in item.excelData.itemAttributesList) {
          if (att.attributeType == Dorvimex.Game.Utilities.AttributeType.DirectGainItem) {
            ItemDBEntity gain = new ItemDBEntity (att.baseValue, 0, 0);
            if (gain.excelData.itemType == Dorvimex.Game.Utilities.ItemType.SpecialConsumable) {
              _queue.Enqueue (gain);
              _displayItem.Add (gain);
            }
          }
        }
      }

      return _displayItem;
    }

    public object StringToItem (string str)
    {
      // Unlike StringToItemList there is no catch here: the cell must split into at least two
      // numeric parts, item id then quantity, or the conversion throws.
      str = str.Replace ("\n", string.Empty).Replace ("\r", string.Empty);

      if ((str == string.Empty || str == null)) {
        return null;
      }

      ItemDBEntity item = new ItemDBEntity ();

      var sub = this.StringToStringList (str) as List<string>;
      item.itemId = Convert.ToInt32 (sub [0]);
      item.quantity = Convert.ToInt32 (sub [1]);

      return item;
    }

    //"30105,10|30105,10" | ""
    public object StringToItemList (string str)
    {
      str = str.Replace ("\n", string.Empty).Replace ("\r", string.Empty);

      if ((str == string.Empty) || (str == null)) {
        return new List<ItemDBEntity> ();
      }

      List<ItemDBEntity> _list = new List<ItemDBEntity> ();
      // Entries that do not split into exactly two parts are dropped, and pairs that
      // Convert.ToInt32 cannot parse are skipped by the empty catch, so one bad entry does not
      // lose the rest.
      var temp = (List<StringList>)this.StringToListOfStringList (str);

      foreach (var sub in temp) {
        if (sub.List.Count == 2) {
          try {
            ItemDBEntity itemData = new ItemDBEntity ();
            itemData.itemId = Convert.ToInt32 (sub.List [0]);
            itemData.quantity = Convert.ToInt32 (sub.List [1]);

            _list.Add (itemData);
          } catch (Exception) {
          }
        }
      }

      return _list;
    }

    public string getPeriodId {
      get {
        // Only a list of exactly three entries counts; its first entry is the period id, and any
        // other length yields an empty string.
        if (additionalPeriodBonus.Count == 3) // 順序固定
          return additionalPeriodBonus [0];
        else
          return string.Empty;
      }     
    }
  }
}
