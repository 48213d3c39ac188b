/*
 * Describes one day range of a period bonus and the items granted within it; isMatchDays tests a
 * day against the range, and StringToItemList parses the item cell using a fresh DataBase for
 * splitting.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class PeriodBonusDaysExcelEntity : DataWithID <int>
  {
    public override int ID { get { return id; } }

    [ProtoMember (10)]
    [CSVData ("id", Translator = "StringToInt")]
    public int id { get; set; }

    [ProtoMember (20)]
    [CSVData ("periodId")]
    public string periodId { get; set; }

    [ProtoMember (30)]
    [CSVData ("fromDay", Translator = "StringToInt")]
    public int fromDay { get; set; }

    [ProtoMember (40)]
    [CSVData ("toDay", Translator = "StringToInt")]
    public int toDay { get; set; }   //(-1,也代表不限制)  

    [ProtoMember (50), CSVData ("gainItemList", Translator = "StringToItemList")]
    public List<ItemDBEntity> gainItemList { get; set; }


    /// <summary>
    /// Both bounds are inclusive, and -1 on either side leaves that side open: with fromDay 3 and
    /// toDay 7, days 3 and 7 match but 8 does not; with fromDay 10 and toDay -1, every day from 10
    /// on matches.
    /// </summary>
    public bool isMatchDays (int day)
    {
      bool _fromIsMatch = false;
      if (this.fromDay == -1 || day >= this.fromDay) {
        _fromIsMatch = true;
      }

      bool _toIsMatch = false;
      if (this.toDay == -1 || day <= this.toDay) {
        _toIsMatch = true;
      }

      return _fromIsMatch && _toIsMatch;
    }

    public object StringToItemList (string str)
    {
      str = str.Replace ("\n", string.Empty).Replace ("\r", string.Empty);
      if ((str == string.Empty || str == null)) {
        return new List<ItemDBEntity> ();
      }

      DataBase _base = new DataBase ();
      List<ItemDBEntity> _list = new List<ItemDBEntity> ();
      var temp = _base.StringToListOfStringList (str) as List<StringList>;

      foreach (var sub in temp) {
        // Only two-part entries are kept; conversion failures are swallowed so the remaining
        // entries still load.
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
