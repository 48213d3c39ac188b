/*
 * Holds the gift lists granted at one level, keyed by that level; the initGift, conditionGift and
 * coopGift cells are all parsed by StringToItemList.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class InviteGiftExcelEntity : DataWithID <int>
  {
    public override int ID { get { return level; } }

    [ProtoMember (10), CSVData ("level", Translator = "StringToInt")]
    public int level { get; set; }

    [ProtoMember (20), CSVData ("initGift", Translator = "StringToItemList")]
    public List<ItemDBEntity> initGift { get; set; }

    [ProtoMember (30), CSVData ("conditionGift", Translator = "StringToItemList")]
    public List<ItemDBEntity> conditionGift { get; set; }

    [ProtoMember (40), CSVData ("coopGift", Translator = "StringToItemList")]
    public List<ItemDBEntity> coopGift { get; set; }

    //"30105,10|30105,10" | ""
    public object StringToItemList (string str)
    {
      // Newlines are removed before the empty check, so a cell holding only a line break becomes
      // an empty list rather than null.
      str = str.Replace ("\n", string.Empty).Replace ("\r", string.Empty);

      if ((str == string.Empty) || (str == null)) {
        return new List<ItemDBEntity> ();
      }

      List<ItemDBEntity> _list = new List<ItemDBEntity> ();
      var temp = (List<StringList>)this.StringToListOfStringList (str);

      foreach (var sub in temp) {
        // Keeps only entries with exactly two parts, id then quantity; other shapes and unparsable
        // numbers are dropped without error.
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
