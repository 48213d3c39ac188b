/*
 * Describes one accumulated-payment reward row, keyed by the composite text "mainId_subId" (mainId
 * 3 and subId 12 give "3_12"). Its gainItemList cell is turned into item entries by
 * StringToItemList, which the CSVData attribute names as that column's translator.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class AccumPaymentSubExcelEntity : DataWithID<string>
  {
    public override string ID { get { return mainId + "_" + subId; } }

    [ProtoMember (10), CSVData ("mainId", Translator = "StringToInt")]
    public int mainId { get; set; }

    [ProtoMember (20), CSVData ("subId", Translator = "StringToInt")]
    public int subId { get; set; }

    [ProtoMember (30), CSVData ("totalPayment", Translator = "StringToInt")]
    public int totalPayment { get; set; }

    [ProtoMember (50), CSVData ("gainItemList", Translator = "StringToItemList")]
    public List<ItemDBEntity> gainItemList { get; set; }

    [ProtoMember (60), CSVData ("multiValue", Translator = "StringToInt")]
    public int multiValue { get; set; }

    [ProtoMember (70), CSVData ("multiRatio", Translator = "StringToInt")]
    public int multiRatio { get; set; }

    public object StringToItemList (string str)
    {
      // Line breaks are removed first so that a cell wrapped across lines still parses; an empty
      // result gives an empty list, never null.
      str = str.Replace ("\n", string.Empty).Replace ("\r", string.Empty);
      if ((str == string.Empty) || (str == null)) {
        return new List<ItemDBEntity> ();
      }

      DataBase _base = new DataBase ();
      List<ItemDBEntity> _list = new List<ItemDBEntity> ();
      var temp = _base.StringToListOfStringList (str) as List<StringList>;

      foreach (var sub in temp) {
        // Only entries of exactly two parts, item id then quantity, are kept; other shapes are
        // dropped, and pairs that Convert.ToInt32 rejects are skipped by the empty catch.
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
