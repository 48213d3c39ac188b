/*
 * Describes one payment option, derived from DateTimeEventDataWithID and keyed by its string id,
 * with three reward item lists parsed from CSV by StringToItemList. The diamond and sigil totals
 * for each list carry no ProtoMember and are not stored; every read recounts them from the list
 * through getDimaondCount and getSigilCount. The description is looked up in the localizer by id
 * rather than read from the row.
 */
using System.Collections.Generic;
using System;
using Dorvimex.Core.Data;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class PaymentExcelEntity : DateTimeEventDataWithID<string>
  {
    public override string ID { get { return id; } }

    [ProtoMember (10), CSVData ("id")]
    public string id { get; set; }

    [ProtoMember (15), CSVData ("oriCashPaid", Translator = "StringToInt")]
    public int oriCashPaid { get; set; }

    [ProtoMember (20), CSVData ("cashPaid", Translator = "StringToInt")]
    public int cashPaid { get; set; }

    [ProtoMember (30), CSVData ("paymentType", Translator = "StringToEnumObject", EnumType = typeof (PaymentType))]
    public PaymentType paymentType { get; set; }

    [ProtoMember (40), CSVData ("diamonVIPRecord", Translator = "StringToInt")]
    public int diamonVIPRecord { get; set; }

    [ProtoMember (50), CSVData ("basicItemGainList", Translator = "StringToItemList")]
    public List<ItemDBEntity> basicItemGainList { get; set; }

    public int basicDiamondGain { get { return getDimaondCount (this.basicItemGainList); } }

    public int basicSigilGain { get { return getSigilCount (this.basicItemGainList); } }

    [ProtoMember (60), CSVData ("basicBonusItemList", Translator = "StringToItemList")]
    public List<ItemDBEntity> basicBonusItemList { get; set; }

    public int basicBonusDiamond { get { return getDimaondCount (this.basicBonusItemList); } }

    public int basicBonusSigil { get { return getSigilCount (this.basicBonusItemList); } }

    [ProtoMember (70), CSVData ("firstBonusItemList", Translator = "StringToItemList")]
    public List<ItemDBEntity> firstBonusItemList { get; set; }

    public int firstBonusDiamond { get { return getDimaondCount (this.firstBonusItemList); } }

    public int firstBonusSigil { get { return getSigilCount (this.firstBonusItemList); } }

    [ProtoMember (80), CSVData ("picture")]
    public string picture { get; set; }

    [ProtoMember (90), CSVData ("description")]
    private static string s_descriptionCategory = "DescriptionCategory";

    /// <summary>
    /// id is already a string, so the localization key is the id itself.
    /// </summary>
    public string description { get { return Localizer.GetLocalization (s_descriptionCategory, id.ToString (), true); } }

    [ProtoMember (100), CSVData ("timeAfterRegister", Translator = "StringToTimeSpan")]
    public TimeSpan timeAfterRegister { get; set; }

    /// <summary>
    /// Sums the quantities of every entry whose itemId equals the diamond id, and a null list gives
    /// 0; for example, entries (diamond, 100), (diamond, 20) and (other, 5) give 120.
    /// </summary>
    private int getDimaondCount (List<ItemDBEntity> itemList)
    {
      int diamondCount = 0;
      if (itemList != null) {
        foreach (var itemDBEntity in itemList) {
          if (itemDBEntity.itemId == Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_DIAMOND_ID)
            diamondCount += itemDBEntity.quantity;
        }
      }

      return diamondCount;
    }

    /// <summary>
    /// Two ids count toward one total, the gold sigil item and the item that
    /// SIGIL_SLOT_MACHINE_COST names; a null list gives 0.
    /// </summary>
    private int getSigilCount (List<ItemDBEntity> itemList)
    {
      int sigilCount = 0;
      if (itemList != null) {
        foreach (var itemDBEntity in itemList) {
          if (itemDBEntity.itemId == Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID || itemDBEntity.itemId == Dorvimex.Game.Utilities.GameDefinitions.Instance.SIGIL_SLOT_MACHINE_COST.itemId)
            sigilCount += itemDBEntity.quantity;
        }
      }

      return sigilCount;
    }

    /// <summary>
    /// Reads one item from a cell and gives null for an empty one; with no catch, the cell must
    /// give at least two numeric parts, item id then quantity, or the call throws.
    /// </summary>
    public object StringToItem (string str)
    {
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
      // Stripping line breaks first lets a multi-line cell parse as one string; an empty cell
      // yields an empty list, so the derived totals read 0.
      str = str.Replace ("\n", string.Empty).Replace ("\r", string.Empty);

      if (str == string.Empty || str == null) {
        return new List<ItemDBEntity> ();
      }

      List<ItemDBEntity> _list = new List<ItemDBEntity> ();
      var temp = (List<StringList>)this.StringToListOfStringList (str);

      foreach (var sub in temp) {
        // Only two-part entries become items; other shapes and unparsable numbers are dropped
        // without error.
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
  }
}
